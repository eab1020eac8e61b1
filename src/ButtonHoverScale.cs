/*
 * Grows the UI element to hoverScale times its starting scale while the pointer is over it and
 * returns it on exit, with one DOTween tween at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class ButtonHoverScale : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private float hoverScale = 1.1f;
    [SerializeField] private float duration = 0.2f;
    [SerializeField] private Ease ease = Ease.OutQuad;

    private Vector3 _defaultScale;
    private Tween _scaleTween;

    private void Awake()
    {
        // Captured once, so both targets stay relative to the starting scale; at (1,1,1) with 1.1,
        // hover goes to (1.1,1.1,1.1).
        _defaultScale = transform.localScale;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        PlayScale(_defaultScale * hoverScale);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PlayScale(_defaultScale);
    }

    private void PlayScale(Vector3 targetScale)
    {
        // Stops the running tween so rapid enter and exit don't animate localScale against each
        // other.
        _scaleTween?.Kill();
        _scaleTween = transform.DOScale(targetScale, duration).SetEase(ease);
    }

    private void OnDisable()
    {
        _scaleTween?.Kill();
        // Snaps back so a disable mid-hover doesn't leave the element enlarged.
        transform.localScale = _defaultScale;
    }
}
