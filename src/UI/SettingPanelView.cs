/*
 * Settings panel with music and effect volume sliders and a back button. The sliders are refreshed
 * from the sound service each time the panel opens, and moving a slider sends the new value to the
 * service immediately. The back button plays a click and raises OnBackButtonClicked, and its
 * listeners decide what to show next.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using ISoundService = Game.ISoundService;

namespace UI
{
    public sealed class SettingPanelView : MonoBehaviour
    {
        [SerializeField] private Button _backButton;
        [SerializeField] private Slider _volumeMusicSlider;
        [SerializeField] private Slider _volumeEffectSlider;
        /// <summary>
        /// Optional backdrop that is shown and hidden with the panel. A null reference is skipped.
        /// </summary>
        [SerializeField] private GameObject _settingBackPanel;

        [Inject] private ISoundService _sound;

        public event Action OnBackButtonClicked;

        public void OnShow()
        {
            // SetValueWithoutNotify puts the stored volumes on the sliders without firing
            // onValueChanged, so opening the panel does not write the values back to the service.
            UpdateSliders();
            gameObject.SetActive(true);
            if (_settingBackPanel != null)
            {
                _settingBackPanel.SetActive(true);
            }
        }

        public void OnHide()
        {
            gameObject.SetActive(false);
            if (_settingBackPanel != null){_settingBackPanel.SetActive(false);}
        }

        private void Awake()
        {
            // Registered once in Awake and removed in OnDestroy, so the listeners stay attached
            // while the panel is hidden.
            _backButton.onClick.AddListener(BackButtonClick);
            _volumeMusicSlider.onValueChanged.AddListener(OnChangeMusicValue);
            _volumeEffectSlider.onValueChanged.AddListener(OnChangeEffectValue);
        }

        private void OnDestroy()
        {
            _backButton.onClick.RemoveListener(BackButtonClick);
            _volumeMusicSlider.onValueChanged.RemoveListener(OnChangeMusicValue);
            _volumeEffectSlider.onValueChanged.RemoveListener(OnChangeEffectValue);
        }

        private void UpdateSliders()
        {
            _volumeMusicSlider.SetValueWithoutNotify(_sound.MusicVolume);
            _volumeEffectSlider.SetValueWithoutNotify(_sound.EffectVolume);
        }

        private void OnChangeMusicValue(float value)
        {
            _sound.ChangeMusicVolume(value);
        }

        private void OnChangeEffectValue(float value)
        {
            _sound.ChangeEffectVolume(value);
        }

        private void BackButtonClick()
        {
            _sound.PlaySound(SoundType.ButtonClick);
            OnBackButtonClicked?.Invoke();
        }
    }
}
