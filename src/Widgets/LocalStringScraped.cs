using System;
using System.Runtime.Serialization;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Widgets
{
    [Serializable]
    /*
        Class LocalStringScraped is for newly scraped strings such as message to player headers and messages. These strings include the initial English.
        1) Translations of them, should they exist (IncludeDefaultText), will then be overwritten by new scraped text.
        
        Note that these strings are assumed to be editable text as otherwise we would not know what that text is.
            
        Should you toggle back to English then the scrapable English will be returned. 
    */

    public class LocalStringScraped : ILocalScrapedString
    {
        /// <summary>
        /// The file and key are not serialised; OnDeserialised rebuilds them from _tagAndKey.
        /// </summary>
        [NonSerialized]
        private ILocFile _translationFile = null;
        [NonSerialized]
        private string _translationKey = null;
        private string _tagAndKey = "";
    
        private string _english = "";

        public string TagAndKey
        {
            get => _tagAndKey;
            set
            {
                // Runs Find only on a real change, which also avoids a repeat file lookup.
                if (_tagAndKey != value)
                {
                    _tagAndKey = value;
                    Find();
                }
            }
        }
    
        /*
            Find is the function that parses the 'TagAndKey' string into two parts.
            
            If contents was "###SANDBOX.BUTTON_PUSH_POS_X" it would translate that into - translation of key 'BUTTON_PUSH_POS_X' in tag 'SANDBOX'.
            
            TagAndKey should always be formated in the following way -> "###SANDBOX.BUTTON_PUSH_POS_X"
            
            '###' marks the start and '.' is the divider between the filetag and the key, in this example it is 'SANDBOX' for the file tag and 'BUTTON_PUSH_POS_X' as the key.
            
        
            Note that this is kept private as it can only be called internally when the TagAndKey is modified or after deserialisation.
        
        */
        private void Find()
        {
            if (Loc.InterpretTagAndKey(_tagAndKey, out var tag, out var key))
            {
                _translationFile = Loc.GetFile(tag);
                _translationKey = key;
            }
            else
            {
                _translationFile = null;
                _translationKey = null;
            }
        }

        public LocalStringScraped(string defaultScrapableEnglish)
        {
            ScrapableEnglish = defaultScrapableEnglish;
        }

        public LocalStringScraped()
        {
    
        }

        public string ScrapableEnglish
        {
            get => _english;
            set => _english = value;
        }

        /*
            ToString( string defaultText )
            
            Overloaded to allow the running language type commands.
        */
        public string ToString( string defaultText)
        {
            return _translationFile != null ? _translationFile.Get(_translationKey, defaultText) : defaultText;
        }
        public override string ToString()
        {
            // In English the scraped text is returned as is, and the translation file is never
            // consulted.
            if (Loc.IsEnglish)
                return _english;

            // A key missing from the translation falls back to the scraped English passed in.
            return _translationFile != null ? _translationFile.Get(_translationKey, _english) : _english;
        }
    
        public static explicit operator string(LocalStringScraped v)
        {
            return v.ToString();
        }

        /// <summary>
        /// Empty or null English has nothing to scrape.
        /// </summary>
        public bool WorthScraping => !string.IsNullOrEmpty(_english);

        /// <summary>
        /// Deserialisation sets private fields directly and skips the TagAndKey setter, so the
        /// lookup has to be rebuilt here.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialised(System.Runtime.Serialization.StreamingContext context)
        {
            Find();
        }
    }
}
