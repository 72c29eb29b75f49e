using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Localisation.Runtime.FileManagers.Files;


namespace SeltaVel.Localisation.Widgets
{
    public class LocalString : ILocalString
    {
        public const string TAG_AND_KEY_DESCRIPTION = "_desc";
        public const string TAG_AND_KEY_TIP = "_tip";
        public const string TAG_AND_KEY_INPUT = "_input";
        private readonly string _defaultEnglish = null;

        private ILocFile _translationFile = null;
        private string _translationKey = null;
        private string _contents = "";

        public string Contents
        {
            get => _contents;
            set
            {
                // Re-parses and looks up the file only when the text changes, so setting the same
                // value again skips the lookup.
                if (_contents != value)
                {
                    _contents = value;

                    if (Loc.InterpretTagAndKey(_contents, out var tag, out var key))
                    {
                        // The file is resolved when set, so a file manager configured later is not
                        // seen until Contents changes.
                        _translationFile = Loc.GetFile(tag);
                        _translationKey = key;
                    }
                    else
                    {
                        _translationFile = null;
                        _translationKey = null;
                    }
                }
            }
        }
    
        /*
            If contents was "###SANDBOX.BUTTON_PUSH_POS_X" it would translate that into - translation of key 'BUTTON_PUSH_POS_X' in tag 'SANDBOX'.
            
            TagAndKey should always be formated in the following way -> "###SANDBOX.BUTTON_PUSH_POS_X"
            
            '###' marks the start and '.' is the divider between the filetag and the key, in this example it is 'SANDBOX' for the file tag and 'BUTTON_PUSH_POS_X' as the key.
        */


        public LocalString(string tagAndKey)
        {
            Contents = tagAndKey;
        }

        public LocalString(string tagAndKey, string defaultEnglish)
        {
            Contents = tagAndKey;
            _defaultEnglish = defaultEnglish;
        }

        public LocalString()
        {
    
        }

        public string ToString( string defaultText)
        {
            // The caller's default is passed to the file as the English fallback for the key.
            return _translationFile != null ? _translationFile.Get(_translationKey, defaultText) : defaultText;
        }

        /*
            override string ToString()
            
            If there is default english it is translated (or returned as it is).
            
            Otherwise the translation is returned without english, or the contents if there is no translation file.
        */
        public override string ToString()
        {
            // Order matters: default English first; then the translation with no English fallback;
            // then the raw contents, which for a plain string is the text itself.
            return _defaultEnglish != null ? ToString(_defaultEnglish) : 
                _translationFile != null ? _translationFile.GetWithoutEnglish(_translationKey) : _contents;
        }

        /// <summary>
        /// A null LocalString throws here, because ToString is called on it.
        /// </summary>
        public static explicit operator string(LocalString v)
        {
            return v.ToString();
        }

        /// <summary>
        /// Any string turns into a LocalString; it is translated only when it has the "###TAG.KEY"
        /// form.
        /// </summary>
        public static implicit operator LocalString(string v)
        {
            return new LocalString(v);
        }
    }
}
