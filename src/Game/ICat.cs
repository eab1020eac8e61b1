/*
 * Contract for the player cat's model. It exposes current and maximum health, movement and attack
 * stats, alive state, heritage and a one-time shield flag. Events report health changes, damage,
 * saved hearts, death and ability pickups. It declares the same TakeDamage and ApplyEffect
 * signatures as the core damage and status interfaces without inheriting them. It adds healing,
 * picking up an ability and attacking from a position in a direction.
 */
using System;
using Game.Core;
using UnityEngine;

namespace Game
{
    public interface ICat
    {
        event Action<int, int> OnHealthChanged;

        event Action<int> OnDamaged;

        event Action<bool> OnSavedHeart;

        event Action OnDied;

        event Action<AbilityType> OnPickUp;

        int CurrentHealth { get; }

        int MaxHealth { get; }

        float MoveSpeed { get; }

        float AttackRate { get; }

        float AttackRange { get; }

        bool IsAlive { get; }

        Heritage CurrentHeritage { get; }

        bool HasOneTimeShieldAvailable { get; }

        void TakeDamage(int value);

        void ApplyEffect(StatusEffectData effectData);

        void Heal(int value);

        void PickUp(AbilityType newAbility);

        void Attack(Vector2 position, Vector2 direction);
    }
}
