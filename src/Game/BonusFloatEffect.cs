/*
 * Bobs an object up and down on a sine wave around the position it had when enabled, with a random
 * phase for each instance; x and z stay pinned to that position every frame.
 */
using UnityEngine;

namespace Game
{
    public sealed class BonusFloatEffect : MonoBehaviour
    {
        [SerializeField]
        private float _amplitude = 0.25f;

        [SerializeField]
        private float _speed = 2f;

        [SerializeField]
        private bool _useUnscaledTime;

        private Vector3 _startPosition;
        
        private float _timeOffset;

        private void Awake()
        {
            _startPosition = transform.position;
            // A random phase in [0, 2π] keeps several copies from moving in step.
            _timeOffset = Random.Range(0f, Mathf.PI * 2f);
        }

        private void OnEnable()
        {
            _startPosition = transform.position;
        }

        private void Update()
        {
            float time = _useUnscaledTime ? Time.unscaledTime : Time.time;

            // With amplitude 0.25 and speed 2, the y offset swings between −0.25 and +0.25 over a
            // period of 2π/2 ≈ 3.14 s.
            float offsetY = Mathf.Sin(time * _speed + _timeOffset) * _amplitude;

            transform.position = new Vector3(
                _startPosition.x,
                _startPosition.y + offsetY,
                _startPosition.z);
        }
    }
}
