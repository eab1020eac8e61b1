/*
 * Creates a projectile from launch data without returning it.
 */
namespace Game
{
    public interface IProjectileSpawner
    {
        void CreateProjectile(ProjectileLaunchData data);
    }
}
