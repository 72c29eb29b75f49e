/*
 * Called by LocFile lookups with the file, tag and key used.
 */
using System.IO;

namespace SeltaVel.Localisation.Runtime.Usage
{
    public interface IUsage
    {
        void RecordUsage(FileInfo file, string tag, string key);
    }
}
