using Game;

namespace Game
{
    public interface IProjectilePool
    {
        IProjectile Spawn(ProjectileLaunchData data);

        /// <summary>
        /// Parameter name aside, this takes a projectile back into the pool.
        /// </summary>
        void Despawn(IProjectile coin);
    }
}
