// The start: a console host that loads the menu and reads one command a line (see README).
using System;
using System.Globalization;
using System.Linq;
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Main treats the first argument as the save folder and uses "save" when none is given.
        /// All the work happens in the loop condition, so the body is empty. Reading stops when a
        /// quit is requested, when standard input ends and ReadLine returns null, or when Execute
        /// returns false for "quit".
        /// </summary>
        public static void Main(string[] args)
        {
            Scenes.Start(args.Length > 0 ? args[0] : "save");
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null && Commands.Execute(line))
            {
            }
        }
    }

    /// <summary>
    /// Drives the loaded scene from text commands. Each command simulates UI or input on objects
    /// found by name, and most are followed by one engine frame so the game reacts before the next
    /// line is read.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Length of one simulated frame in seconds, so 60 steps make one second of game time.
        /// </summary>
        private const float Frame = 1f / 60f;
        /// <summary>
        /// The object last passed to Hover. It is kept between commands so the next hover can send
        /// it a pointer exit first.
        /// </summary>
        private static GameObject _hovered;

        /// <summary>
        /// Runs one command and then one frame; returns false on quit.
        /// </summary>
        public static bool Execute(string line)
        {
            // Splits into at most three words: the command, a target name, and the rest. The rest
            // keeps its spaces, so "type NameInput Tom Cat" sets "Tom Cat". A blank line gives an
            // empty array, which makes FirstOrDefault null.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                // A blank line acts like "show". Both return without stepping a frame, so looking
                // at the scene never advances the game.
                case null:
                case "show":
                    Show();
                    return true;
                case "quit":
                    return false;
                case "wait":
                    // The frame count is seconds times 60, rounded. For example, "wait 0.5" gives
                    // 30 steps and "wait 0" gives none. The loop also stops early once a quit is
                    // requested.
                    for (int i = (int)Math.Round(Number(words[1]) * 60f); i > 0 && !Application.QuitRequested; i--)
                    {
                        Engine.Step(Frame);
                    }

                    return true;
                case "press":
                    // Find prints a message and returns null on a miss, so ?. skips the click. The
                    // frame after the switch is still stepped.
                    Find<Button>(words[1])?.onClick.Invoke();
                    break;
                case "hover":
                    // An unknown name passes null to Hover, which then only sends an exit to the
                    // previous target.
                    Hover(Find<Transform>(words[1])?.gameObject);
                    break;
                case "type":
                    TMP_InputField input = Find<TMP_InputField>(words[1]);
                    if (input != null)
                    {
                        // Without a third word the field is cleared.
                        input.text = words.Length > 2 ? words[2] : "";
                    }

                    break;
                case "toggle":
                    Toggle toggle = Find<Toggle>(words[1]);
                    if (toggle != null)
                    {
                        // Only switches a toggle on. No command here sets one off.
                        toggle.isOn = true;
                    }

                    break;
                case "slider":
                    Slider slider = Find<Slider>(words[1]);
                    if (slider != null)
                    {
                        slider.value = Number(words[2]);
                    }

                    break;
                case "move":
                    // The x and y words become the horizontal and vertical axis values, in that
                    // order.
                    Input.SetAxis("Horizontal", Number(words[1]));
                    Input.SetAxis("Vertical", Number(words[2]));
                    break;
                case "click":
                    // The point is given in world units at z 0 and converted to screen pixels
                    // through the main camera before button 0 is pressed.
                    Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2]), 0f)));
                    Input.PressMouseButton(0);
                    break;
                case "key":
                    // The key name is matched without regard to case, so "key escape" and "key
                    // Escape" both give KeyCode.Escape.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    break;
                default:
                    // Prints the unknown word and skips the frame step, like "show".
                    Console.WriteLine($"unknown command: {words[0]}");
                    return true;
            }

            // Every input command gets exactly one frame, so the engine can handle the click, key
            // or value change before the next command.
            Engine.Step(Frame);
            return true;
        }

        /// <summary>
        /// The component T on an active GameObject of that name.
        /// </summary>
        public static T Find<T>(string name) where T : Component
        {
            // The false argument excludes inactive objects, so hidden panels cannot be pressed. If
            // several active objects share the name, the first one the engine returns is used.
            T found = Object.FindObjectsOfType<T>(false).FirstOrDefault(x => x.name == name);
            if (found == null)
            {
                Console.WriteLine($"no active {typeof(T).Name} named {name}");
            }

            return found;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same way on any locale. float.Parse throws on
        /// text that is not a number.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static void Hover(GameObject target)
        {
            // One event object with no event system is shared by both the exit and the enter
            // calls.
            var eventData = new PointerEventData(null);
            // The exit goes first. Hovering the same object twice therefore sends an exit and then
            // an enter to it.
            if (_hovered != null)
            {
                foreach (IPointerExitHandler handler in _hovered.GetComponents<IPointerExitHandler>())
                {
                    handler.OnPointerExit(eventData);
                }
            }

            _hovered = target;
            // A null target gives an empty handler list, so only the previous hover is cleared.
            foreach (IPointerEnterHandler handler in target?.GetComponents<IPointerEnterHandler>() ?? new IPointerEnterHandler[0])
            {
                handler.OnPointerEnter(eventData);
            }
        }

        private static void Show()
        {
            // Prints the active scene's build index, then every active non-empty text, button,
            // toggle, input field, slider and 2D collider, one per line.
            Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}");
            foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>(false).Where(x => x.text != ""))
            {
                // Newlines are replaced by spaces so each text stays on one output line.
                Console.WriteLine($"text {text.name}: {text.text.Replace('\n', ' ')}");
            }

            foreach (Button button in Object.FindObjectsOfType<Button>(false))
            {
                Console.WriteLine($"button {button.name}");
            }

            foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>(false))
            {
                Console.WriteLine($"toggle {toggle.name} {(toggle.isOn ? "on" : "off")}");
            }

            foreach (TMP_InputField input in Object.FindObjectsOfType<TMP_InputField>(false))
            {
                Console.WriteLine($"input {input.name}: {input.text}");
            }

            foreach (Slider slider in Object.FindObjectsOfType<Slider>(false))
            {
                // "0.##" drops trailing zeros: 0.5 prints "0.5", 1 prints "1", and 0.333 prints
                // "0.33".
                Console.WriteLine($"slider {slider.name}: {slider.value.ToString("0.##", CultureInfo.InvariantCulture)}");
            }

            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>(false))
            {
                Vector3 position = collider.transform.position;
                // Only objects carrying an EnemyFacade with an Enemy get an hp part, printed as
                // current/max.
                Enemy enemy = collider.GetComponent<EnemyFacade>()?.Enemy;
                string health = enemy != null ? $" hp {enemy.CurrentHealth}/{enemy.MaxHealth}" : "";
                Transform parent = collider.transform;
                // Names the direct children that are switched on, such as effect children made by
                // Scenes.Child. Inactive children are left out.
                string shown = string.Join(" ", Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(x => x.gameObject.activeSelf).Select(x => x.name));
                // Invariant formatting keeps decimal points, for example "Enemy FrogTankAttack at
                // (6, 3) hp 6/6". TrimEnd removes the trailing space left when no child is shown.
                Console.WriteLine(FormattableString.Invariant($"{collider.tag} {collider.name} at ({position.x:0.##}, {position.y:0.##}){health} {shown}").TrimEnd());
            }
        }
    }
}
