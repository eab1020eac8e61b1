/*
 * Shows the family tree panel with text built from FamilyTreeBuilder. The back button plays a
 * click sound and then raises OnBackButtonClicked for whoever handles closing the panel.
 */
using System;
using System.Linq;
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI
{
    /// <summary>
    /// Family tree panel: one text line per generation, refreshed from the save each time it opens.
    /// </summary>
    public sealed class FamilyTreeView : MonoBehaviour
    {
        [SerializeField] private Button _backButton;
        [SerializeField] private TMP_Text _treeText;

        [Inject] private FamilyTreeBuilder _familyTreeBuilder;
        [Inject] private ISoundService _sound;

        public event Action OnBackButtonClicked;

        public void OnShow()
        {
            // The text is rebuilt before the panel is activated, so it never shows a stale tree
            // for a frame.
            UpdateTree();
            gameObject.SetActive(true);
        }

        public void OnHide()
        {
            gameObject.SetActive(false);
        }

        private void Awake()
        {
            // The listener is added once in Awake and removed in OnDestroy, so hiding and showing
            // the panel does not stack clicks.
            _backButton.onClick.AddListener(BackButtonClick);
        }

        private void OnDestroy()
        {
            _backButton.onClick.RemoveListener(BackButtonClick);
        }

        /// <summary>
        /// Writes lines like "Поколение 1: Муся (A), Барсик (B)".
        /// </summary>
        private void UpdateTree()
        {
            // GroupBy keeps the builder's generation order and the cat order inside each group:
            // cats of generations 1, 1 and 2 give two lines, the first with two names.
            var lines = _familyTreeBuilder.BuildTree()
                .GroupBy(cat => cat.Generation)
                .Select(generation =>
                    $"Поколение {generation.Key}: " +
                    string.Join(", ", generation.Select(cat => $"{cat.Name} ({cat.BloodType})")));

            // With no cats the text becomes empty.
            _treeText.text = string.Join("\n", lines);
        }

        private void BackButtonClick()
        {
            _sound.PlaySound(SoundType.ButtonClick);
            OnBackButtonClicked?.Invoke();
        }
    }
}
