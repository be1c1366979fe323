/*
 * Base class for the test classes. Each instance gets its own temp folder that holds the prefs
 * file. Boot resets the static progress state by reflection and then starts the scene. Parallel
 * runs are turned off below because every test shares the static engine and progress state.
 * Dispose resets the engine host and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MergeExample;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MergeTests
{
    /// <summary>
    /// Starts the game as the example does, in a fresh temp folder, as a new process would.
    /// </summary>
    public abstract class Game : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's saved prefs apart.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "merge-tests-" + Guid.NewGuid().ToString("N"));

        protected string PrefsPath => Path.Combine(_folder, "PlayerPrefs.json");

        protected Game()
        {
            Directory.CreateDirectory(_folder);
        }

        /// <summary>
        /// Boots the scene; saved progress in the prefs file is kept, the in-memory one is not.
        /// </summary>
        protected void Boot()
        {
            // Marks the static save holder as unloaded and gives it a freshly built default, so
            // the next access reads the prefs file instead of the previous test's data. Clearing
            // _isInit lets MergeProgress initialise again.
            object field = typeof(MergeProgress).GetField("SaveData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            object fresh = typeof(MergeProgress).GetMethod("CreateDefaultProgress", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            field.GetType().GetField("_isLoaded", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(field, false);
            field.GetType().GetField("_defaultValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(field, fresh);
            typeof(MergeProgress).GetField("_isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            DebugPanel.FreeShopMode = false;
            Host.Boot(PrefsPath);
            // Runs the engine for 0.2 seconds so startup code has run before a test asserts
            // anything.
            EngineHost.Run(0.2f);
        }

        protected static MergeProgress Progress => MergeProgress.Instance;

        protected static string Do(params string[] commands)
        {
            return string.Concat(commands.Select(Host.Execute));
        }

        protected static T Find<T>(string name = null) where T : Component
        {
            // Searches inactive objects too. First throws when nothing matches.
            return UnityEngine.Object.FindObjectsOfType<T>(true).First(c => name == null || c.name == name);
        }

        protected static string Text(string name)
        {
            return Find<TMPro.TMP_Text>(name).text;
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(_folder, true);
        }
    }
}
