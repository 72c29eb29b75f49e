using System.IO;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;


namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
    /// <summary>
    /// Produces !! for all translation elements that have no english.
    /// 
    /// This should not need to load!
    /// </summary>

    public class EmptyLogFile : ILocFile
    {
        public bool IsValid => false;

        public string Get(string key, string english, bool isForceEnglishIfMissing = true)
        {
            // Only the exact empty string gives "!!"; a null English comes back as null.
            return english == "" ? "!!" : english;
        }

        public void Load(FileInfo file)
        {
        
        }

        public string Format(string thekey, string english, params object[] args)
        {
            // Format placeholders still apply when there is no translation file.
            return english == "" ? "!!" : string.Format(english, args);
        }


        public string GetWithoutEnglish(string key)
        {
            // There is no English to fall back on here, so the marker is always returned.
            return "!!";
        }
    }
}
