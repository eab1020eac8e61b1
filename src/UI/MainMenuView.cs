/*
 * Switches the main menu among three panels: buttons, settings and family tree. Each switch shows
 * one panel, hides the other two and plays a click sound. The menu listens to the button panel's
 * events and to the back events of settings and tree, and both back events return to the buttons.
 * Starting the game loads the scene index given by a LevelProgressService created here.
 */
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace UI
{
    public sealed class MainMenuView : MonoBehaviour
    {
        [SerializeField] private ButtonPanelView _buttonPanelView;
        [SerializeField] private SettingPanelView _settingPanelView;
        [SerializeField] private FamilyTreeView _treePanel;

        [Inject] private ISoundService _soundService;

        private LevelProgressService _levelProgressService;

        private void Awake()
        {
            _levelProgressService = new LevelProgressService();
            // Opens the menu on the button panel. This call also plays the click sound, so
            // _soundService must already be injected when Awake runs.
            SetButtonPanelActive();
            _buttonPanelView.OnStartGameButtonClicked += StartGame;
            _buttonPanelView.OnSettingsButtonClicked += SetSettingPaneActive;
            _buttonPanelView.OnTreeButtonClicked += SetTreePaneActive;
            _settingPanelView.OnBackButtonClicked += SetButtonPanelActive;
            _treePanel.OnBackButtonClicked += SetButtonPanelActive;
        }

        private void Start()
        {
            // Background music starts in Start, which runs after every Awake in the scene.
            _soundService.PlaySound(SoundType.BackgroundMusic);
        }

        private void OnDestroy()
        {
            _buttonPanelView.OnStartGameButtonClicked -= StartGame;
            _buttonPanelView.OnSettingsButtonClicked -= SetSettingPaneActive;
            _settingPanelView.OnBackButtonClicked -= SetButtonPanelActive;
            _treePanel.OnBackButtonClicked -= SetButtonPanelActive;
            _buttonPanelView.OnTreeButtonClicked -= SetTreePaneActive;
        }

        private void SetButtonPanelActive()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            _buttonPanelView.OnShow();
            _settingPanelView.OnHide();
            _treePanel.OnHide();
        }

        private void SetSettingPaneActive()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            _buttonPanelView.OnHide();
            _treePanel.OnHide();
            _settingPanelView.OnShow();
        }

        private void SetTreePaneActive()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            _buttonPanelView.OnHide();
            _settingPanelView.OnHide();
            _treePanel.OnShow();
        }

        private void StartGame()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            // The returned value is used as a build index for LoadScene.
            SceneManager.LoadScene(_levelProgressService.GetCurrentUnlockedLevel());
        }
    }
}
