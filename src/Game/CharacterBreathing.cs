/*
 * Makes a character appear to breathe by swinging its local scale between its original size and
 * that size times a multiplier. It starts on enable when allowed and can be toggled with Play and
 * Stop.
 */
using UnityEngine;

namespace Game
{
    public sealed class CharacterBreathing : MonoBehaviour
    {
        [SerializeField] private float _scaleMultiplier = 1.04f;
        [SerializeField] private float _speed = 2f;
        [SerializeField] private bool _playOnEnable = true;

        private Vector3 _baseScale;
        private bool _isPlaying;

        private void Awake()
        {
            // The base is captured once in Awake, so while the effect plays it overwrites any
            // other scale changes.
            _baseScale = transform.localScale;
        }

        private void OnEnable()
        {
            if (_playOnEnable)
                _isPlaying = true;
        }

        private void OnDisable()
        {
            _isPlaying = false;
            // Restores the base so a disabled object is not left part-way through the scale cycle.
            transform.localScale = _baseScale;
        }

        private void Update()
        {
            if (!_isPlaying)
                return;

            // Maps the sine from -1..1 into 0..1. With speed 2 one full cycle takes 2π / 2 ≈ 3.14
            // s, and the scale peaks at 1.04 times the base.
            float t = (Mathf.Sin(Time.time * _speed) + 1f) * 0.5f;

            Vector3 scale = _baseScale * Mathf.Lerp(
                1f,
                _scaleMultiplier,
                t);

            transform.localScale = scale;
        }

        public void Play()
        {
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
            transform.localScale = _baseScale;
        }
    }
}
