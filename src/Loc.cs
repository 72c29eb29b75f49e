/*
 * Holds the one shared file manager behind static calls that resolve "###TAG.KEY" strings to
 * per-tag translation files and switch the active language. Configure builds a manager over a
 * directory, DontConfigure builds one with no directory, and Unconfigure clears it. Once it is
 * cleared, SetLanguage and GetFile log an error and fall back. Test teardown reinstalls the
 * directory-less manager after each test class, so configuration does not carry from one class to
 * the next.
 */
using System.IO;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Text;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Runtime.Usage;

namespace SeltaVel.Localisation
{
    /*  A single tag i.e. CRAFT_NAME can hold many sections that correspond to different languages */

    public static class Loc
    {
        private static IFileManager _fileManager;
        private static Language _nonEnglishToggledLanguage = Language.EN;
        private static readonly NotConfiguredLogFile _notConfigured = new NotConfiguredLogFile();

        /// <summary>
        /// A missing manager counts as English.
        /// </summary>
        public static bool IsEnglish => _fileManager == null || _fileManager.Language == Language.EN;
        public static IUsage UsageChecker { get; set; } = null;

        static Loc()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.AfterEachClass, TearDown);
        }

        public static void Configure(DirectoryInfo localisationDirectory)
        {
            _fileManager = new FileManager(localisationDirectory);
        }

        public static void DontConfigure()
        {
            _fileManager = new FileManager();
        }

        public static void TearDown()
        {
            DontConfigure();
        }

        public static void Unconfigure()
        {
            _fileManager = null;
        }

        public static bool SetLanguage(Language newLanguage)
        {
            if (_fileManager != null)
                return _fileManager.SetLanguage(newLanguage);
            AdvLogger.LogError("Loc not configured when language set");
            return false;
        }

        /// <summary>
        /// Two calls swap between a language and English. From FR, the first call stores FR and
        /// sets EN; the second sees FR stored, sets FR and resets the store to EN. Starting in
        /// English stores EN, so the language stays English.
        /// </summary>
        public static void ToggleToEnglish()
        {
            if (_nonEnglishToggledLanguage != Language.EN)
            {
                SetLanguage(_nonEnglishToggledLanguage);
                _nonEnglishToggledLanguage = Language.EN;
            }
            else
            {
                //Could be EN
                _nonEnglishToggledLanguage = _fileManager.Language;

                //Toggle it to en
                SetLanguage(Language.EN);
            }
        }

        public static ILocFile GetFile(string tag)
        {
            if (_fileManager != null)
            {
                _fileManager.GetFile(tag, out ILocFile file);
                return file;
            }
            AdvLogger.LogError("Loc not configured when GetFile called on tag " + tag);
            return _notConfigured;
        }

        public static bool InterpretTagAndKey(string str, out string tag, out string key)
        {
            var count = str.Length;

            // Six characters is the shortest accepted form, "###A.B". The first dot splits the
            // rest: it must exist, must not be the last character, and must not sit at index 3,
            // which would leave an empty tag. Example: "###UI.OK.X" has its dot at 5, giving tag
            // "UI" and key "OK.X".
            if (count < 6)
            {
                tag = null;
                key = null;
                return false;
            }

            if (str[0] == '#' && str[1] == '#' && str[2] == '#')
            {
                var dot = str.IndexOf('.');
            
                if (dot == -1 || dot == count - 1 || dot == 3)
                {
                    tag = null;
                    key = null;
                    return false;
                }

                tag = str.Substring(3, dot -3);
                key = str.Substring(dot +1, count - dot - 1);
                return true;            
            }
        
            tag = null;
            key = null;
        
            return false;
        }

        public static string CreateTagAndKey(string tag, string key)
        {
            return "###" + tag + "." + key;
        }
    }
}
