/*
 * Pauses and resumes gameplay from the Escape key or the panel's buttons by setting Time.timeScale
 * to 0 or 1 and toggling AudioListener.pause along with the pause panel. TogglePause reads the
 * _isPaused flag to choose between PauseGame and ContinueGame. The settings subpanel and the three
 * buttons take turns: opening settings hides the buttons, and the settings back event brings them
 * back. Awake, ExitToMenu and OnDestroy all restore normal time and audio, so a frozen timescale
 * does not carry over once this object is gone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CatDynasty.Game;
using UI;

namespace CatDynasty.Game
{
    public sealed class PauseMenu : MonoBehaviour
    {
        [SerializeField] private GameObject _pausePanel;
        [SerializeField] private Button _exitButton;
        [SerializeField] private Button _settingButton;
        [SerializeField] private Button _continueButton;
        [SerializeField] private SettingPanelView _settingPanelView;

        /// <summary>
        /// True from PauseGame until the next ContinueGame or ExitToMenu. TogglePause reads it to
        /// decide which of the two to call.
        /// </summary>
        private bool _isPaused;

        private void OnEnable()
        {
            _exitButton.onClick.AddListener(ExitToMenu);
            _settingButton.onClick.AddListener(OpenSetting);
            _continueButton.onClick.AddListener(ContinueGame);
            // Subscribed here and removed in OnDisable, so a disabled menu ignores the settings
            // back button.
            _settingPanelView.OnBackButtonClicked += HideSetting;
        }

        private void OnDisable()
        {
            _exitButton.onClick.RemoveListener(ExitToMenu);
            _settingButton.onClick.RemoveListener(OpenSetting);
            _continueButton.onClick.RemoveListener(ContinueGame);
            _settingPanelView.OnBackButtonClicked -= HideSetting;
        }

        private void Awake()
        {
            // Time.timeScale and AudioListener.pause are global. Without this reset, a scene left
            // paused would start this one frozen and muted.
            _isPaused = false;
            Time.timeScale = 1f;
            AudioListener.pause = false;

            // Hiding settings also reactivates the three buttons, so the menu opens in its button
            // layout.
            HideSetting();
            if (_pausePanel != null){_pausePanel.SetActive(false);}
            
        }

        /// <summary>
        /// Update still runs when timeScale is 0, so Escape can unpause as well as pause.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TogglePause();
            }
        }

        private void TogglePause()
        {
            if (_isPaused)
            {
                ContinueGame();
                return;
            }

            PauseGame();
        }

        private void PauseGame()
        {
            _isPaused = true;
            if (_pausePanel != null){_pausePanel.SetActive(true);}
            // A timeScale of 0 stops scaled time and physics, but the UI buttons still receive
            // clicks.
            Time.timeScale = 0f;
            AudioListener.pause = true;

        }

        private void ContinueGame()
        {
            _isPaused = false;
            if (_pausePanel != null){_pausePanel.SetActive(false);}
            Time.timeScale = 1f;
            AudioListener.pause = false;
        }

        private void ExitToMenu()
        {
            _isPaused = false;
            Time.timeScale = 1f;
            AudioListener.pause = false;
            // Time and audio are restored first because both persist across scene loads. The scene
            // at build index 0 is then loaded.
            SceneManager.LoadScene(0);
        }

        private void OpenSetting()
        {
            _settingPanelView.OnShow();
            SetActiveButtonsPanel(false);
        }

        private void HideSetting()
        {
            _settingPanelView.OnHide();
            SetActiveButtonsPanel(true);
        }

        private void OnDestroy()
        {
            Time.timeScale = 1f;
            AudioListener.pause = false;
        }

        private void SetActiveButtonsPanel(bool isActive)
        {
            _exitButton.gameObject.SetActive(isActive);
            _settingButton.gameObject.SetActive(isActive);
            _continueButton.gameObject.SetActive(isActive);
        }
    }
}
