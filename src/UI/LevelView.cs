/*
 * At the end of a level, shows either the win panel or the loss panel. Each method activates one
 * and deactivates the other, so only one is visible.
 */
using UI.Level;
using UnityEngine;

namespace UI
{
    public sealed class LevelView : MonoBehaviour
    {
        [SerializeField] private WinPanelView _levelFinishWinPanel;
        [SerializeField] private LossPanelView _levelFinishLossPanel;

        public void ShowLevelFinishWinPanel()
        {
            Debug.Log("Show level finish win panel");
            // The panel is activated first, so OnShow runs on an already active object.
            _levelFinishWinPanel.gameObject.SetActive(true);
            _levelFinishWinPanel.OnShow();
            _levelFinishLossPanel.gameObject.SetActive(false);
        }

        public void ShowLevelFinishLossPanel()
        {
            Debug.Log("Show level finish loss panel");
            _levelFinishLossPanel.gameObject.SetActive(true);
            _levelFinishLossPanel.OnShow();
            _levelFinishWinPanel.gameObject.SetActive(false);
        }
    }
}
