/*
 * Tests the runtime lookups against a temporary database of UI English and German that each test's
 * constructor writes and passes to Loc.Configure. It covers Loc.GetFile lookups and their
 * fallbacks, the configuration states, switching language, LocalString and scraped strings with
 * their JSON round trip, localised widget attributes, both usage checkers and hot reload. Loc is
 * static, so Dispose clears UsageChecker between tests and the LocTearDown fixture is shared.
 * Several tests wait with WaitFor for background work, then check the files written or the events
 * raised.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Text;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Localisation.Runtime.Usage;
using SeltaVel.Localisation.Widgets;
using Xunit;
using static SeltaVel.Localisation.Tests.TestDatabase;

namespace SeltaVel.Localisation.Tests
{
    public class RuntimeTests : IClassFixture<LocTearDown>, IDisposable
    {
        private readonly TestDatabase _db = new TestDatabase();

        public RuntimeTests()
        {
            _db.Write("UI", Language.EN, I("HELLO", "Hello"), I("COUNT", "{0} pieces"));
            // German BROKEN uses {1} without {0}, and SPEED has a _tip entry while COUNTER has
            // none; the fallback and widget tests rely on this.
            _db.Write("UI", Language.DE, I("HELLO", "Hallo"), I("COUNT", "{0} Stück"), I("BROKEN", "{1} kaputt"),
                I("SPEED", "Tempo"), I("SPEED_tip", "Wie schnell"), I("COUNTER", "Anzahl"));
            Loc.Configure(_db.Dir);
        }

        public void Dispose()
        {
            Loc.UsageChecker = null;
            _db.Dispose();
        }

        [Fact]
        public void Lookup_GivesTheLanguageText_AndFallsBack()
        {
            // While the language is still English, the text passed in is returned rather than the
            // file's own "Hello".
            Assert.Equal("Hi", Loc.GetFile("UI").Get("HELLO", "Hi"));

            // SetLanguage returns true only when the language actually changes.
            Assert.True(Loc.SetLanguage(Language.DE));
            Assert.False(Loc.SetLanguage(Language.DE));
            var file = Loc.GetFile("UI");
            Assert.Equal("Hallo", file.Get("HELLO", "Hi"));
            Assert.Equal("3 Stück", file.Format("COUNT", "{0} pieces", 3));
            // German BROKEN is refused, so the English is formatted instead and given a leading
            // "!".
            Assert.Equal("!2 broken", file.Format("BROKEN", "{0} broken", 2));
            Assert.Equal("Missing", file.Get("NONE", "Missing"));
            // With the fallback flag false, a missing key gives "!" instead of the English. An
            // unknown tag gives "!!" for empty English but still returns non-empty English.
            Assert.Equal("!", file.Get("NONE", "Missing", false));
            Assert.Equal("!!", Loc.GetFile("NO_SUCH_TAG").Get("K", ""));
            Assert.Equal("Text", Loc.GetFile("NO_SUCH_TAG").Get("K", "Text"));
        }

        [Fact]
        public void Unconfigured_LogsAndGivesTheNotConfiguredFile_DontConfigureGivesTheEmptyFile()
        {
            var error = new StringWriter();
            var oldError = Console.Error;
            Console.SetError(error);
            try
            {
                // Console.Error is redirected so the messages logged while unconfigured can be
                // checked afterwards; meanwhile lookups give "!!!!" and SetLanguage fails.
                Loc.Unconfigure();
                Assert.Equal("!!!!", Loc.GetFile("UI").Get("HELLO", ""));
                Assert.False(Loc.SetLanguage(Language.DE));
            }
            finally
            {
                Console.SetError(oldError);
            }

            Assert.Contains("not configured when GetFile called on tag UI", error.ToString());
            Assert.Contains("not configured when language set", error.ToString());

            // DontConfigure and a missing database folder both let SetLanguage succeed and give
            // "!!" for empty English, the same result as an unknown tag.
            Loc.DontConfigure();
            Assert.True(Loc.SetLanguage(Language.DE));
            Assert.Equal("!!", Loc.GetFile("UI").Get("HELLO", ""));

            Loc.Configure(new DirectoryInfo(Path.Combine(_db.Dir.FullName, "MISSING")));
            Assert.True(Loc.SetLanguage(Language.DE));
            Assert.Equal("!!", Loc.GetFile("UI").Get("HELLO", ""));
        }

        [Fact]
        public void CorruptLanguageFile_IsSkipped_AndLookupsFallBackToEnglish()
        {
            // Truncated FR.json fails Helper.Convert with ArgumentException, and Loc skips it, so
            // French lookups return the English.
            File.WriteAllText(Path.Combine(_db.Dir.FullName, "UI", "FR.json"), "{ \"Items\": ");
            Assert.Throws<ArgumentException>(() => Helper.Convert<object>(Path.Combine(_db.Dir.FullName, "UI", "FR.json")));

            Loc.SetLanguage(Language.FR);
            Assert.Equal("Hello", Loc.GetFile("UI").Get("HELLO", "Hello"));
        }

        [Fact]
        public void ToggleToEnglish_GoesToEnglishAndBack()
        {
            Loc.SetLanguage(Language.DE);

            // The first call switches to English, and the second returns to the language in use
            // before it.
            Loc.ToggleToEnglish();
            Assert.True(Loc.IsEnglish);
            Assert.Equal("Hello", Loc.GetFile("UI").Get("HELLO", "Hello"));

            Loc.ToggleToEnglish();
            Assert.False(Loc.IsEnglish);
            Assert.Equal("Hallo", Loc.GetFile("UI").Get("HELLO", "Hello"));
        }

        [Fact]
        public void LocalString_ShowsTranslationOrItselfOrDefault()
        {
            Loc.SetLanguage(Language.DE);

            Assert.Equal("Hallo", new LocalString("###UI.HELLO").ToString());
            // Text not in the ###TAG.KEY form is shown as itself. ToString's argument is used when
            // the key has no entry, and a second constructor argument does not override a
            // translation.
            Assert.Equal("just text", new LocalString("just text").ToString());
            Assert.Equal("Default", new LocalString("###UI.NONE").ToString("Default"));
            Assert.Equal("Hallo", new LocalString("###UI.HELLO", "Hello").ToString());
            Assert.Equal("###UI.HELLO", Loc.CreateTagAndKey("UI", "HELLO"));
        }

        [Fact]
        public void InterpretTagAndKey_SplitsAtTheFirstDot_AndRejectsMalformedText()
        {
            // Splits only at the first dot, so the key keeps any later dots. A missing tag or key,
            // no dot, or fewer than three # all fail and set both outputs to null.
            Assert.True(Loc.InterpretTagAndKey("###UI.A.B", out var tag, out var key));
            Assert.Equal(("UI", "A.B"), (tag, key));

            foreach (var bad in new[] {"###A.", "###.AB", "###ABC", "##A.BC", "###A"})
            {
                Assert.False(Loc.InterpretTagAndKey(bad, out tag, out key));
                Assert.Null(tag);
                Assert.Null(key);
            }
        }

        [Fact]
        public void LocalStringScraped_ShowsEnglishInEnglish_AndTranslationAfterRoundTrip()
        {
            // In English the scraped string shows its own English, not the database's.
            var scraped = new LocalStringScraped("Hello there") {TagAndKey = "###UI.HELLO"};
            Assert.Equal("Hello there", scraped.ToString());

            Loc.SetLanguage(Language.DE);
            Assert.Equal("Hallo", scraped.ToString());

            var path = Path.Combine(_db.Dir.FullName, "scraped.json");
            // After Helper.Write and Helper.Convert, the title keeps its tag and key and still
            // translates, and the paragraph keeps its scrapable English.
            Helper.Write(path, new EventText {Title = scraped, Paragraphs = {new HeaderAndParagraph("Head", "Body")}});
            var read = Helper.Convert<EventText>(path);
            Assert.Equal("Hallo", read.Title.ToString());
            Assert.Equal("###UI.HELLO", read.Title.TagAndKey);
            Assert.Equal("Body", read.Paragraphs.Single().Paragraph.ScrapableEnglish);

            // DeepCopy makes a new list and new paragraph objects but shares the Header object,
            // and the copied title still translates.
            var copy = read.DeepCopy();
            Assert.NotSame(read.Paragraphs, copy.Paragraphs);
            Assert.NotSame(read.Paragraphs[0], copy.Paragraphs[0]);
            Assert.Same(read.Paragraphs[0].Header, copy.Paragraphs[0].Header);
            Assert.Equal("Hallo", copy.Title.ToString());
        }

        private class Settings
        {
            /// <summary>
            /// SPEED has a German name and tip, COUNTER only a name, and NAME neither, so each text
            /// falls back on its own.
            /// </summary>
            [LocalSliderScraped(0, "###UI.SPEED", "Speed", "How fast", 0f, 10f, 0.5f)]
            public float Speed { get; set; }

            [LocalIntSliderScraped(1, "###UI.COUNTER", "Counter", "How many", 0, 5)]
            public int Counter { get; set; }

            [LocalVariableScraped(2, "###UI.NAME", "Name", "Your name")]
            public string Name { get; set; }
        }

        [Fact]
        public void WidgetAttributes_ShowTranslatedNameAndTip_OrTheirEnglish()
        {
            Loc.SetLanguage(Language.DE);

            var speed = typeof(Settings).GetProperty("Speed").GetCustomAttribute<LocalSliderScrapedAttribute>();
            Assert.Equal(("Tempo", "Wie schnell"), (speed.Name, speed.Description));
            var counter = typeof(Settings).GetProperty("Counter").GetCustomAttribute<LocalIntSliderScrapedAttribute>();
            Assert.Equal(("Anzahl", "How many"), (counter.Name, counter.Description));
            var name = typeof(Settings).GetProperty("Name").GetCustomAttribute<LocalVariableScrapedAttribute>();
            Assert.Equal(("Name", "Your name"), (name.Name, name.Description));
        }

        [Fact]
        public void UsageToolSynch_WritesEachTagWithItsFileAndKeys()
        {
            // The synch checker writes into StreamingAssets/Misc/LocSynch beside the test program;
            // the folder is removed first so only this test's file is found.
            var folder = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Misc", "LocSynch");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }

            Loc.SetLanguage(Language.DE);
            new UsageCheckerToolSynch().Register();
            var file = Loc.GetFile("UI");
            file.Get("HELLO", "Hello");
            file.Format("COUNT", "{0} pieces", 1);
            // HELLO is read twice but appears once, and the keys are in order of first use.
            file.Get("HELLO", "Hello");

            JArray written = null;
            // The file is written in the background, so a half-written file that fails to parse is
            // retried until it parses.
            WaitFor(() =>
            {
                var found = Directory.Exists(folder) ? Directory.GetFiles(folder, "ID*.json").FirstOrDefault() : null;
                try
                {
                    written = found == null ? null : JArray.Parse(File.ReadAllText(found));
                }
                catch (Newtonsoft.Json.JsonException)
                {
                }

                return written != null;
            });

            var usage = (JObject)written.Single();
            Assert.Equal("UI", (string)usage["Tag"]);
            Assert.Equal(Path.Combine(_db.Dir.FullName, "UI", "DE.json"), (string)usage["FileUsed"]);
            Assert.Equal(new[] {"HELLO", "COUNT"}, usage["Keys"].Select(k => (string)k));
            // After writing, the checker has unregistered itself.
            Assert.Null(Loc.UsageChecker);
        }

        [Fact]
        public void UsageJson_HandsEachRecordedFileToTheDefaultProgram()
        {
            var stubs = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test program's folder until it finds a folder holding
            // stubs/xdg-open.
            while (!File.Exists(Path.Combine(stubs.FullName, "stubs", "xdg-open")))
            {
                stubs = stubs.Parent;
            }

            var log = Path.Combine(_db.Dir.FullName, "opened.txt");
            var oldPath = Environment.GetEnvironmentVariable("PATH");
            // Puts that folder first on PATH, using ':' as the separator, so its xdg-open is the
            // one started; the test expects the opened path as the only line of the file named by
            // XDG_OPEN_STUB_LOG.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs.FullName, "stubs") + ":" + oldPath);
            Environment.SetEnvironmentVariable("XDG_OPEN_STUB_LOG", log);
            try
            {
                Loc.SetLanguage(Language.DE);
                new UsageCheckerJson().Register();
                Loc.GetFile("UI").Get("HELLO", "Hello");

                WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains('\n'));
                Assert.Equal(Path.Combine(_db.Dir.FullName, "UI", "DE.json"), File.ReadAllLines(log).Single());
            }
            finally
            {
                // Both variables are process-wide, so they are restored even when the test fails.
                Environment.SetEnvironmentVariable("PATH", oldPath);
                Environment.SetEnvironmentVariable("XDG_OPEN_STUB_LOG", null);
            }
        }

        [Fact]
        public void HotReload_ReloadsAChangedFile_AndRaisesTheEventWhenTheQueueRuns()
        {
            Loc.SetLanguage(Language.DE);
            Assert.Equal("Hallo", Loc.GetFile("UI").Get("HELLO", "Hello"));
            // Empties the queue first so that any later raise can only come from the reload.
            CallbackQueue.RunQueued();

            var raised = 0;
            Action onUpdated = () => raised++;
            GameEvents.LocalisationUpdated += onUpdated;
            try
            {
                // Rewriting DE.json makes Loc reload it in the background. The new text appears
                // before the event is raised, because the event waits in the CallbackQueue until
                // RunQueued is called.
                _db.Write("UI", Language.DE, I("HELLO", "Servus"));

                WaitFor(() => Loc.GetFile("UI").Get("HELLO", "Hello") == "Servus");
                Assert.Equal(0, raised);
                WaitFor(() =>
                {
                    CallbackQueue.RunQueued();
                    return raised > 0;
                });
            }
            finally
            {
                GameEvents.LocalisationUpdated -= onUpdated;
            }
        }
    }
}
