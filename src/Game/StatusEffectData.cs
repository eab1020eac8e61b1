namespace Game
{
    /// <summary>
    /// Данные по статусному эффекту, который получает враг после попадания пули с определенной кровью.
    /// </summary>
    public readonly struct StatusEffectData
    {
        /// <summary>
        /// Тип статусного эффекта.
        /// </summary>
        public StatusEffectType Type { get; }

        /// <summary>
        /// Длительность эффекта в секундах.
        /// </summary>
        public float Duration { get; }

        /// <summary>
        /// Урон в секунду от эффекта.
        /// </summary>
        public float DamagePerSecond { get; }

        /// <summary>
        /// Множитель скорости передвижения.
        /// </summary>
        public float MoveSpeedMultiplier { get; }

        /// <summary>
        /// Множитель скорости атаки.
        /// </summary>
        public float AttackSpeedMultiplier { get; }

        /// <summary>
        /// Тип урона, который наносится эффектом.
        /// </summary>
        public DamageType PeriodicDamageType { get; }

        /// <summary>
        /// Создает данные по статусному эффекту.
        /// </summary>
        public StatusEffectData(
            StatusEffectType type,
            float duration,
            float damagePerSecond,
            float moveSpeedMultiplier,
            float attackSpeedMultiplier,
            DamageType periodicDamageType)
        {
            // All fields are set once here, and the struct is readonly. A default instance has
            // every value at zero.
            Type = type;
            Duration = duration;
            DamagePerSecond = damagePerSecond;
            MoveSpeedMultiplier = moveSpeedMultiplier;
            AttackSpeedMultiplier = attackSpeedMultiplier;
            PeriodicDamageType = periodicDamageType;
        }
    }
}
