/*
 * Ends the game as a loss when the cat dies: Initialize subscribes to the cat's OnDied event and
 * Dispose removes the same handler, so Zenject's lifecycle keeps the subscription balanced.
 */
using System;
using Zenject;

namespace Game.GameContext
{
    public sealed class GameOverController : IInitializable, IDisposable
    {
        private ICat _cat;
        private LevelManager _levelManager;

        public GameOverController(ICat cat, LevelManager levelManager)
        {
            _cat = cat;
            _levelManager = levelManager;
        }

        public void Initialize() => _cat.OnDied += OnEndGame;

        public void Dispose() => _cat.OnDied -= OnEndGame;

        private void OnEndGame() => _levelManager.EndGame(false);
    }
}
