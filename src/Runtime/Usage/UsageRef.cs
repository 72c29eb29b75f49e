using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.Usage
{
    /// <summary>
    /// UsageRef is a compoent of the Script writing mode for the auto language grabber. 
    /// 
    /// It records the usage of a particular tag and file in a program instance and 
    /// records what keys are used and paths they are at.
    /// 
    /// This is then used to call the scribe to update the database that makes the game playable in different languages.
    /// </summary>
    public class UsageRef
    {
        public FileInfo FileUsed { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// AddKey keeps the keys unique and in the order first used.
        /// </summary>
        public List<string> Keys = new List<string>();

        [JsonConstructor]
        public UsageRef()
        {

        }

        /// <summary>
        /// The file is fixed by the first call; later calls for the same tag never change it.
        /// </summary>
        public UsageRef(FileInfo file, string tag)
        {
            FileUsed = file;
            Tag = tag;
        }

        public void AddKey(string key)
        {
            if (!Keys.Contains(key))
                Keys.Add(key);
        }
    }
}
