/*
 * Editable, JSON-serialized set of items for one language, keyed by string; its tag and file
 * location are held only in memory. It counts words overall and by item source, creates items on
 * lookup, and compares item versions against an English file to find outstanding work. Before
 * writing itself out, it drops blank or keyless items. Item keys are not serialized, so GetItem
 * and IterateItems copy the dictionary key into each item they hand out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
    public class LanguageFile
    {
        [JsonIgnore]
        public int ItemCount
        {
            get { return Items.Count; }
        }

        [JsonIgnore]
        public string Tag { get; set; } = "";

        [JsonIgnore]
        public FileInfo File { get; set; }

        public Language Language { get; set; } = Language.EN;

        public Dictionary<string,Item> Items = new Dictionary<string, Item>();

        [JsonIgnore]
        public int WordCount => Items.Values.Sum(t => t.WordCount(Language));

        public void WordCountType(out int json, out int source, out int manual)
        {
            manual = json = source = 0;
            foreach (var item in Items.Values)
            {
                // Items with Source.None add to none of the three totals.
                if (item.s == Source.JsonScraperModV1 || item.s == Source.JsonScraperWorldV1)
                {
                    json += item.WordCount(Language);
                }
                else if (item.s == Source.ManuallyCreated)
                {
                    manual += item.WordCount(Language);
                }
                else if (item.s == Source.SourceScraperV1)
                {
                    source += item.WordCount(Language);
                }
            }
        }

        public bool DoesKeyExist(string key)
        {
            return Items.ContainsKey(key);
        }

        public IEnumerable<KeyValuePair<string,Item>> IterateItems()
        {
            foreach (var keyPair in Items)
            {
                keyPair.Value.Key = keyPair.Key;
                yield return keyPair;
            }
        }

        /// <summary>
        /// Gets an item that requires done. Returns null if nothng needs done.
        /// </summary>
        /// <param name="englishItem"></param>
        /// <returns></returns>
        public Item GetIfNeedsDoneInThisLanguage(KeyValuePair<string,Item> englishItem)
        {
            var languageItem = GetItem(englishItem.Key);

            // An item is due when its version is behind English or its text is empty. For example,
            // English v=3 with local v=2 returns the item even though it has text. GetItem may add
            // a new empty item here, and that item then qualifies.
            if (languageItem.v < englishItem.Value.v || languageItem.t == "")
            {
                return languageItem;
            }

            return null;

        }

        public List<Item> GetAll()
        {
            return Items.Values.ToList();
        }

        /// <summary>
        /// Missing keys give the item under the trimmed key, made empty if there is none; empty or
        /// whitespace keys return null without adding anything.
        /// </summary>
        public Item GetItem(string key)
        {
            
            if (!Items.TryGetValue(key, out Item item))
            {
                if (string.IsNullOrEmpty(key))
                {
                    return null;
                }

                if (String.IsNullOrWhiteSpace(key))
                {
                    return null;
                }
                else
                {
                    key = key.Trim();
                }

                // The trimmed key may already exist.
                if (!Items.TryGetValue(key, out item))
                {
                    item = new Item();
                    Items.Add(key, item);
                }
            }

            item.Key = key;
            return item;
        }

        public void Save(bool saveEvenIfEmpty = false)
        {
            // The loop iterates a copy so that entries can be removed from Items while it runs.
            var snapshot = Items.ToArray();

            foreach (var item in snapshot)
            {
                if (item.Value.Valid && !string.IsNullOrEmpty(item.Value.t) && !String.IsNullOrWhiteSpace(item.Value.t))
                {
                    continue;
                }

                Items.Remove(item.Key);
            }

            // When every item was removed and saveEvenIfEmpty is false, nothing is written, so an
            // existing file on disk keeps its old contents.
            if (Items.Count <= 0 & !saveEvenIfEmpty)
            {
                return;
            }

            Core.JsonPlus.Helper.Write(File.FullName,this);
        }

        /// <summary>
        /// How many files need updated/have been changed to the english version? (Ignored is they are the same thing)
        /// </summary>
        /// <param name="eng"></param>
        /// <returns></returns>
        public int FilesNeedingUpdated(LanguageFile eng)
        {
            // Returns 0 unless eng is the English file and this file is not.
            if (eng.Language != Language.EN || Language==Language.EN)
            {
                return 0;
            }

            int outOfDate = 0;
            foreach (var englishItem in eng.Items)
            {
                // A key counts as up to date when the local item's version is at least the English
                // one; its text is not checked, unlike in NeedsTranslation. Each English key scans
                // all local items.
                var match = Items.FirstOrDefault(t => t.Key == englishItem.Key && t.Value.v >= englishItem.Value.v);

                if (match.Value == null)
                {
                    outOfDate++;
                }
            }

            return outOfDate;
        }

        public bool NeedsTranslation(Item englishItem)
        {
            var match = Items.FirstOrDefault(t => t.Key == englishItem.Key && t.Value.v >= englishItem.v);

            if (match.Value == null)
            {
                return true;
            }

            // A matching version with blank text still needs translating.
            if (String.IsNullOrEmpty(match.Value.t) || string.IsNullOrWhiteSpace(match.Value.t))
            {
                return true;
            }

            return false;
        }

        public void RemoveAll(Source type)
        {
            // Items of the given source survive only if UpdateEnglishVersion touched them this
            // session; all items of other sources are kept.
            var kept = Items.Where(t => t.Value.s != type || t.Value.TouchedInThisSession).ToList();

            Items = new Dictionary<string, Item>();

            foreach (var item in kept)
            {
                Items.Add(item.Key,item.Value);
            }
        }
    }


}
