/*
 * Fades a full-screen CanvasGroup between transparent and black, using coroutines that callers
 * yield on. Each call kills the tween stored in _currentTween before starting its own, so only one
 * fade runs at a time. While the screen is black or fading to black, the group blocks raycasts so
 * clicks do not reach the UI underneath.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace UI
{
    public sealed class BlackScreenFader : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private float _fadeInDuration = 0.35f;
        [SerializeField] private float _fadeOutDuration = 0.35f;

        /// <summary>
        /// The fade currently in flight, kept so that a new fade or OnDestroy can stop it.
        /// </summary>
        private Tween _currentTween;

        private void Awake()
        {
            // Starts transparent and click-through, whatever alpha the scene sets.
            SetTransparentInstant();
        }

        private void OnDestroy()
        {
            _currentTween?.Kill();
        }

        public void SetTransparentInstant()
        {
            _currentTween?.Kill();

            _canvasGroup.alpha = 0f;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.interactable = false;
        }

        public IEnumerator FadeToBlack()
        {
            _currentTween?.Kill();

            // Input is blocked before the fade begins, so nothing can be clicked during the
            // transition.
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.interactable = true;

            _currentTween = _canvasGroup.DOFade(1f, _fadeInDuration);
            yield return _currentTween.WaitForCompletion();
        }

        public IEnumerator FadeToTransparent()
        {
            _currentTween?.Kill();

            Tween tween = _currentTween = _canvasGroup.DOFade(0f, _fadeOutDuration);
            yield return _currentTween.WaitForCompletion();

            // Input unblocks only after the tween completes. If a newer fade killed it first,
            // WaitForCompletion returns early and that fade keeps the input state.
            if (_currentTween != tween)
            {
                yield break;
            }

            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.interactable = false;
        }
    }
}
