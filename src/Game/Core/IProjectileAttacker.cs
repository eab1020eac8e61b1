/*
 * Declares an event that passes projectile launch data whenever the implementer attacks.
 */
using System;
using Game;

namespace Game.Core
{
    public interface IProjectileAttacker
    {
        public event Action<ProjectileLaunchData> OnAttack;
    }
}
