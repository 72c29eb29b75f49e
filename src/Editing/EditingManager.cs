using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Localisation.Editing
{
    /// <summary>
    /// Loads every tag folder, one task per folder, each reading all JSON files in it.
    /// </summary>
    public class EditingManager : IEditingManager
    {
        private DirectoryInfo _localisationPath;

        public EditingManager(DirectoryInfo localisationPath)
        {
            _localisationPath = localisationPath;
            // Creates the root folder so a first run starts with no tags and no error.
            localisationPath.Create();

            var tagFolders = localisationPath.GetDirectories();

            List<Task> tasks = new List<Task>();

            foreach (var folder in tagFolders)
            {

                string tag = folder.Name;
                LanguagePack pack = new LanguagePack(folder) {Tag =tag};
                // Packs are added before their tasks run, so the dictionary is only written on
                // this thread.
                AllTagPacks.Add(tag, pack);

                Task t = new Task(() =>
                {
                    FileInfo[] jsonFiles = folder.GetFiles("*.json");
                    foreach (FileInfo jsonFile in jsonFiles)
                    {
                        pack.LoadLanguage(jsonFile);
                    }
                });
                
                tasks.Add(t);

            }

            // Each task fills only its own pack.
            new TaskThreadPool(tasks, true);
        }

        public Dictionary<string, LanguagePack> AllTagPacks = new Dictionary<string, LanguagePack>();

        /// <summary>
        /// How many tags are there? Use IterateTags() for iteration
        /// </summary>
        /// <returns></returns>
        public int TagCount => AllTagPacks.Count;

        public IEnumerable<KeyValuePair<string, LanguagePack>> IterateTags()
        {
            foreach (var pack in AllTagPacks)
            {
                pack.Value.Tag = pack.Key;
                yield return pack;
            }
        }

        public bool DoesPackExist(string tag)
        {
            return AllTagPacks.ContainsKey(tag);
        }

        /// <summary>
        /// Retrieves a language pack. Returns null if the tag is bad
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public LanguagePack GetPackForTag(string tag)
        {
            // Unknown tags create a new pack for the trimmed tag, or give the pack already under
            // it, not on disk until a file is saved; blank tags return null.
            if (!AllTagPacks.TryGetValue(tag, out LanguagePack pack))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    return null;
                }

                if (String.IsNullOrWhiteSpace(tag))
                {
                    return null;
                }
                else
                {
                    tag = tag.Trim();
                }

                // The trimmed tag may already be loaded.
                if (!AllTagPacks.TryGetValue(tag, out pack))
                {
                    pack = new LanguagePack(new DirectoryInfo(Path.Combine(_localisationPath.FullName, tag)));
                    AllTagPacks.Add(tag, pack);
                }
            }

            pack.Tag = tag;
            return pack;
        }

        
        /// <summary>
        /// Retranslates all items matchig the englishtext to the Language with the versions corresponding to the same as the english text, with the translation being the local text
        /// </summary>
        /// <param name="englishText">What English text to find</param>
        /// <param name="localLanguage"></param>
        /// <param name="localText"></param>
        /// <returns></returns>
        public void CompleteAllTheSame(string englishText,Language localLanguage, string localText)
        {
            // Empty texts are ignored so blanks are never spread.
            if (string.IsNullOrEmpty(localText) || string.IsNullOrEmpty(englishText))
            {
                return;
            }


            foreach (var pack in AllTagPacks.Values)
            {
                LanguageFile languageFile = null;
                bool modified = false;

                var english = pack.GetEnglish();
                
                foreach (var item in english.Items.Values)
                {
                    if (item.t == englishText)
                    {
                        if (languageFile == null)
                        {
                            // The language file is fetched only when a match exists, so only packs
                            // with changes are saved.
                            languageFile = pack.GetLanguageFile(localLanguage);
                        }

                        if (languageFile != null)
                        {
                            var languageItem = languageFile.GetItem(item.Key);
                            if (languageItem != null)
                            {
                                // Only fills blank entries; existing translations are never
                                // overwritten.
                                if (languageItem.t == "")
                                {
                                    // Uses the English version so the filled entry counts as up to
                                    // date.
                                    languageItem.SetTranslation(localText, item.v);
                                    modified = true;
                                    AdvLogger.LogInfo($"Updated {pack.Tag}.{item.Key} ({englishText}) with {localText}");
                                }
                            }
                        }
                    }
                }

                if (languageFile != null && modified)
                {
                    languageFile.Save();
                }
            }
        }
    }
}
