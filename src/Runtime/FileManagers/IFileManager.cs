using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Localisation.Runtime.FileManagers
{
    /// <summary>
    /// Hands out loc files by tag and switches the active language, reporting success as bools.
    /// </summary>
    public interface IFileManager
    {
        bool GetFile(string tag, out ILocFile file);

        bool SetLanguage(Language newLanguage);

        Language Language { get; }
    }
}
