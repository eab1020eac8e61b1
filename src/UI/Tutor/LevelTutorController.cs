/*
 * Shows tutorial panels in response to LevelManager events, subscribed in Awake and released in
 * OnDestroy; Start replays the current room in case it began earlier. Starting level 1 room 1
 * shows the first panel and resets both flags, and the first kill there switches to the second
 * panel. Room 2, other levels and game end hide the panels, while room 3 or later also marks the
 * tutorial finished.
 */
using Game;
using UnityEngine;
using Zenject;

namespace UI.Tutor
{
    /// <summary>
    /// Контроллер обучающих панелей "Игрок 1" и "Игрок 2".
    /// 
    /// Показывает панель только в рамках первой комнаты первого уровня:
    /// - room 1 стартует     -> Player 1
    /// - первый kill player 1 в room 1 -> Player 2
    /// - start room 2        -> обе панели скрываются навсегда
    /// - перезапуск level 1 room 1 -> поведение сбрасывается и начинается заново
    /// </summary>
    public sealed class LevelTutorController : MonoBehaviour
    {
        [SerializeField]
        private TutorPanel _tutorPanel;

        [Inject]
        private LevelManager _levelManager;
        
        /// <summary>
        /// Keeps later kills in room 1 from showing the second panel again; cleared whenever room 1
        /// starts.
        /// </summary>
        private bool _firstRoomFirstKillHandled;
        /// <summary>
        /// Set when level 1 reaches room 3 or later and cleared on room 1; while it is set, kills
        /// are ignored.
        /// </summary>
        private bool _tutorialFinished;

        private void Awake()
        {
            // The panel is hidden before anything else, so it stays hidden even when LevelManager
            // is missing.
            if (_tutorPanel != null)
            {
                _tutorPanel.Hide();
            }

            if (_levelManager == null)
            {
                Debug.LogError("LevelTutorController: LevelManager is null");
                return;
            }

            _levelManager.OnEnemyKilled += OnEnemyKilled;
            _levelManager.OnRoomStarted += OnRoomStarted;
            _levelManager.OnEndGame += OnEndGame;
        }

        private void Start()
        {
            SyncWithCurrentState();
        }

        private void OnDestroy()
        {
            if (_levelManager == null)
                return;

            _levelManager.OnEnemyKilled -= OnEnemyKilled;
            _levelManager.OnRoomStarted -= OnRoomStarted;
            _levelManager.OnEndGame -= OnEndGame;
        }
        
        private void SyncWithCurrentState()
        {
            // Only an already started level is replayed, with its current level and room, through
            // the same handler the event uses.
            if (_levelManager == null || !_levelManager.IsStarted)
                return;

            OnRoomStarted(_levelManager.CurrentLevel, _levelManager.CurrentRoomNumber);
        }

        private void OnEnemyKilled(int levelNumber, int roomNumber)
        {
            Debug.Log($"Tutor: OnEnemyKilled level={levelNumber}, room={roomNumber}");
            if (_tutorialFinished)
            {
                return;
            }

            // A kill in level 1 room 2 stops here, while the first kill in level 1 room 1 passes
            // every guard and shows the second panel.
            if (levelNumber != 1 || roomNumber != 1)
            {
                return;
            }

            if (_firstRoomFirstKillHandled)
            {
                return;
            }

            _firstRoomFirstKillHandled = true;

            if (_tutorPanel != null)
            {
                _tutorPanel.ShowSecondPanel();
            }
        }

        private void OnRoomStarted(int levelNumber, int roomNumber)
        {
            Debug.Log($"Tutor: OnRoomStarted level={levelNumber}, room={roomNumber}");
            if (_tutorPanel == null)
            {
                return;
            }

            if (levelNumber != 1)
            {
                _tutorPanel.Hide();
                return;
            }

            if (roomNumber >= 3)
            {
                _tutorialFinished = true;
                _tutorPanel.Hide();
                return;
            }

            // Room 1 resets both flags, so restarting level 1 replays the tutorial from the first
            // panel.
            if (roomNumber == 1)
            {
                _tutorialFinished = false;
                _firstRoomFirstKillHandled = false;
                _tutorPanel.ShowFirstPanel();
                return;
            }

            // Room 2 only hides the panels; the flags keep their values.
            if (roomNumber == 2)
            {
                _tutorPanel.Hide();
            }
        }
        
        private void OnEndGame(bool win)
        {
            if (_tutorPanel != null)
            {
                _tutorPanel.Hide();
            }
        }
    }
}
