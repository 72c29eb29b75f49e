/*
 * Keeps a JSON history of translation progress snapshots, each holding per-language key and word
 * totals summed across all tag packs. A measurement reloads every pack from disk through a new
 * EditingManager and counts the non-blank items in each file; for English it also splits words by
 * item source. MeasureNow replaces any stored entry from the same UTC calendar day and rewrites
 * the file. CustomMeasurement only returns a result, built from the packs a caller-supplied filter
 * accepts. One static lock serializes loading and measuring across all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation.Editing;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.ProgressAnalysis
{
    public class ProgressDatabase
    {
        public List<Entry> Entries = new List<Entry>();
        private readonly FileInfo _file;
        /// <summary>
        /// The lock is static, so it also serializes work on databases backed by different files.
        /// </summary>
        private static readonly object LOCK = new object();
        public ProgressDatabase(FileInfo file)
        {
            lock (LOCK)
            {
                _file = file;
                // Without an existing file, Entries stays the empty list, and the file is first
                // written by MeasureNow.
                if (_file.Exists)
                {
                    Entries = Core.JsonPlus.Helper.Convert<List<Entry>>(_file.FullName);
                }
                else
                {
                    // Fail silently
                }
            }
        }

        /// <summary>
        /// Takes a measurement now, stores it and returns it
        /// </summary>
        /// <param name="utcTime"></param>
        /// <param name="localisationDatabase"></param>
        /// <param name="replacedEntries">How many measuresments were replaced</param>
        /// <returns></returns>
        public Entry MeasureNow(DateTime utcTime, DirectoryInfo localisationDatabase, out int replacedEntries)
        {
            Entry e = new Entry(utcTime);
            lock (LOCK)
            {


                Loc.Configure(localisationDatabase);
                // The EditingManager constructor creates the directory if needed and reads the
                // JSON files of every tag subfolder.
                var manager = new EditingManager(localisationDatabase);


                foreach (var pack in manager.AllTagPacks.Values)
                {
                    foreach (var lf in pack.Pack.Values)
                    {
                        // Items whose text is empty or whitespace are not counted as keys.
                        int keys = lf.Items.Values.Count(t => !string.IsNullOrEmpty(t.t) && !String.IsNullOrWhiteSpace(t.t));
                        if (lf.Language == Language.EN)
                        {
                            lf.WordCountType(out var json, out var source, out var manual);

                            
                            // The arguments are reordered here: WordCountType yields json, source,
                            // manual, while AddStats takes manual, scraped, json.
                            e.AddStats(lf.Language, keys, manual,source, json);
                        }
                        else
                        {
                            e.AddStats(lf.Language, keys, lf.WordCount);
                        }
                        
                    }
                }

                // Matching is by calendar day. For example, entries measured at 09:00 and 17:30 on
                // the same UTC date collapse into the 17:30 one, and replacedEntries reports 1.
                replacedEntries = Entries.RemoveAll(t => t.SameTime(utcTime));

                Entries.Add(e);

                Core.JsonPlus.Helper.Write(_file.FullName, Entries, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.IgnoreAndPopulate);
            }

            return e;
        }

        public Entry CustomMeasurement(DateTime utcTime, DirectoryInfo localisationDatabase, Func<LanguagePack,bool> checkTag)
        {
            Entry e = new Entry(utcTime);
            lock (LOCK)
            {


                Loc.Configure(localisationDatabase);
                var manager = new EditingManager(localisationDatabase);


                foreach (var pack in manager.AllTagPacks.Values)
                {
                    // Only packs the filter accepts are counted, and unlike MeasureNow nothing is
                    // stored or written.
                    if (checkTag(pack))
                    {
                        foreach (var lf in pack.Pack.Values)
                        {
                            int keys = lf.Items.Values.Count(t => !string.IsNullOrEmpty(t.t) && !String.IsNullOrWhiteSpace(t.t));
                            if (lf.Language == Language.EN)
                            {
                                lf.WordCountType(out var json, out var source, out var manual);


                                e.AddStats(lf.Language, keys, manual, source, json);
                            }
                            else
                            {
                                e.AddStats(lf.Language, keys, lf.WordCount);
                            }

                        }
                    }
                }
            }

            return e;
        }
    }

    public class Entry
    {
        public DateTime UtcTime { get; set; } = DateTime.UtcNow;

        public Dictionary<Language, LanguageStats> Stats { get; set; } = new Dictionary<Language, LanguageStats>();

        public Entry(DateTime utcTime)
        {
            UtcTime = utcTime;
        }

        [JsonConstructor]
        public Entry()
        {
        }

        public void AddStats(Language language, int keys, int wordsManual, int wordsScraped, int wordsJson)
        {
            if (!Stats.TryGetValue(language, out var s))
            {
                Stats.Add(language, s = new LanguageStats());
            }
            s.Keys += keys;
            // Words is the sum of the three source buckets. Items whose source is None count
            // toward none of them, so English Words can be below the file's plain WordCount.
            s.Words += wordsManual + wordsScraped + wordsJson;
            s.WordsJsonScraped += wordsJson;
            s.WordsManual += wordsManual;
            s.WordsSourceScraped += wordsScraped;

        }

        public void AddStats(Language language, int keys, int words)
        {
            if (!Stats.TryGetValue(language, out var s))
            {
                Stats.Add(language, s = new LanguageStats());
            }
            s.Keys += keys;
            s.Words += words;
        }


        public bool SameTime(DateTime utcTime)
        {
            // Only the date parts are compared; the time of day and DateTimeKind are ignored.
            return UtcTime.Year == utcTime.Year && UtcTime.Month == utcTime.Month && UtcTime.Day == utcTime.Day;
        }
    }

    public class LanguageStats
    {
        public int Keys { get; set; }
        public int Words { get; set; }

        public int WordsManual { get; set; }
        public int WordsJsonScraped { get; set; }
        public int WordsSourceScraped { get; set; }
    }



  
}
