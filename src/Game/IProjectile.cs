/*
 * A projectile that launches from launch data and takes a callback used to release it.
 */
using System;
using Game;

namespace Game
{
    public interface IProjectile
    {
        void Launch(ProjectileLaunchData data, Action<Projectile> releaseAction);

        void Despawn();
    }
}
