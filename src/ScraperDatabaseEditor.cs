/*
 * Edits the English side of a scraped-string database held by an EditingManager over a directory.
 * Write validates text with EnglishChecker, then sets one item's English, source and description;
 * blank text is redirected to Remove. Remove deletes an item only when its source matches the one
 * given, so one source cannot delete another's entries. FlushFromDatabase clears one source's
 * items from every tag, and SaveAll saves every tag's English.
 */
using System;
using System.IO;
using SeltaVel.Localisation.Editing;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Localisation
{ 
    public class ScraperDatabaseEditor
    {
        private EditingManager _editor;
        public EditingManager Editor => _editor;

        public ScraperDatabaseEditor(DirectoryInfo directoryOfDatabase)
        {
            _editor = new EditingManager(directoryOfDatabase);
        }

        public void FlushFromDatabase(Source type)
        {
            foreach (var languagePack in _editor.AllTagPacks.Values)
            {
                var language = languagePack.GetEnglish();
                language.RemoveAll(type);
            }
        }

        public void Write(string tag, string key, string value, Source source, string description = "", bool save = false)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                Console.Write("Redirected a write call to a Remove call as the text to write was empty");
                Remove(tag, key, source, save);
                return;
            }
        
            var languagePack = _editor.GetPackForTag(tag);

            if (languagePack != null)
            {
                var language = languagePack.GetEnglish();
                var item = language.GetItem(key);
            
                // Checked before any field changes, so rejected text leaves the item as it was;
                // the exception message names the tag and key.
                if (!EnglishChecker.CheckEnglishIsOkay(value, out var error))
                {
                    throw new ArgumentException(tag + " " + key + ": " + error);
                }
            
                item.UpdateEnglishVersion(value, item.v);
                item.s = source;
                item.d = description;
            
                if (save)
                    language.Save(false);
            }
            else
            {
                // An unknown tag throws here and in Remove, including when blank text was
                // redirected there.
                throw new ArgumentException("The tag cannot have been a valid tag as no language pack was retrieved");
            }
        
        }

        public void SaveAll()
        {
            foreach (var taggedPack in _editor.AllTagPacks)
            {
                taggedPack.Value.GetEnglish().Save(true);
            }
        }

        public void Remove(string tag, string key, Source sourceToUse, bool save)
        {
            var languagePack = _editor.GetPackForTag(tag);

            if (languagePack != null)
            {
                var language = languagePack.GetEnglish();
                // A missing key removes nothing, but the language still saves when asked.
                if (language.DoesKeyExist(key))
                {
                    var item = language.Items[key];

                    // Example: an item written with one source and removed with another stays in
                    // place, and the mismatch is logged.
                    if (item.s == sourceToUse)
                    {
                        Console.WriteLine("Removed tag:" + tag + " key" + key + " text" + item.t +" as the text was now empty.");
                        language.Items.Remove(key);                        
                    }
                    else
                        Console.WriteLine("Did not remove {0}.{1} as the source was {2} not {3}.", tag, key, item.s, sourceToUse);
                }

                if (save)
                    language.Save(true);
            }
            else
            {
                throw new ArgumentException("The tag cannot have been a valid tag as no language pack was retrieved");
            }
        }
    }
}
