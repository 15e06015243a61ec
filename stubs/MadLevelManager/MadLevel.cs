// Stand-in for Mad Level Manager: a small working replacement over one group of levels that the host
// fills (name, scene, arguments). Loading a level makes it the current one and loads its scene.
// Levels here have no extensions, so there is never one to continue to.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
    public static class MadLevel
    {
        public enum Type { Level }

        public static readonly List<(string name, string scene, string arguments)> levels = new();
        public static string currentLevelName, arguments;
        public static bool hasExtension => false;

        public static bool CanContinue() => false;
        public static void Continue() { }

        public static void LoadLevelByName(string levelName)
        {
            (currentLevelName, string scene, arguments) = levels.Find(l => l.name == levelName);
            Application.LoadLevel(scene);
        }

        static int current => levels.FindIndex(l => l.name == currentLevelName);

        public static bool HasNextInGroup(Type levelType) => current + 1 < levels.Count;
        public static void LoadNextInGroup(Type levelType) => LoadLevelByName(levels[current + 1].name);
    }

    public static class MadLevelProfile
    {
        internal static readonly HashSet<string> completed = new();

        public static void SetCompleted(string levelName, bool isCompleted) => _ = isCompleted ? completed.Add(levelName) : completed.Remove(levelName);
        public static bool IsCompleted(string levelName) => completed.Contains(levelName);
    }
}
