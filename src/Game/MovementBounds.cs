/*
 * Defines the rectangle movement is allowed in, using two scene marker transforms shrunk inward by
 * a padding. Min and Max are recomputed from the markers' current positions on every access, so
 * moving a marker moves the bounds. The per-axis min and max mean the markers still work if
 * swapped. For example, markers at (-5, -3) and (5, 3) with padding 0.5 give Min (-4.5, -2.5) and
 * Max (4.5, 2.5).
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Границы разрешённого передвижения.
    /// </summary>
    public sealed class MovementBounds
        : MonoBehaviour
    {
        [SerializeField] private Transform _bottomLeft;
        [SerializeField] private Transform _topRight;
        [SerializeField] private float _padding;

        public Vector2 Min
        {
            get
            {
                return new Vector2(
                           Mathf.Min(
                               _bottomLeft.position.x,
                               _topRight.position.x)
                           + _padding,

                           Mathf.Min(
                               _bottomLeft.position.y,
                               _topRight.position.y)
                           + _padding);
            }
        }

        public Vector2 Max
        {
            get
            {
                return new Vector2(
                           Mathf.Max(
                               _bottomLeft.position.x,
                               _topRight.position.x)
                           - _padding,

                           Mathf.Max(
                               _bottomLeft.position.y,
                               _topRight.position.y)
                           - _padding);
            }
        }

        /// <summary>
        /// Clamps each axis on its own, e.g. (7, 0) in the example bounds becomes (4.5, 0).
        /// </summary>
        public Vector2 ClampPosition(
            Vector2 position)
        {
            Vector2 min = Min;
            Vector2 max = Max;

            return new Vector2(
                Mathf.Clamp(
                    position.x,
                    min.x,
                    max.x),

                Mathf.Clamp(
                    position.y,
                    min.y,
                    max.y));
        }

        /// <summary>
        /// Edges count as inside, so a position returned by ClampPosition passes this check when
        /// Min does not exceed Max.
        /// </summary>
        public bool Contains(Vector2 position)
        {
            Vector2 min = Min;
            Vector2 max = Max;

            return
                position.x >= min.x &&
                position.x <= max.x &&
                position.y >= min.y &&
                position.y <= max.y;
        }
    }
}
