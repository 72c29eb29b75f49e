/*
 * Contract for a loaded localisation file: it looks up text by key with an English fallback,
 * formats it with arguments, and can be loaded from a file.
 */
using System;
using System.IO;
using SeltaVel.Localisation.Runtime.Usage;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
    public interface ILocFile
    {
        bool IsValid { get;}
        string Get(string key, string english, bool isForceEnglishIfMissing = true);

        [Obsolete("Use Get or Format, and provide the english")]
        string GetWithoutEnglish(string key);
        void Load(FileInfo file);

        string Format(string thekey, string english, params object[] args);
        
        
    }
}
