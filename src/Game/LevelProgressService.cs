using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// The unlocked level is a build index kept in PlayerPrefs; the menu is 0, so a new save starts
    /// at 1.
    /// </summary>
    public sealed class LevelProgressService
    {
        private const string UnlockedLevelKey = "UnlockedLevel";

        public int GetCurrentUnlockedLevel()
        {
            return PlayerPrefs.GetInt(UnlockedLevelKey, 1);
        }

        /// <summary>
        /// Never unlocks past the last level of the build, so after the last level it stays there.
        /// </summary>
        public void UnlockNextLevel(int completedLevel)
        {
            int lastLevel = SceneManager.sceneCountInBuildSettings - 1;

            PlayerPrefs.SetInt(UnlockedLevelKey, Mathf.Min(completedLevel + 1, lastLevel));
            PlayerPrefs.Save();
        }
    }
}
