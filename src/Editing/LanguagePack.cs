/*
 * Holds one tag folder's language files, keyed by language. It loads them from JSON and creates
 * empty ones on demand that point at "<LANG>.json" inside the folder. Every lookup stamps the
 * pack's current Tag on the returned file. Comparing a language against English goes through
 * LanguageFile.FilesNeedingUpdated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Editing
{
    public class LanguagePack
    {
        private DirectoryInfo _dir;
        public string Tag { get; set; } = "";

        public Dictionary<Language, LanguageFile> Pack = new Dictionary<Language, LanguageFile>();

        public LanguagePack(DirectoryInfo dir)
        {
            _dir = dir;
        }

        public int LanguageCount
        {
            get { return Pack.Count; }
        }

        public int EnglishItems
        {
            // Reading this count adds an empty English file to Pack if none was loaded, so
            // LanguageCount can rise by one as a side effect.
            get { return GetLanguageFile(Language.EN).ItemCount; }
        }

        public void LoadLanguage(FileInfo file)
        {
            LanguageFile languageFile = Core.JsonPlus.Helper.Convert<LanguageFile>(file.FullName);
            languageFile.File = file;

            foreach (var item in languageFile.Items)
            { 
                // Item keys are not serialized, so they are restored from the dictionary keys
                // after loading.
                item.Value.Key = item.Key;
            }

            // Dictionary.Add throws if two files in the folder deserialize to the same Language.
            Pack.Add(languageFile.Language, languageFile);
        }

        public LanguageFile GetLanguageFile(Language language)
        {
            if (!Pack.TryGetValue(language, out var file))
            {
                file = new LanguageFile()
                {
                    Language = language,
                };

                file.File=new FileInfo(Path.Combine( _dir.FullName,language.ToString()+".json"));
                Pack.Add(language,file);
            }

            file.Tag = Tag;
            return file;
        }

        public LanguageFile GetEnglish()
        {
            return GetLanguageFile(Language.EN);
        }

        public int DoesLanguageNeedUpdating(Language language)
        {
            var lang = GetLanguageFile(language);
            return lang.FilesNeedingUpdated(GetEnglish());
        }
    }


   

}
