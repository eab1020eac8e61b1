/*
 * Contract for an enemy model with health, movement and attack stats, an ability type and a damage
 * value. Events report health changes, death and attacks, and OnDied passes the concrete Enemy
 * type. RaiseAttack lets outside code fire OnAttack with launch data.
 */
using System;
using Game.Core;
using UnityEngine;

namespace Game
{
    public interface IEnemy
    {
        event Action<int, int> OnHealthChanged;

        event Action<Enemy> OnDied;

        event Action<ProjectileLaunchData> OnAttack;

        int CurrentHealth { get; }

        int MaxHealth { get; }

        float MoveSpeed { get; }

        float AttackRate { get; }

        float AttackRange { get; }

        bool IsAlive { get; }

        EnemyAbilityType Ability { get; }

        int Damage { get; }

        void RaiseAttack(ProjectileLaunchData data);

        void PerformMeleeAttack();
    }
}
