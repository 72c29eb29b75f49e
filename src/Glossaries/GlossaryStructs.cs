/*
 * Reads and writes one glossary per language, holding English terms with their translations and
 * comments. Each is stored as "<LANG>.json" in a Glossary folder under the streaming misc path,
 * and that folder is created first. A missing file yields an empty glossary. A file that fails to
 * convert is logged and replaced by a glossary holding a single warning entry.
 */
using System.Collections.Generic;

namespace SeltaVel.Localisation.Glossaries
{
    public class Glossary
    {
        public static Glossary ReadGlossary(Language language)
        {
            var folder = Core.Constants.Get.PermanentPaths.StreamingMisc().Append("Glossary/");

            System.IO.Directory.CreateDirectory(folder.ToString());

            var path=folder.Append(language.ToString()).Append(".json").ToString();

            if (System.IO.File.Exists(path))
            {
                try
                {
                    return Core.JsonPlus.Helper.Convert<Glossary>(path);
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    // The returned placeholder is not written back, so the unreadable file stays
                    // on disk until SaveGlossary overwrites it.
                    Glossary glossary = new Glossary();
                    glossary.Items.Add(new GlossaryPair()
                    {
                        Eng = "Glossary did not load (corrupted) :("
                    });
                    
                    return glossary;
                }
            }

            return new Glossary();
        }

        /// <summary>
        /// This is an instance method, but it writes the glossary argument, not this instance.
        /// </summary>
        public void SaveGlossary(Language language, Glossary glossary)
        {
            var folder = Core.Constants.Get.PermanentPaths.StreamingMisc().Append("Glossary/");

            System.IO.Directory.CreateDirectory(folder.ToString());

            var path = folder.Append(language.ToString()).Append(".json").ToString();

            Core.JsonPlus.Helper.Write(path,glossary);

        }

        public List<GlossaryPair> Items = new List<GlossaryPair>();

       
    }

    public class GlossaryPair
    {
        public string Eng { get; set; } = "";
        public string Translation { get; set; } = "";

        public string Comment { get; set; } = "";
    }
}
