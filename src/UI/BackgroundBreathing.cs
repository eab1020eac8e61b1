/*
 * Slowly scales this object up and back down in an endless DOTween loop.
 */
using DG.Tweening;
using UnityEngine;

namespace UI
{
    public class BackgroundBreathing : MonoBehaviour
    {
        [SerializeField] private float zoomInScale = 1.1f;
        [SerializeField] private float duration = 4f;
        [SerializeField] private Ease easeType = Ease.InOutSine;

        private Tween _zoomTween;

        private void Start()
        {
            // Each half-cycle lasts duration / 2. With the defaults, the object scales to 1.1 over
            // 2 s and back over 2 s, a 4 s breath. A loop count of -1 makes it repeat forever.
            _zoomTween = transform.DOScale(zoomInScale, duration / 2)
                .SetEase(easeType)
                .SetLoops(-1, LoopType.Yoyo);
        }

        private void OnDestroy()
        {
            // The loop never ends on its own, so it is killed here.
            _zoomTween?.Kill();
        }
    }
}
