namespace Game
{
    public interface IProjectileSpawner
    {
        /// <summary>
        /// Despite the name, the argument is full launch data, not just a position.
        /// </summary>
        void CreateProjectile(ProjectileLaunchData position);
    }
}
