/*
 * Shows the intro panel only while the sound service's InitializeStartPanel flag is unset, and
 * sets that flag the first time, so later Awakes hide the panel while the service keeps the flag.
 * While this object is enabled, one coroutine types the text letter by letter and another repeats
 * a talking sound, both on unscaled time. Disabling the object stops both coroutines. The start
 * button plays a click and deactivates this object, which stops the coroutines through OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;
using Game;
using ISoundService = Game.ISoundService;

namespace UI
{
    public sealed class StartPanel : MonoBehaviour
    {
        [SerializeField] private GameObject _startPanel;
        [SerializeField] private Button _startButton;
        [SerializeField] private TMP_Text _startText;

        private bool _initialized; 

        [Inject] private ISoundService _soundService;
        [SerializeField] private float _letterDelay = 0.03f;
        [TextArea(5, 12)]
        [SerializeField] private string _text = "Привет!\nЯ Муся I, основательница династии кошек на парящих островах.\nНашей спокойной жизни мешают мерзкие жабки-вонючки в шляпах. Защити мою семью от их нападок, чтобы мы могли продолжить свой род.\n\nДля этого обстреливай жаб комками шерсти разных элементов, тип которых зависит от группы крови игрового кота. Также подбирай жабьи шляпы: они дадут коту усиления и перейдут по наследству его потомкам.";
        private Coroutine _typingCoroutine;
        private Coroutine _talkSoundCoroutine;
        [SerializeField] private float _talkSoundDelay = 2f;

        private bool _isTyping;

        private void Awake()
        {
            // If the service already reports the panel as shown, it is hidden. Otherwise it is
            // shown and the flag is set, so it appears only once.
            if (_soundService.InitializeStartPanel)
            {
                _startPanel.gameObject.SetActive(false);
            }
            else
            {
                _startPanel.gameObject.SetActive(true);
                _soundService.SetInit();
            }

            if (_startButton != null)
            {
                _startButton.onClick.AddListener(OnHide);
            }
        }

        /// <summary>
        /// OnEnable runs each time the object becomes active, so the text restarts from empty on
        /// every show.
        /// </summary>
        private void OnEnable()
        {
            StartTyping();
            StartTalkSoundLoop();
        }

        private void OnDisable()
        {
            StopTyping();
            StopTalkSoundLoop();
        }

        private void OnDestroy()
        {
            if (_startButton != null)
            {
                _startButton.onClick.RemoveListener(OnHide);
            }
        }

        private void StartTyping()
        {
            if (_startText == null) return;

            // Any earlier run is stopped first, so two coroutines never append to the same text.
            StopTyping();

            _typingCoroutine = StartCoroutine(TypeTextCoroutine());
        }

        private void StopTyping()
        {
            if (_typingCoroutine != null)
            {
                StopCoroutine(_typingCoroutine);
                _typingCoroutine = null;
            }

            _isTyping = false;
        }

        private void StartTalkSoundLoop()
        {
            StopTalkSoundLoop();
            _talkSoundCoroutine = StartCoroutine(TalkSoundLoopCoroutine());
        }

        private void StopTalkSoundLoop()
        {
            if (_talkSoundCoroutine != null)
            {
                StopCoroutine(_talkSoundCoroutine);
                _talkSoundCoroutine = null;
            }
        }

        private IEnumerator TypeTextCoroutine()
        {
            _isTyping = true;
            _startText.text = string.Empty;

            for (int i = 0; i < _text.Length; i++)
            {
                // Adds one character per step, so n characters take about n × _letterDelay
                // seconds. For example, 300 characters at 0.03 s take about 9 s.
                _startText.text += _text[i];
                // WaitForSecondsRealtime ignores Time.timeScale, so typing continues even when the
                // game is paused at timeScale 0.
                yield return new WaitForSecondsRealtime(_letterDelay);
            }

            _isTyping = false;
            // Clearing the handle on normal completion lets StopTyping skip StopCoroutine for a
            // routine that has already finished.
            _typingCoroutine = null;
        }

        private IEnumerator TalkSoundLoopCoroutine()
        {
            // Plays the sound at once, then again every _talkSoundDelay seconds of real time (2 s
            // by default), until _startPanel is no longer active in the hierarchy.
            while (_startPanel != null && _startPanel.activeInHierarchy)
            {
                _soundService.PlaySound(SoundType.CatTolk);

                yield return new WaitForSecondsRealtime(_talkSoundDelay);
            }

            _talkSoundCoroutine = null;
        }

        private void OnHide()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            // Deactivating this object triggers OnDisable, which stops the typing and the sound
            // loop.
            gameObject.SetActive(false);
        }
    }
}
