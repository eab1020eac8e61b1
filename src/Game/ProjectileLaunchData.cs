using UnityEngine;

namespace Game
{
    /// <summary>
    /// Данные для запуска одной пули: откуда, куда, с какой скоростью и что она несёт.
    /// </summary>
    public readonly struct ProjectileLaunchData
    {
        /// <summary>
        /// Точка старта пули.
        /// </summary>
        public Vector2 Origin { get; }

        /// <summary>
        /// Направление полёта; пуля летит Direction * Speed в секунду, без нормализации.
        /// </summary>
        public Vector2 Direction { get; }

        /// <summary>
        /// Скорость в единицах в секунду.
        /// </summary>
        public float Speed { get; }

        /// <summary>
        /// Урон при попадании.
        /// </summary>
        public int Damage { get; }

        /// <summary>
        /// Время жизни пули в секундах.
        /// </summary>
        public float Lifetime { get; }

        /// <summary>
        /// Тип урона пули.
        /// </summary>
        public DamageType DamageType { get; }

        /// <summary>
        /// Дальность полёта; пройдя её, пуля исчезает.
        /// </summary>
        public float Range { get; }

        /// <summary>
        /// Тег стороны стрелявшего: коллайдеры с этим тегом пуля пролетает насквозь.
        /// </summary>
        public string TargetTag { get; }

        /// <summary>
        /// Статусный эффект, который получает цель при попадании.
        /// </summary>
        public StatusEffectData EffectData { get; }

        /// <summary>
        /// Создает данные для запуска пули.
        /// </summary>
        public ProjectileLaunchData(
            Vector2 origin,
            Vector2 direction,
            float speed,
            int damage,
            float lifetime,
            DamageType damageType,
            float range,
            string targetTag,
            StatusEffectData effectData)
        {
            Origin = origin;
            Direction = direction;
            Speed = speed;
            Damage = damage;
            Lifetime = lifetime;
            DamageType = damageType;
            Range = range;
            TargetTag = targetTag;
            EffectData = effectData;
        }
    }
}
