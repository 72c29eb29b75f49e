/*
 * Maps each subfolder of a localisation directory to a tag file and loads that tag's JSON for a
 * chosen language. The constructor only registers one LocFile per subfolder name, keyed by that
 * name. Content is loaded later by SetLanguage, which starts one task per folder through
 * TaskThreadPool. GetFile hands back a shared empty file for unknown tags. The parameterless
 * constructor has no directory and no files.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Debug = UnityEngine.Debug;


namespace SeltaVel.Localisation.Runtime.FileManagers
{
    public class FileManager : IFileManager
    {
        private DirectoryInfo _localisationPath;
        public Dictionary<string, ILocFile> AllFiles = new Dictionary<string, ILocFile>();

        private EmptyLogFile _emptyFile = new EmptyLogFile();
        /// <summary>
        /// Starts as EN, so SetLanguage(EN) on a new manager returns false and loads nothing.
        /// </summary>
        private Language _languageSetLast = Language.EN;

        public FileManager(DirectoryInfo localisationPath)
        {
            _localisationPath = localisationPath;

            if (_localisationPath.Exists)
            {
                var sw = Stopwatch.StartNew();
                var list = _localisationPath.GetDirectories();

                foreach (var tagFolder in list)
                {
                    var key = tagFolder.Name;
                    var file = new LocFile(key);

                    AllFiles.Add(key, file);
                }

                sw.Stop();
                AdvLogger.LogEvent($"{sw.ElapsedMilliseconds}ms spent initialising", LogOptions.File);
            }
        }

        public FileManager()
        {
    
        }

        public bool GetFile(string tag, out ILocFile file)
        {
            if (!AllFiles.TryGetValue(tag, out file))
            {
                file = _emptyFile;
                return false;
            }

            return true;
        }

        public Language Language => _languageSetLast;

        /// <summary>
        /// Returns true if the language needed to be changed. 
        /// </summary>
        public bool SetLanguage(Language newLanguage)
        {
            if (_languageSetLast != newLanguage)
            {
                var sw = Stopwatch.StartNew();
                // Recorded before loading, so Language reports the new value even when no folder
                // exists to load.
                _languageSetLast = newLanguage;

                // Reads folders again from disk, but folders made after construction have no entry
                // in AllFiles, so OpenFileTask skips them; with no folder there is nothing to load.
                var folders = _localisationPath?.Exists == true ? _localisationPath.GetDirectories() : new DirectoryInfo[0];
                var taskList = new List<Task>();

                foreach (var folder in folders)
                {
                    var key = folder.Name;
                    // Each foreach iteration has its own folder and key variables, so every task
                    // captures its own folder.
                    var locTask = new Task(() => { OpenFileTask(folder, key, newLanguage); });
                    taskList.Add(locTask);
                }

                new TaskThreadPool(taskList, true);

                sw.Stop();
                AdvLogger.LogEvent($"{sw.ElapsedMilliseconds}ms spent changing into {newLanguage}", LogOptions.File);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Looks for "&lt;language&gt;.json" in the tag folder, so Language.FR gives "FR.json";
        /// with no match, Load receives null. Folders without an AllFiles entry are skipped.
        /// </summary>
        void OpenFileTask(DirectoryInfo folder, string key, Language newLanguage)
        {
            if (AllFiles.TryGetValue(key, out ILocFile file))
            {
                var files = folder.GetFiles($"{newLanguage}.json");
                file.Load( files.FirstOrDefault());
            }
        }
    }
}
