/*
 * Runtime lookup table that maps keys to translated text for one tag. It is loaded from a
 * LanguageFile JSON and reloaded when files in the same directory change. Get and Format record
 * usage when a checker is set, and they return the English text while the game is in English.
 * Otherwise they use the translation, falling back to English. A file system watcher, created on
 * the first load, reloads the table from its own thread and queues an UpdateCallback that raises a
 * localisation-updated game event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
    public class LocFile : ILocFile
    {
        private FileInfo _file;

        public class UpdateCallback : CallbackWithObject<LocFile, FileInfo>
        {
            public UpdateCallback(LocFile obj) : base(obj)
            {
            }

            protected override void ApplyTo(LocFile obj, FileInfo toApply)
            {
                // The FileInfo passed in is not used; only the event is raised.
                new GameEvents().__LocalisationUpdated();
            }
        }
        public bool IsValid
        {
            get { return true; }
        }

        public int ItemCount
        {
            get { return TextDictionary.Count; }
        }

        public string Tag { get; }

        public Dictionary<string, string> TextDictionary = new Dictionary<string, string>();

        /// <summary>
        /// There is one watcher per instance, and it covers the whole directory, so a write to a
        /// sibling file also reloads this one.
        /// </summary>
        private System.IO.FileSystemWatcher _watcher=null;
        private readonly object _loadLock = new object();

        public LocFile(string tag)
        {
            Tag = tag;
        }

        /// <inheritdoc />
        public string Get(string key, string english, bool isForceEnglishIfMissing = true)
        {
            if (Loc.UsageChecker != null)
            {
                Loc.UsageChecker.RecordUsage(_file,Tag,key);
            }

            // In English mode, English text wins only if it is non-empty; an empty English falls
            // through to the table.
            if (Loc.IsEnglish && !String.IsNullOrEmpty(english))
            {
                return english;
            }

            if (TextDictionary.TryGetValue(key, out var toReturn))
            {
                return toReturn;
            }


            if (!isForceEnglishIfMissing)
            {
                // With forcing off, a missing key gives "!" instead of the English text.
                return "!";
            }

            return english;
        }

        /// <inheritdoc />
        public string GetWithoutEnglish(string key)
        {
            if (TextDictionary.TryGetValue(key, out var toReturn))
            {
                return toReturn;
            }

            return "!";
        }

        public void Load(FileInfo file)
        {
            if (file != null)
            {
                _file = file;

                // Filewatcher
                if (_watcher == null)
                {
                    _watcher = new FileSystemWatcher()
                    {
                        Path = file.DirectoryName,
                        NotifyFilter = NotifyFilters.LastWrite
                    };
                    // Both Created and Changed events reload the file; NotifyFilter limits Changed
                    // to last-write updates.
                    _watcher.Changed += OnChanged;
                    _watcher.Created += OnChanged;
                    _watcher.EnableRaisingEvents = true;
                }

                try
                {
                    // Reload writes over existing keys but never removes keys dropped from the
                    // file. It fills a copy and swaps it in, so lookups on other threads never
                    // read a dictionary while the watcher thread writes it.
                    var languageFile = Core.JsonPlus.Helper.Convert<LanguageFile>(file.FullName);
                    lock (_loadLock)
                    {
                        var text = new Dictionary<string, string>(TextDictionary);
                        foreach (var keyPair in languageFile.Items)
                        {
                            text[keyPair.Key] = keyPair.Value.t;
                        }

                        TextDictionary = text;
                    }
                }
                catch (ArgumentException e)
                {
                    // Only ArgumentException is caught here; any other exception leaves the table
                    // unchanged and propagates.
                    AdvLogger.LogException($"Could not read loc file",e);
                }
            }
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            
            if (_file != null)
            {
                AdvLogger.LogEvent("Detected a change in file "+e.FullPath);
                    _file.Refresh();
                    // Refresh updates the cached existence check, so a deleted file is not
                    // reloaded and no update event is queued.
                    if (_file.Exists)
                    {
                        Load(_file);
                        new UpdateCallback(this).Enqueue(_file);
                    }
            }

        }
        /// <inheritdoc />
        public string Format(string thekey, string english, params object[] args)
        {
            if (Loc.UsageChecker != null)
            {
                Loc.UsageChecker.RecordUsage(_file, Tag, thekey);
            }

            if (Loc.IsEnglish && !String.IsNullOrEmpty(english))
            {
               return string.Format(english, args);
            }

            if (TextDictionary.TryGetValue(thekey, out var toReturn))
            {
                try
                {
                    return string.Format(toReturn, args);
                }
                catch
                {
                    // If the translation's placeholders do not fit args, string.Format throws, and
                    // the formatted English prefixed with "!" is returned instead. For example, a
                    // translation of "{1}" with one argument gives "!" plus the English result.
                    return "!"+string.Format(english, args);
                }
            }

            return string.Format(english, args);


        }
    }
}
