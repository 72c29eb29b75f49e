/*
 * Once the usage window ends, writes every recorded tag usage as one indented JSON list into a
 * LocSynch folder under the streaming misc path, creating the folder first.
 */
using System.IO;
using System.Linq;
using SeltaVel.Core.Constants.Get;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.Usage
{
    /// <summary>
    /// Writes to a location
    /// </summary>
    public class UsageCheckerToolSynch : UsageBase
    {
        /// <summary>
        /// Static counter that names files ID0.json, ID1.json and onward; it restarts at 0 each
        /// run.
        /// </summary>
        static int Id = 0;

        protected override void Perform()
        {
            var list = UsedTags.Values.ToList();

            var path = PermanentPaths.StreamingMisc().Append("LocSynch/");
            Directory.CreateDirectory(path.ToString());
        
            Helper.Write(path.Append("ID"+Id++ +".json").ToString(), list, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
        }
    }
}
