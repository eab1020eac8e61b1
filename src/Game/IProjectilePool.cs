/*
 * Spawns projectiles from launch data and takes them back on despawn.
 */
using Game;

namespace Game
{
    public interface IProjectilePool
    {
        IProjectile Spawn(ProjectileLaunchData data);

        void Despawn(IProjectile projectile);
    }
}
