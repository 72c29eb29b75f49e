using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation.Editing;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
    /// <summary>
    /// A source of the entry.
    /// </summary>
    public enum Source
    {
        None = 0,
        ManuallyCreated=1,
        SourceScraperV1 = 100,
        JsonScraperWorldV1 = 200,
        JsonScraperModV1 = 300
    }

    /// <summary>
    /// One entry of a language file, serialized with short field names: v is the English version
    /// the text matches, t the text, s where it came from, d is stored alongside.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// The key lives in the owning dictionary, so it is not written to JSON and must be
        /// refilled after loading.
        /// </summary>
        [JsonIgnore]
        public string Key = "";

        public int v= 0;
        public string t = "";
        public Source s = Source.None;
        public string d = "";

        /// <summary>
        /// Marks items written in this session so RemoveAll keeps them even if their source
        /// matches.
        /// </summary>
        [JsonIgnore]
        public bool TouchedInThisSession = false;

        [JsonIgnore]
        public bool Valid
        {
            get
            {
                return !String.IsNullOrEmpty(Key);
            }
        }
        

        /// <summary>
        /// Stores a translation stamped with the English version it was made from, so later English
        /// edits show it as outdated.
        /// </summary>
        public void SetTranslation(string translation, int engVersion)
        {
            v = engVersion;
            t = translation;
        }

        /// <summary>
        /// Only a text change bumps the version; rewriting the same text keeps translations
        /// current. The item is marked touched either way.
        /// </summary>
        public void UpdateEnglishVersion(string newText, int initialVersion)
        {
            TouchedInThisSession = true;

            if (newText != t)
            {
                v=initialVersion+1;
                t = newText;
            }
        }

        public void Reset(string startingText, int startingVersion)
        {
            t = startingText;
            v = startingVersion;

        }

        /// <summary>
        /// Japanese counts characters, Chinese counts characters divided by 1.5 rounded up (10
        /// characters give 7), others count whitespace-separated words.
        /// </summary>
        public int WordCount(Language language)
        {
            if (language == Language.JP)
            {
                return t.Length;
            }
            else if (language == Language.ZH)
            {
                return Mathf.CeilToInt(t.Length / 1.5f);
            }
            else if (language == Language.KR)
            {
                return WordCountCalculation(t);
            }
            else
            {
                return  WordCountCalculation(t);
            }
        }

        /// <summary>
        /// Counts the number of words. WORD is define as a word surrounded by whitespace. Most other translation tools
        /// are similar. It might not get accountancy exact (some of the features like %.2f might be counted as a word by other systems, and will undercount those features by 1)
        /// </summary>
        /// <param name="toCountFrom"></param>
        /// <returns></returns>
        public static int WordCountCalculation(string toCountFrom)
        {
            // For "  a b  " skip passes the leading spaces, then each word adds one, so the result
            // is 2; empty or all-whitespace text gives 0.
            int num = 0, skip = 0;

            // skip beyond white space at start

            while (skip < toCountFrom.Length && char.IsWhiteSpace(toCountFrom[skip])) skip++;

            while (skip < toCountFrom.Length)
            {
                // word
                while (skip < toCountFrom.Length && !char.IsWhiteSpace(toCountFrom[skip])) skip++;


                num++;

                // skip beyond white space at end/start
                while (skip < toCountFrom.Length && char.IsWhiteSpace(toCountFrom[skip])) skip++;

            }
            return num;
        }
    }
}
