/*
 * Runs the main menu's button column. Clicks on settings, start and tree raise events for the menu
 * screen, and exit quits the application. Hovering a button highlights it by sibling order: all
 * buttons go behind a background rect, the hovered one goes just in front of it, and the matching
 * prompt text is shown. Awake records the original sibling indices so ClearHighlight can restore
 * the layout, and each click handler clears the highlight after raising its event.
 */
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public sealed class ButtonPanelView : MonoBehaviour
    {
        [Header("Buttons")]
        [SerializeField] private Button _exitButton;
        [SerializeField] private Button _settingsButton;
        [SerializeField] private Button _startGameButton;
        [SerializeField] private Button _openTreeButton;

        [Header("Visual")]
        [SerializeField] private PromptView _promptView;
        [SerializeField] private RectTransform _background;

        /// <summary>
        /// Buttons in the order MoveAllButtonsUnderBackground stacks them. Filled once in Awake.
        /// </summary>
        private readonly List<RectTransform> _buttonRects = new List<RectTransform>();

        /// <summary>
        /// Original sibling positions of the four buttons and the background, recorded in Awake.
        /// </summary>
        private readonly Dictionary<RectTransform, int> _defaultSiblingIndexes =
            new Dictionary<RectTransform, int>();

        public event Action OnSettingsButtonClicked;
        public event Action OnStartGameButtonClicked;
        public event Action OnTreeButtonClicked;

        private void Awake()
        {
            _settingsButton.onClick.AddListener(SettingsButtonClicked);
            _startGameButton.onClick.AddListener(StartButtonClicked);
            _exitButton.onClick.AddListener(HandleExit);
            _openTreeButton.onClick.AddListener(TreeButtonClicked);

            CacheButtons();
            CacheDefaultSiblingIndexes();
        }

        private void OnDestroy()
        {
            _exitButton.onClick.RemoveListener(HandleExit);
            _settingsButton.onClick.RemoveListener(SettingsButtonClicked);
            _startGameButton.onClick.RemoveListener(StartButtonClicked);
            _openTreeButton.onClick.RemoveListener(TreeButtonClicked);
        }

        public void OnShow()
        {
            gameObject.SetActive(true);
        }

        public void OnHide()
        {
            gameObject.SetActive(false);
        }

        private void CacheButtons()
        {
            _buttonRects.Clear();
            _buttonRects.Add(_settingsButton.transform as RectTransform);
            _buttonRects.Add(_exitButton.transform as RectTransform);
            _buttonRects.Add(_openTreeButton.transform as RectTransform);
            _buttonRects.Add(_startGameButton.transform as RectTransform);
        }

        private void CacheDefaultSiblingIndexes()
        {
            _defaultSiblingIndexes.Clear();

            foreach (RectTransform buttonRect in _buttonRects)
            {
                _defaultSiblingIndexes[buttonRect] = buttonRect.GetSiblingIndex();
            }

            // The background's position is saved as well, because highlighting moves it.
            _defaultSiblingIndexes[_background] = _background.GetSiblingIndex();
        }

        public void HighlightButton(PromptType promptType, Button activeButton)
        {
            _promptView.SetActivePrompt(promptType);
            MoveAllButtonsUnderBackground();

            RectTransform activeRect = (RectTransform)activeButton.transform;
            // Placing the hovered button right after the background draws it on top while the
            // other buttons stay underneath. For example, with the buttons at 0–3 and the
            // background at 4, the hovered button ends up after the background.
            activeRect.SetSiblingIndex(_background.GetSiblingIndex() + 1);
        }

        public void ClearHighlight()
        {
            _promptView.SetInactiveAllText();

            foreach (KeyValuePair<RectTransform, int> pair in _defaultSiblingIndexes)
            {
                pair.Key.SetSiblingIndex(pair.Value);
            }
        }

        private void MoveAllButtonsUnderBackground()
        {
            // Stacks the buttons at sibling indices 0–3 in list order, so all of them sit before
            // the background.
            int index = 0;

            foreach (RectTransform rect in _buttonRects)
            {
                rect.SetSiblingIndex(index);
                index++;
            }

            // The background goes last, at an index equal to the button count (4).
            _background.SetSiblingIndex(index);
        }

        private void SettingsButtonClicked()
        {
            OnSettingsButtonClicked?.Invoke();
            // The event fires before the highlight is cleared, so a listener may already have
            // hidden this panel by then.
            ClearHighlight();
        }

        private void StartButtonClicked()
        {
            OnStartGameButtonClicked?.Invoke();
            ClearHighlight();
        }

        private void TreeButtonClicked()
        {
            OnTreeButtonClicked?.Invoke();
            ClearHighlight();
        }

        private void HandleExit()
        {
            // Application.Quit has no effect in the Editor.
            Application.Quit();
        }

        public void OnHoverStartGame()
        {
            HighlightButton(PromptType.GameStart, _startGameButton);
        }

        public void OnHoverOpenTree()
        {
            HighlightButton(PromptType.OpenTree, _openTreeButton);
        }

        public void OnHoverSettings()
        {
            HighlightButton(PromptType.Settings, _settingsButton);
        }

        public void OnHoverExit()
        {
            HighlightButton(PromptType.Exit, _exitButton);
        }

        public void OnHoverEnd()
        {
            ClearHighlight();
        }
    }
}
