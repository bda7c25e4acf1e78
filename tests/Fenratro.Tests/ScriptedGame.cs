using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fenratro.Start;
using Xunit;

namespace Fenratro.Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// Runs the program's start under a script in a fresh working folder (Config.json and the
    /// hot-key files are written there; saves and editor files under its PersistentData), with
    /// the repository's resources and GameConfig's settings as they start.
    /// </summary>
    [Collection("Engine")]
    public abstract class ScriptedGame : IDisposable
    {
        private static readonly Dictionary<FieldInfo, object> defaults = typeof(GameConfig)
            .GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));

        protected static readonly string Root = FindRoot();

        private readonly string oldDirectory = Directory.GetCurrentDirectory();

        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "fenratro-" + Guid.NewGuid().ToString("N"));

        protected ScriptedGame()
        {
            RestoreConfig();
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Folder, "PersistentData"));
            Environment.SetEnvironmentVariable("RESOURCES_ROOT", Path.Combine(Root, "Assets", "Resources"));
            UnityEngine.Host.Reset();
        }

        private static string FindRoot()
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "Assets", "Resources")))
                root = Path.GetDirectoryName(root);
            return root;
        }

        protected static void RestoreConfig()
        {
            foreach (var pair in defaults)
                pair.Key.SetValue(null, pair.Value);
        }

        public void Dispose()
        {
            UnityEngine.Host.Reset();
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(Folder, true);
        }

        /// <summary>A script whose lines named in hooks run the test's code at that point.</summary>
        private sealed class Script : TextReader
        {
            private readonly Queue<string> lines;
            private readonly Dictionary<string, Action> hooks;

            public Script(string text, Dictionary<string, Action> hooks)
            {
                lines = new Queue<string>(text.Split('\n'));
                this.hooks = hooks ?? new Dictionary<string, Action>();
            }

            public override string ReadLine()
            {
                if (lines.Count == 0)
                    return null;
                string line = lines.Dequeue();
                if (!hooks.TryGetValue(line.Trim(), out Action hook))
                    return line;
                hook();
                return "";
            }
        }

        /// <summary>Runs the script (the game, or the form alone) and returns what it printed.</summary>
        protected static string Run(string script, Dictionary<string, Action> hooks = null, string form = null)
        {
            var output = new StringWriter();
            Assert.Equal(0, ScriptRunner.Run(new Script(script.Replace("\r", ""), hooks), output, form));
            return output.ToString();
        }

        /// <summary>A script kept under Scripts/.</summary>
        protected static string ScriptFile(string path) =>
            File.ReadAllText(Path.Combine(Root, "tests", "Fenratro.Tests", "Scripts", path));
    }
}
