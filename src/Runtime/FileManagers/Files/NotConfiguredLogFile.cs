/*
 * ILocFile that holds no translations and reports itself invalid. Its lookups return the English
 * text, formatted with the arguments in Format, or "!!!!" when the English is empty.
 * GetWithoutEnglish always returns "!!!!".
 */
using System.IO;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
    public class NotConfiguredLogFile : ILocFile
    {
        /// <inheritdoc />
        public bool IsValid
        {
            get { return false; }
        }

        /// <inheritdoc />
        public string Get(string key, string english, bool isForceEnglishIfMissing = true)
        {
            // Only an empty string is caught; a null English is returned as null.
            if (english == "")
            {
                return "!!!!";
            }
            else
            {
                return english;
            }
        }

        /// <inheritdoc />
        public void Load(FileInfo file)
        {
            // Does nothing
        }

        public string Format(string thekey, string english, params object[] args)
        {
            if (english == "")
            {
                return "!!!!";
            }
            else
            {
                return string.Format(english, args);
            }
        }

        /// <inheritdoc />
        public string GetWithoutEnglish(string key)
        {
            return "!!!!";
        }
    }
}
