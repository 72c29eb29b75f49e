/*
 * Tests the editing side of the language database against a temporary folder from TestDatabase. It
 * covers ScraperDatabaseEditor writing and removing English entries, EditingManager loading packs
 * per tag and filling translations for keys with the same English, word counts per language and
 * source, the progress history and glossaries. Each test gets a fresh TestDatabase that Dispose
 * removes, and the LocTearDown class fixture is shared by all tests in the class. Results are read
 * back through a new EditingManager, so the checks see what was saved to disk.
 */
using System;
using System.IO;
using System.Linq;
using SeltaVel.Localisation.Editing;
using SeltaVel.Localisation.Glossaries;
using SeltaVel.Localisation.ProgressAnalysis;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Xunit;
using static SeltaVel.Localisation.Tests.TestDatabase;

namespace SeltaVel.Localisation.Tests
{
    public class EditingTests : IClassFixture<LocTearDown>, IDisposable
    {
        private readonly TestDatabase _db = new TestDatabase();

        public void Dispose()
        {
            _db.Dispose();
        }

        /// <summary>
        /// Builds a new EditingManager on each call so the English is read from the files rather
        /// than from an editor's memory.
        /// </summary>
        private LanguageFile EnglishOnDisk(string tag)
        {
            return new EditingManager(_db.Dir).GetPackForTag(tag).GetEnglish();
        }

        [Fact]
        public void ScraperWrite_SavesEnglish_BumpsVersionOnChange_AndRefusesBadEnglish()
        {
            var editor = new ScraperDatabaseEditor(_db.Dir);
            editor.Write("UI", "HELLO", "Hello", Source.SourceScraperV1, "greeting", true);
            // A second identical write leaves the version at 1, while the changed text below
            // raises it to 2; the tuple compares the version, text, source and description fields.
            editor.Write("UI", "HELLO", "Hello", Source.SourceScraperV1, "greeting", true);

            var hello = EnglishOnDisk("UI").Items["HELLO"];
            Assert.Equal((1, "Hello", Source.SourceScraperV1, "greeting"), (hello.v, hello.t, hello.s, hello.d));

            editor.Write("UI", "HELLO", "Hello!", Source.SourceScraperV1, "", true);
            Assert.Equal(2, EnglishOnDisk("UI").Items["HELLO"].v);

            // English holding {1} without {0} and a blank tag are both refused with
            // ArgumentException, and the refused key is never saved.
            Assert.Throws<ArgumentException>(() => editor.Write("UI", "BAD", "{1}", Source.SourceScraperV1, "", true));
            Assert.Throws<ArgumentException>(() => editor.Write(" ", "K", "Text", Source.SourceScraperV1));
            Assert.False(EnglishOnDisk("UI").DoesKeyExist("BAD"));
        }

        [Fact]
        public void ScraperBlankWrite_RemovesOnlyAnEntryOfTheSameSource()
        {
            var editor = new ScraperDatabaseEditor(_db.Dir);
            editor.Write("UI", "HELLO", "Hello", Source.SourceScraperV1, "", true);

            // A blank write from another source leaves the scraper's entry in place; a blank write
            // from the entry's own source removes it. EN.json stays on disk even without that key.
            editor.Write("UI", "HELLO", " ", Source.ManuallyCreated, "", true);
            Assert.True(EnglishOnDisk("UI").DoesKeyExist("HELLO"));

            editor.Write("UI", "HELLO", "", Source.SourceScraperV1, "", true);
            Assert.False(EnglishOnDisk("UI").DoesKeyExist("HELLO"));
            Assert.True(File.Exists(Path.Combine(_db.Dir.FullName, "UI", "EN.json")));
        }

        [Fact]
        public void FlushFromDatabase_DropsUntouchedEntriesOfThatSource_SaveAllWritesThem()
        {
            _db.Write("UI", Language.EN, I("OLD", "Old", s: Source.JsonScraperWorldV1), I("MINE", "Mine"));
            var editor = new ScraperDatabaseEditor(_db.Dir);
            editor.Write("UI", "NEW", "New", Source.JsonScraperWorldV1);

            // FlushFromDatabase on its own writes nothing, so OLD is still on disk. After SaveAll,
            // entries of that source not written in this session are gone, while MINE (written
            // without that source) and NEW remain.
            editor.FlushFromDatabase(Source.JsonScraperWorldV1);
            Assert.True(EnglishOnDisk("UI").DoesKeyExist("OLD"));

            editor.SaveAll();
            Assert.Equal(new[] {"MINE", "NEW"}, EnglishOnDisk("UI").Items.Keys.OrderBy(k => k));
        }

        [Fact]
        public void EditingManager_FindsOutdatedWork_AndCompletesBlanksOfTheSameEnglish()
        {
            // HELLO is at version 2 in English, and B's GREET has the same English text at version
            // 3, so both can be filled together later.
            _db.Write("A", Language.EN, I("HELLO", "Hello", 2), I("BYE", "Bye"));
            _db.Write("A", Language.DE, I("HELLO", "Hallo"));
            _db.Write("B", Language.EN, I("GREET", "Hello", 3));
            var manager = new EditingManager(_db.Dir);

            // Only the two tags with files are counted. GetPackForTag trims its argument, returns
            // null for an empty or blank tag, and creates a pack for an unknown tag, which then
            // exists.
            Assert.Equal(2, manager.TagCount);
            Assert.Null(manager.GetPackForTag(""));
            Assert.Null(manager.GetPackForTag("  "));
            Assert.Equal("NEW", manager.GetPackForTag(" NEW ").Tag);
            Assert.True(manager.DoesPackExist("NEW"));

            var a = manager.GetPackForTag("A");
            // Tags and keys are trimmed on lookup, so the padded forms return the very same
            // objects.
            Assert.Same(a, manager.GetPackForTag(" A "));
            var english = a.GetEnglish();
            Assert.Same(english.Items["HELLO"], english.GetItem(" HELLO "));
            var german = a.GetLanguageFile(Language.DE);
            // Expected to be 2 here: the outdated HELLO plus BYE, which has no German entry.
            Assert.Equal(2, a.DoesLanguageNeedUpdating(Language.DE));
            Assert.True(german.NeedsTranslation(english.Items["HELLO"]));
            // An existing German entry is returned itself; for BYE, which has no German, an item
            // with empty text is returned, and the reload shows it was not saved.
            Assert.Same(german.Items["HELLO"], german.GetIfNeedsDoneInThisLanguage(english.Items.First(p => p.Key == "HELLO")));
            Assert.Equal("", german.GetIfNeedsDoneInThisLanguage(english.Items.First(p => p.Key == "BYE")).t);

            // Every key whose English is "Hello" gets "Hallo!" in German. The test never saves B's
            // German, yet after reload GREET holds the new text at its English version 3, so B's
            // file was written by this call. A's HELLO keeps its existing "Hallo".
            manager.CompleteAllTheSame("Hello", Language.DE, "Hallo!");
            german.Save();

            var reloaded = new EditingManager(_db.Dir);
            var greet = reloaded.GetPackForTag("B").GetLanguageFile(Language.DE).Items["GREET"];
            Assert.Equal((3, "Hallo!"), (greet.v, greet.t));
            var germanA = reloaded.GetPackForTag("A").GetLanguageFile(Language.DE);
            Assert.Equal("Hallo", germanA.Items["HELLO"].t);
            Assert.False(germanA.DoesKeyExist("BYE"));
            // Measured against a version-1 English item, the German HELLO counts as current.
            Assert.False(germanA.NeedsTranslation(new Item {Key = "HELLO", v = 1}));
        }

        [Fact]
        public void WordCounts_FollowTheLanguageRules_AndSplitBySource()
        {
            // Japanese is counted per character (5), and ten Chinese characters are expected to
            // give 7. German counts space-separated words with padding ignored, and blank English
            // counts 0.
            Assert.Equal(5, new Item {t = "日本語です"}.WordCount(Language.JP));
            Assert.Equal(7, new Item {t = "一二三四五六七八九十"}.WordCount(Language.ZH));
            Assert.Equal(2, new Item {t = "  zwei Wörter  "}.WordCount(Language.DE));
            Assert.Equal(0, new Item {t = " "}.WordCount(Language.EN));

            var file = new LanguageFile();
            file.Items.Add("A", new Item {t = "a b", s = Source.JsonScraperModV1});
            file.Items.Add("B", new Item {t = "c", s = Source.JsonScraperWorldV1});
            file.Items.Add("C", new Item {t = "d e f", s = Source.SourceScraperV1});
            file.Items.Add("D", new Item {t = "g", s = Source.ManuallyCreated});
            file.Items.Add("E", new Item {t = "h i", s = Source.None});

            // The total adds all items, 2+1+3+1+2 = 9. The split puts mod and world JSON scraping
            // together (2+1 = 3), source scraping at 3 and manual at 1, and the Source.None item
            // is in none of the three groups.
            Assert.Equal(9, file.WordCount);
            file.WordCountType(out var json, out var source, out var manual);
            Assert.Equal((3, 3, 1), (json, source, manual));
        }

        [Fact]
        public void Progress_KeepsOneEntryPerDay_AndCustomMeasurementStoresNothing()
        {
            _db.Write("A", Language.EN, I("K1", "one two", s: Source.SourceScraperV1), I("K2", "three"), I("K3", " "));
            _db.Write("A", Language.DE, I("K1", "eins zwei"));
            _db.Write("B", Language.EN, I("K1", "four"));
            var history = Path.Combine(_db.Dir.FullName, "progress.json");
            var progress = new ProgressDatabase(new FileInfo(history));
            var day = new DateTime(2026, 12, 13, 8, 0, 0, DateTimeKind.Utc);

            // Of the four English entries, A's K3 is blank, giving 3 keys and 2+1+1 = 4 words. A's
            // K1 gives 2 source-scraped words, and the other two words are counted as manual.
            var entry = progress.MeasureNow(day, _db.Dir, out var replaced);
            Assert.Equal(0, replaced);
            var en = entry.Stats[Language.EN];
            Assert.Equal((3, 4, 2, 2), (en.Keys, en.Words, en.WordsSourceScraped, en.WordsManual));
            Assert.Equal((1, 2), (entry.Stats[Language.DE].Keys, entry.Stats[Language.DE].Words));

            // A second measurement on the same UTC day replaces the first (replaced is 1), while
            // one a day later adds a new entry.
            progress.MeasureNow(day.AddHours(10), _db.Dir, out replaced);
            Assert.Equal(1, replaced);
            progress.MeasureNow(day.AddDays(1), _db.Dir, out replaced);
            Assert.Equal(0, replaced);

            // Counts only packs that pass the filter, here B, which has no German, so DE has no
            // stats. The reloaded history shows this measurement was not stored.
            var custom = progress.CustomMeasurement(day, _db.Dir, pack => pack.Tag == "B");
            Assert.Equal((1, 1), (custom.Stats[Language.EN].Keys, custom.Stats[Language.EN].Words));
            Assert.False(custom.Stats.ContainsKey(Language.DE));

            var read = new ProgressDatabase(new FileInfo(history)).Entries;
            Assert.Equal(new[] {day.AddHours(10), day.AddDays(1)}, read.Select(e => e.UtcTime));
            Assert.Equal(2, read[0].Stats[Language.EN].WordsManual);
        }

        [Fact]
        public void Glossary_SavesAndReadsPerLanguage_EmptyWhenMissing_OneEntryWhenCorrupt()
        {
            // Glossaries live beside the test program under StreamingAssets/Misc/Glossary, one
            // file per language. The test requires the Swedish file to be absent first and deletes
            // it in finally so later runs start without it.
            var path = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Misc", "Glossary", "SV.json");
            Assert.False(File.Exists(path));
            try
            {
                Assert.Empty(Glossary.ReadGlossary(Language.SV).Items);

                var glossary = new Glossary();
                glossary.Items.Add(new GlossaryPair {Eng = "Ship", Translation = "Skepp"});
                // Saves the glossary passed in, not the instance it is called on.
                new Glossary().SaveGlossary(Language.SV, glossary);
                Assert.Equal("Skepp", Glossary.ReadGlossary(Language.SV).Items.Single().Translation);
                Assert.Empty(Glossary.ReadGlossary(Language.DE).Items);

                // Truncated JSON does not throw; ReadGlossary returns a single entry whose English
                // mentions the corruption.
                File.WriteAllText(path, "{ \"Items\": [");
                Assert.Contains("corrupted", Glossary.ReadGlossary(Language.SV).Items.Single().Eng);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
