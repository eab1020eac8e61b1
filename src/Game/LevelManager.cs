using System;
using System.Collections;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Game
{
    /// <summary>
    /// Runs a level as a row of rooms: each room spawns its enemies, a cleared room shows the
    /// teleport to the next one, and clearing the last room wins the level.
    /// </summary>
    public sealed class LevelManager : MonoBehaviour, IInitializable
    {
        [Serializable]
        public sealed class Room
        {
            public EnemyAbilityType[] Enemies;
        }

        [SerializeField] private Room[] _rooms;
        [SerializeField] private GameObject _teleport;
        [SerializeField] private BlackScreenFader _fader;

        private EnemySpawner _enemySpawner;
        private ICatView _catView;
        private LevelView _levelView;
        private ISoundService _soundService;

        private readonly LevelProgressService _levelProgressService = new LevelProgressService();
        private Coroutine _teleportCoroutine;
        private bool _isGameEnded;

        /// <summary>
        /// Level and room numbers.
        /// </summary>
        public event Action<int, int> OnEnemyKilled;
        public event Action<int, int> OnRoomStarted;
        /// <summary>
        /// True for a win.
        /// </summary>
        public event Action<bool> OnEndGame;

        /// <summary>
        /// The build index of the level scene; the main menu is 0.
        /// </summary>
        public int CurrentLevel => SceneManager.GetActiveScene().buildIndex;

        public int CurrentRoomNumber { get; private set; }

        public bool IsStarted { get; private set; }

        [Inject]
        public void Construct(EnemySpawner enemySpawner, ICatView catView, LevelView levelView, ISoundService soundService)
        {
            _enemySpawner = enemySpawner;
            _catView = catView;
            _levelView = levelView;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _soundService.PlaySound(GetLevelMusic());
            _catView.OnTeleport += OnTeleport;
            StartRoom(1);
        }

        private void OnDestroy()
        {
            if (_catView != null)
            {
                _catView.OnTeleport -= OnTeleport;
            }
        }

        public void EndGame(bool win)
        {
            if (_isGameEnded)
            {
                return;
            }

            _isGameEnded = true;
            OnEndGame?.Invoke(win);

            if (win)
            {
                _levelView.ShowLevelFinishWinPanel();
                return;
            }

            _levelView.ShowLevelFinishLossPanel();
        }

        public void SetLevelComplete()
        {
            _levelProgressService.UnlockNextLevel(CurrentLevel);
        }

        /// <summary>
        /// Returns false when the build has no level after this one.
        /// </summary>
        public bool TryLoadNewLevel()
        {
            int nextLevel = CurrentLevel + 1;

            if (nextLevel >= SceneManager.sceneCountInBuildSettings)
            {
                return false;
            }

            SceneManager.LoadScene(nextLevel);
            return true;
        }

        public void ReloadCurrentLevel()
        {
            SceneManager.LoadScene(CurrentLevel);
        }

        private void StartRoom(int roomNumber)
        {
            CurrentRoomNumber = roomNumber;
            IsStarted = true;
            _teleport.SetActive(false);

            foreach (EnemyAbilityType enemyType in _rooms[roomNumber - 1].Enemies)
            {
                Enemy enemy = _enemySpawner.SpawnByType(enemyType);

                if (enemy != null)
                {
                    enemy.OnDied += OnEnemyDied;
                }
            }

            OnRoomStarted?.Invoke(CurrentLevel, CurrentRoomNumber);
        }

        private void OnEnemyDied(Enemy enemy)
        {
            enemy.OnDied -= OnEnemyDied;
            OnEnemyKilled?.Invoke(CurrentLevel, CurrentRoomNumber);

            // A dying enemy's facade is destroyed only at the end of the frame, so it is still
            // listed here, but no longer alive.
            if (!_enemySpawner.GetEnemies().TrueForAll(x => !x.IsAlive))
            {
                return;
            }

            if (CurrentRoomNumber >= _rooms.Length)
            {
                EndGame(true);
                return;
            }

            _teleport.SetActive(true);
        }

        private void OnTeleport()
        {
            // Entering again during the fade must not skip a room.
            if (_teleportCoroutine != null || !_teleport.activeSelf)
            {
                return;
            }

            _teleportCoroutine = StartCoroutine(TeleportCoroutine());
        }

        private IEnumerator TeleportCoroutine()
        {
            yield return _fader.FadeToBlack();

            _teleport.SetActive(false);
            _catView.ResetStartPosition();
            StartRoom(CurrentRoomNumber + 1);

            yield return _fader.FadeToTransparent();
            _teleportCoroutine = null;
        }

        private SoundType GetLevelMusic()
        {
            switch (CurrentLevel)
            {
                case 1: return SoundType.LevelOneBackgroundMusic;
                case 2: return SoundType.LevelTwoBackgroundMusic;
                default: return SoundType.LevelThreeBackgroundMusic;
            }
        }
    }
}
