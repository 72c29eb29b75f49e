using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using SeltaVel.Core;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Xunit;

// Loc and the usage checker are static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeltaVel.Localisation.Tests
{
    /// <summary>
    /// A language database in a temporary folder: one folder per tag, one LANG.json per language.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        public DirectoryInfo Dir { get; } = Directory.CreateTempSubdirectory("loc-db-");

        public FileInfo Write(string tag, Language language, params (string key, int v, string t, Source s)[] items)
        {
            var file = new FileInfo(Path.Combine(Dir.FullName, tag, language + ".json"));
            file.Directory.Create();
            var json = JsonConvert.SerializeObject(new
            {
                Language = (int)language,
                Items = items.ToDictionary(i => i.key, i => new {i.v, i.t, s = (int)i.s, d = ""}),
            });
            File.WriteAllText(file.FullName, json);
            return file;
        }

        public static (string, int, string, Source) I(string key, string text, int v = 1, Source s = Source.ManuallyCreated)
        {
            return (key, v, text, s);
        }

        /// <summary>
        /// Polls until the condition holds, failing after the given seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, double seconds = 10)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(sw.Elapsed.TotalSeconds < seconds, "Timed out waiting");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            try
            {
                Dir.Delete(true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Ends the AfterEachClass phase when a test class that touches Loc is done.
    /// </summary>
    public sealed class LocTearDown : IDisposable
    {
        public void Dispose()
        {
            TestTearDown.PhaseEnded(TeardownPhase.AfterEachClass);
        }
    }
}
