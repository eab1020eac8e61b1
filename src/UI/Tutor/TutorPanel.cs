/*
 * Switches between two child objects: ShowFirstPanel and ShowSecondPanel each activate one and
 * deactivate the other, and Hide deactivates both. Each reference is null-checked, so an unset one
 * is skipped.
 */
using UnityEngine;

namespace UI.Tutor
{
    /// <summary>
    /// Корневая панель обучения внутри Canvas.
    /// Не создаётся динамически — просто выключается/включается.
    /// </summary>
    public sealed class TutorPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject _firstPanel;

        [SerializeField]
        private GameObject _secondPanel;

        private void Awake()
        {
            // Both panels start hidden, whatever their state in the scene, until the controller
            // shows one.
            Hide();
        }

        public void ShowFirstPanel()
        {
            Debug.Log("TutorPanel: ShowFirstPanel");
            if (_firstPanel != null)
            {
                _firstPanel.SetActive(true);
            }

            if (_secondPanel != null)
            {
                _secondPanel.SetActive(false);
            }
        }

        public void ShowSecondPanel()
        {
            Debug.Log("TutorPanel: ShowSecondPanel");
            if (_firstPanel != null)
            {
                _firstPanel.SetActive(false);
            }

            if (_secondPanel != null)
            {
                _secondPanel.SetActive(true);
            }
        }

        public void Hide()
        {
            // LevelTutorController.Awake also calls Hide, so repeated calls only set the same
            // state again.
            Debug.Log("TutorPanel: Hide");
            if (_firstPanel != null)
            {
                _firstPanel.SetActive(false);
            }

            if (_secondPanel != null)
            {
                _secondPanel.SetActive(false);
            }
        }
    }
}
