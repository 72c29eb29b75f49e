/*
 * Once the usage window ends, opens the file recorded for every used tag through the shell, which
 * picks the default program.
 */
using System.Diagnostics;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.Usage
{
    public class UsageCheckerJson : UsageBase
    {
        protected override void Perform()
        {
            foreach (var usage in UsedTags)
            {
                Process.Start(new ProcessStartInfo(usage.Value.FileUsed.FullName) {UseShellExecute = true});
            }
        }
    }
}
