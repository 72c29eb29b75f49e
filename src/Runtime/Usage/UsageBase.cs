using System.Collections.Generic;
using System.IO;
using SeltaVel.Core.Timing;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.Usage
{
    /// <summary>
    /// This is the script that will be called after some time of language tag and scraped string running.
    /// 
    /// The Loc.UsageChecker interface is called every time a tag is used to find strings.
    /// </summary>
    public abstract class UsageBase : IUsage
    {
        protected Dictionary<string, UsageRef> UsedTags = new Dictionary<string, UsageRef>();

        protected abstract void Perform();

        public void Register()
        {
            Loc.UsageChecker = this;
            // Recording stays on for about one second, then Unregister runs Perform.
            CoroutineLaunch.Invoke(Unregister, 1f);
        }

        public void Unregister()
        {
            // Leaves a checker registered since then in place, but still runs this one's Perform.
            if (Loc.UsageChecker == this)
                Loc.UsageChecker = null;

            Perform();
        }

        public void RecordUsage(FileInfo file, string tag, string key)
        {
            // Grouped by tag: the first file seen for a tag is kept for that tag.
            if (!UsedTags.TryGetValue(tag, out UsageRef usage))
            {
                usage = new UsageRef(file, tag);
                UsedTags.Add(tag, usage);
            }
            usage.AddKey(key);
        }
    }
}
