/*
 * Holds inspector-tuned multipliers and counts for cat abilities as serialized auto-properties
 * with private setters, so only serialization or this class can change them.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Настройки применения боевых способностей котика.
    /// </summary>
    [Serializable]
    public sealed class CatAbilitySettings
    {
        [field: SerializeField]
        [field: Min(1f)]
        public float AttackSpeedMultiplier { get; private set; } = 1.35f;

        [field: SerializeField]
        [field: Range(0.1f, 1f)]
        public float DoubleProjectileAttackRateMultiplier { get; private set; } = 0.70f;

        /// <summary>
        /// Min and Range only constrain inspector input; on these int properties the float bounds
        /// mean a count of at least 2 here and from 1 to 3 below.
        /// </summary>
        [field: SerializeField]
        [field: Min(2f)]
        public int DoubleProjectileCount { get; private set; } = 2;

        [field: SerializeField]
        [field: Range(1f, 3f)]
        public int OrbitProjectileCount { get; private set; } = 3;

        [field: SerializeField]
        [field: Min(1f)]
        public float ProjectileScaleMultiplier { get; private set; } = 1.5f;

        [field: SerializeField]
        [field: Min(1f)]
        public float MoveSpeedMultiplier { get; private set; } = 1.3f;
    }
}
