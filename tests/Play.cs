/*
 * Sets up each test: the constructor sends console output into a buffer, seeds Unity's random
 * generator and starts the scenes in a fresh temporary folder, and Dispose resets the engine,
 * restores the console and deletes that folder. The helpers drive the game through
 * Commands.Execute and fixed 1/60 s engine steps, and read live objects through Unity lookups or
 * the Zenject containers. The level helpers stack: ClearLevel alternates ClearRoom and Teleport,
 * and each of those waits afterwards so the game can react.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the program the way Example.Program does, in a fresh save folder, and plays it through
    /// the example's commands; the engine stand-in is reset after each test.
    /// </summary>
    public abstract class Play : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the saves of one test out of the next.
        /// </summary>
        protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter _log = new StringWriter();
        /// <summary>
        /// Taken before the constructor redirects output, so Dispose can put it back.
        /// </summary>
        private readonly TextWriter _console = Console.Out;

        protected Play()
        {
            Console.SetOut(_log);
            // A fixed seed makes Unity's random draws repeat from run to run.
            UnityEngine.Random.InitState(7);
            Scenes.Start(SaveFolder);
        }

        public void Dispose()
        {
            Engine.Reset();
            Console.SetOut(_console);
            Directory.Delete(SaveFolder, true);
        }

        protected string Log => _log.ToString();

        protected static int SceneIndex => SceneManager.GetActiveScene().buildIndex;

        protected static CatView CatView => Object.FindObjectOfType<CatView>();

        protected static EnemyFacade[] Enemies => Object.FindObjectsOfType<EnemyFacade>();

        protected static AudioSource Music => ProjectContext.Instance.GetComponents<AudioSource>()[0];

        protected static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Commands.Execute(command);
            }
        }

        /// <summary>
        /// Checks the condition before each 1/60 s step and stops early once it holds; at most
        /// seconds times 60 steps run, so 1 second allows 60, and the final assert fails the test
        /// if the condition still does not hold.
        /// </summary>
        protected static void WaitUntil(Func<bool> condition, float seconds)
        {
            for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
            {
                Engine.Step(1f / 60f);
            }

            Assert.True(condition());
        }

        /// <summary>
        /// Without includeInactive, FindObjectsOfType skips inactive objects, so a hidden panel
        /// counts as absent.
        /// </summary>
        protected static bool Active(string name) => Object.FindObjectsOfType<Transform>().Any(x => x.name == name);

        protected static string Text(string name) => Commands.Find<TMP_Text>(name).text;

        protected static T Scene<T>() => Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();

        protected static T Project<T>() => ProjectContext.Instance.Container.Resolve<T>();

        protected static void StartLevel() => Run("press StartPanelButton", "press StartButton", "wait 0.1");

        /// <summary>
        /// Every enemy of the room takes a lethal hit, as a shot would deal it.
        /// </summary>
        protected static void ClearRoom()
        {
            foreach (EnemyFacade enemy in Enemies)
            {
                enemy.TakeDamage(100);
            }

            Run("wait 0.1");
        }

        protected static void Teleport()
        {
            CatView.transform.position = Commands.Find<Transform>("Teleport").position;
            Run("wait 1");
        }

        protected static void ClearLevel()
        {
            ClearRoom();
            Teleport();
            ClearRoom();
            Teleport();
            ClearRoom();
        }
    }
}
