// The start: does the engine's part for this game. It builds the project context and the scenes in
// code (as the editor's scene files would) and sets serialized fields the way the engine does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game;
using Game.GameContext;
using Game.UI;
using TMPro;
using UI;
using UI.Level;
using UI.Tutor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using CatDynasty.Game;

namespace Example
{
    /// <summary>
    /// Builds the project context and every scene as GameObjects in code. It fills private
    /// serialized fields through Set, and the scene builders are registered to run when
    /// SceneManager loads their index.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Blood types and genders give 3 × 2 = 6 combinations. The cat configs and the birth cards
        /// both walk them in this order: blood first, then gender.
        /// </summary>
        private static readonly BloodType[] Bloods = { BloodType.A, BloodType.B, BloodType.AB };
        private static readonly GenderType[] Genders = { GenderType.Female, GenderType.Male };

        /// <summary>
        /// One inner array per room, listing the enemy types placed there, giving three rooms.
        /// BuildLevel is registered for all three levels, so every level gets these same rooms.
        /// </summary>
        private static readonly EnemyAbilityType[][] Rooms =
        {
            new[] { EnemyAbilityType.MeleeAttack, EnemyAbilityType.MiddleAttack },
            new[] { EnemyAbilityType.FastAttack, EnemyAbilityType.FlyAttack },
            new[] { EnemyAbilityType.TankAttack },
        };

        /// <summary>
        /// Resets the engine, makes the project context, registers the menu and the three levels
        /// and loads the menu.
        /// </summary>
        public static void Start(string saveFolder)
        {
            // The save folder is created and persistentDataPath set before the project context is
            // built, because BreedingManager reads its save path from persistentDataPath.
            // GetFullPath turns a relative folder such as "save" into an absolute path against the
            // current directory.
            Engine.Reset();
            Directory.CreateDirectory(saveFolder);
            Application.persistentDataPath = Path.GetFullPath(saveFolder);
            BuildProjectContext();
            // Index 0 is the menu. Indexes 1 to 3 all use BuildLevel.
            SceneManager.RegisterScene(0, BuildMenu);
            for (int level = 1; level <= 3; level++)
            {
                SceneManager.RegisterScene(level, BuildLevel);
            }

            SceneManager.LoadScene(0);
            // One frame after loading lets the menu start before the first command is read.
            Engine.Step(1f / 60f);
        }

        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField with NonPublic
        /// does not return private fields declared in a base class. Returns the target so calls can
        /// be chained. It works on plain objects such as the installers as well as on components.
        /// Throws MissingFieldException naming the runtime type when no class in the chain declares
        /// the field.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static void BuildProjectContext()
        {
            var context = new GameObject("ProjectContext");
            // The context stays inactive while its components are added and filled, and is
            // switched on only at the end, so nothing on it runs before every field is set.
            context.SetActive(false);
            var configs = new List<CatConfig>();
            foreach (BloodType blood in Bloods)
            {
                foreach (GenderType gender in Genders)
                {
                    // Six configs with ids such as "AB_Male". All share the same stats and differ
                    // only in blood, gender and sprite names, and the first entry is A Female.
                    configs.Add(ScriptableObject.CreateInstance<CatConfig>()
                        .Set("_id", $"{blood}_{gender}").Set("_baseHealth", 5).Set("_moveSpeed", 3f)
                        .Set("_attackRate", 2f).Set("_attackRange", 8f).Set("_damage", 1)
                        .Set("_bloodType", blood).Set("_gender", gender)
                        .Set("_defaultSprite", new Sprite { name = $"cat_{blood}_{gender}" })
                        .Set("_iconSprite", new Sprite { name = $"icon_{blood}_{gender}" }));
                }
            }

            var clips = new List<SoundService.SoundClip>();
            // One clip per SoundType value, named after that value, so every sound type has a
            // clip.
            foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
            {
                clips.Add(new SoundService.SoundClip { Type = type, Clip = new AudioClip { name = type.ToString() } });
            }

            // Music and effects get separate AudioSource components on the same object.
            SoundService sound = context.AddComponent<SoundService>()
                .Set("_musicSource", context.AddComponent<AudioSource>())
                .Set("_effectSource", context.AddComponent<AudioSource>())
                .Set("_clips", clips);
            context.AddComponent<ProjectContext>();
            context.AddComponent<TreeInstaller>().Set("_catConfigs", configs.ToArray());
            context.AddComponent<SoundInstaller>().Set("_soundService", sound);
            // Keeps the project context alive across scene loads. Only scene objects are rebuilt
            // by the registered builders.
            UnityEngine.Object.DontDestroyOnLoad(context);
            context.SetActive(true);
        }

        private static void BuildMenu()
        {
            // The menu scene holds a camera, a scene context, and one canvas with background,
            // button panel, prompts, family tree, settings and start panels.
            AddCamera();
            new GameObject("SceneContext").AddComponent<SceneContext>();
            Transform canvas = Ui("Canvas", null).transform;
            Ui("Background", canvas).AddComponent<BackgroundBreathing>();

            GameObject buttons = Ui("ButtonPanel", canvas);
            Transform prompts = Ui("Prompts", canvas).transform;
            var promptTexts = new List<TMP_Text>();
            // One prompt text per menu button, each hidden at first and collected into the array
            // given to PromptView.
            foreach (string prompt in new[] { "Начать игру", "Семейное древо", "Настройки", "Выход" })
            {
                TMP_Text text = Text("Prompt", prompts, prompt);
                text.gameObject.SetActive(false);
                promptTexts.Add(text);
            }

            PromptView promptView = prompts.gameObject.AddComponent<PromptView>().Set("_prompts", promptTexts.ToArray());
            ButtonPanelView panel = buttons.AddComponent<ButtonPanelView>();
            // Dim is a child of the button panel and is handed to the panel as its _background.
            GameObject dim = Ui("Dim", buttons.transform);
            // Each of the four buttons is made by MenuButton, so each gets hover handling, a
            // prompt and hover scaling tied to its PromptType.
            panel.Set("_startGameButton", MenuButton("StartButton", panel, promptView, PromptType.GameStart))
                .Set("_openTreeButton", MenuButton("TreeButton", panel, promptView, PromptType.OpenTree))
                .Set("_settingsButton", MenuButton("SettingsButton", panel, promptView, PromptType.Settings))
                .Set("_exitButton", MenuButton("ExitButton", panel, promptView, PromptType.Exit))
                .Set("_promptView", promptView).Set("_background", dim.transform);

            GameObject tree = Ui("TreePanel", canvas);
            FamilyTreeView treeView = tree.AddComponent<FamilyTreeView>()
                .Set("_backButton", Button("TreeBackButton", tree.transform))
                .Set("_treeText", Text("TreeText", tree.transform));

            // MainMenuView receives the button panel, a settings panel built here, and the tree
            // view.
            Ui("Menu", canvas).AddComponent<MainMenuView>()
                .Set("_buttonPanelView", panel).Set("_settingPanelView", Settings("SettingsPanel", canvas))
                .Set("_treePanel", treeView);

            GameObject start = Ui("StartPanel", canvas);
            // StartPanel receives its own GameObject as _startPanel, along with its button and
            // text.
            start.AddComponent<StartPanel>().Set("_startPanel", start)
                .Set("_startButton", Button("StartPanelButton", start.transform))
                .Set("_startText", Text("StartText", start.transform));
        }

        /// <summary>
        /// The same PromptType goes to both the hover handler and the prompt view of one button.
        /// </summary>
        private static Button MenuButton(string name, ButtonPanelView panel, PromptView prompts, PromptType type)
        {
            Button button = Button(name, panel.transform);
            button.gameObject.AddComponent<ButtonHoverHandler>().Set("_buttonPanelView", panel).Set("_type", type);
            button.gameObject.AddComponent<ButtonPromptView>().Set("_promptView", prompts).Set("_promptType", type);
            button.gameObject.AddComponent<ButtonHoverScale>();
            return button;
        }

        /// <summary>
        /// Used for both the menu settings and the pause menu settings. Both copies name their back
        /// button "SettingsBackButton", but they live in different scenes.
        /// </summary>
        private static SettingPanelView Settings(string name, Transform parent)
        {
            GameObject settings = Ui(name, parent);
            return settings.AddComponent<SettingPanelView>()
                .Set("_backButton", Button("SettingsBackButton", settings.transform))
                .Set("_volumeMusicSlider", Ui("MusicSlider", settings.transform).AddComponent<Slider>())
                .Set("_volumeEffectSlider", Ui("EffectSlider", settings.transform).AddComponent<Slider>());
        }

        /// <summary>
        /// Builds one level scene. Templates go under the inactive Prefabs object, so the bonus,
        /// frog and projectile templates stay hidden and never show up in Find or Show.
        /// </summary>
        private static void BuildLevel()
        {
            AddCamera();
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            GameObject bounds = new GameObject("MovementBounds");
            // Movement is bounded by corner points at (-8, -4.5) and (8, 4.5).
            MovementBounds movementBounds = bounds.AddComponent<MovementBounds>()
                .Set("_bottomLeft", Point("BottomLeft", -8f, -4.5f))
                .Set("_topRight", Point("TopRight", 8f, 4.5f));

            // The cat is a root object with a 0.5 trigger tagged Player, placed on the start point
            // at (0, -3). The same point goes to CatView and, further down, to CatInstaller.
            GameObject cat = Collider("Cat", null, 0.5f, "Player");
            Transform startPoint = Point("CatStart", 0f, -3f);
            cat.transform.position = startPoint.position;
            CatView catView = cat.AddComponent<CatView>()
                .Set("_bodyRenderer", cat.AddComponent<SpriteRenderer>()).Set("_animator", cat.AddComponent<Animator>())
                .Set("_startPoint", startPoint).Set("_movementBounds", movementBounds)
                .Set("_poisonEffect", Child("PoisonEffect", cat.transform));

            // The bonus template is tagged Bonus and is given to every enemy prefab as its
            // _bonusViewPrefab.
            GameObject bonus = Collider("Bonus", prefabs.transform, 0.4f, "Bonus");
            bonus.AddComponent<BonusView>();
            bonus.AddComponent<BonusFloatEffect>();

            var entries = new List<EnemySpawner.EnemySpawnEntry>();
            // One spawn entry per EnemyAbilityType value, each with its own config from
            // EnemyConfigFor and its own prefab.
            foreach (EnemyAbilityType type in Enum.GetValues(typeof(EnemyAbilityType)))
            {
                entries.Add(new EnemySpawner.EnemySpawnEntry
                {
                    Type = type, Config = EnemyConfigFor(type), Prefab = EnemyPrefab(type, prefabs.transform, bonus, movementBounds),
                });
            }

            // Three spawn points along the top: (-6, 3), (0, 3.5) and (6, 3).
            EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>()
                .Set("_spawnPoints", new[] { Point("Spawn1", -6f, 3f), Point("Spawn2", 0f, 3.5f), Point("Spawn3", 6f, 3f) })
                .Set("_enemies", entries.ToArray());

            // The projectile template is Untagged. Its Projectile component is added further down,
            // where ProjectileInstaller is filled.
            GameObject projectile = Collider("Projectile", prefabs.transform, 0.2f, "Untagged");
            projectile.AddComponent<SpriteRenderer>();

            Transform canvas = Ui("Canvas", null).transform;
            GameObject fader = Ui("BlackScreen", canvas);
            BlackScreenFader blackScreen = fader.AddComponent<BlackScreenFader>()
                .Set("_canvasGroup", fader.AddComponent<CanvasGroup>());

            var rooms = new List<LevelManager.Room>();
            foreach (EnemyAbilityType[] room in Rooms)
            {
                rooms.Add(new LevelManager.Room { Enemies = room });
            }

            // The teleport is an active trigger tagged Teleport at (7, -3). It is handed to
            // LevelManager along with the rooms and the black screen fader.
            GameObject teleport = Collider("Teleport", null, 0.6f, "Teleport");
            teleport.transform.position = new Vector3(7f, -3f, 0f);
            LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>()
                .Set("_rooms", rooms.ToArray()).Set("_teleport", teleport).Set("_fader", blackScreen);

            GameObject health = Ui("Health", canvas);
            HealthView healthView = health.AddComponent<HealthView>()
                .Set("_heartValue", Text("HeartValue", health.transform)).Set("_saveHeart", Ui("ShieldHeart", health.transform));

            GameObject abilities = Ui("Abilities", canvas);
            var abilityViews = new List<AbilityView>();
            // One icon named after each AbilityType value, each AbilityView told its own type.
            foreach (AbilityType type in Enum.GetValues(typeof(AbilityType)))
            {
                abilityViews.Add(Ui($"Icon_{type}", abilities.transform).AddComponent<AbilityView>().Set("_abilityType", type));
            }

            AbilityPanelView abilityPanel = abilities.AddComponent<AbilityPanelView>().Set("_abilityViews", abilityViews.ToArray());
            // WinPanel and LossPanel both start inactive. LevelView receives them.
            LevelView levelView = Ui("LevelView", canvas).AddComponent<LevelView>()
                .Set("_levelFinishWinPanel", WinPanel(canvas)).Set("_levelFinishLossPanel", LossPanel(canvas));

            GameObject pause = Ui("PauseMenu", canvas);
            GameObject pausePanel = Ui("PausePanel", pause.transform);
            // PauseMenu's continue, settings and exit buttons and its own settings panel all sit
            // under PausePanel.
            pause.AddComponent<PauseMenu>().Set("_pausePanel", pausePanel)
                .Set("_continueButton", Button("ContinueButton", pausePanel.transform))
                .Set("_settingButton", Button("SettingButton", pausePanel.transform))
                .Set("_exitButton", Button("ExitButton", pausePanel.transform))
                .Set("_settingPanelView", Settings("PauseSettings", pausePanel.transform));

            GameObject tutor = Ui("Tutor", canvas);
            // The two hint texts are passed as GameObjects, and LevelTutorController reaches them
            // through TutorPanel.
            TutorPanel tutorPanel = tutor.AddComponent<TutorPanel>()
                .Set("_firstPanel", Text("TutorHint1", tutor.transform, "Двигайся стрелками, стреляй левой кнопкой мыши").gameObject)
                .Set("_secondPanel", Text("TutorHint2", tutor.transform, "Подбирай шляпы жаб: они дают усиления").gameObject);
            tutor.AddComponent<LevelTutorController>().Set("_tutorPanel", tutorPanel);

            // The scene context is built last, so every view, spawner and manager it is handed
            // already exists. The nested installers are plain objects filled with Set.
            var context = new GameObject("SceneContext");
            context.AddComponent<SceneContext>();
            context.AddComponent<GameContextInstaller>()
                .Set("_catInstaller", new CatInstaller().Set("_catView", catView).Set("_spawnPoint", startPoint))
                .Set("_projectileInstaller", new ProjectileInstaller().Set("_projectilePrefab", projectile.AddComponent<Projectile>()))
                .Set("_bloodInstaller", new BloodInstaller())
                .Set("_enemyInstaller", new EnemyInstaller().Set("_enemySpawner", spawner))
                .Set("_uiInstaller", new UIInstaller().Set("_healthView", healthView).Set("_abilityPanelView", abilityPanel).Set("_levelView", levelView))
                .Set("_levelInstaller", new LevelInstaller().Set("_levelManager", levelManager));
        }

        /// <summary>
        /// Picks health, speed, attack rate, range and dropped ability per enemy type. Types not
        /// listed use the default row: FastAttack, for example, gets 2 health, speed 3, rate 1,
        /// range 1 and MoveSpeedBoost. FlyAttack has speed 0. Every enemy deals damage 1.
        /// </summary>
        private static EnemyConfig EnemyConfigFor(EnemyAbilityType type)
        {
            (int health, float speed, float rate, float range, AbilityType bonus) = type switch
            {
                EnemyAbilityType.MiddleAttack => (3, 1.5f, 0.5f, 5f, AbilityType.AttackSpeedBoost),
                EnemyAbilityType.MeleeAttack => (3, 2f, 1f, 1f, AbilityType.DoubleShotSlowReload),
                EnemyAbilityType.FlyAttack => (2, 0f, 0.5f, 6f, AbilityType.LargeProjectile),
                EnemyAbilityType.TankAttack => (6, 1f, 0.4f, 5f, AbilityType.OneTimeShield),
                _ => (2, 3f, 1f, 1f, AbilityType.MoveSpeedBoost),
            };
            // The animator controller carries an "Attack" event at 0.2 that names
            // EnemyView.AttackHit.
            return ScriptableObject.CreateInstance<EnemyConfig>()
                .Set("_defaultSprite", new Sprite { name = $"frog_{type}" }).Set("_baseHealth", health)
                .Set("_moveSpeed", speed).Set("_attackRate", rate).Set("_attackRange", range).Set("_damage", 1)
                .Set("_ability", type).Set("_abilityType", bonus)
                .Set("_animatorController", new RuntimeAnimatorController().AddEvent("Attack", 0.2f, nameof(EnemyView.AttackHit)));
        }

        /// <summary>
        /// Builds one frog template under the prefab parent, tagged Enemy with a 0.5 trigger. Each
        /// StatusEffectType gets an inactive child named like "&lt;effect&gt;Effect" for EnemyView
        /// to switch on, which is what Show later lists as active children.
        /// </summary>
        private static EnemyFacade EnemyPrefab(EnemyAbilityType type, Transform prefabs, GameObject bonus, MovementBounds bounds)
        {
            GameObject enemy = Collider($"Frog{type}", prefabs, 0.5f, "Enemy");
            var effects = new List<EnemyView.StatusEffectView>();
            foreach (StatusEffectType effect in Enum.GetValues(typeof(StatusEffectType)))
            {
                effects.Add(new EnemyView.StatusEffectView { Type = effect, Effect = Child($"{effect}Effect", enemy.transform) });
            }

            EnemyView view = enemy.AddComponent<EnemyView>()
                .Set("_spriteRenderer", enemy.AddComponent<SpriteRenderer>()).Set("_animator", enemy.AddComponent<Animator>())
                .Set("_movementBounds", bounds).Set("_effects", effects);
            return enemy.AddComponent<EnemyFacade>().Set("_view", view).Set("_bonusViewPrefab", bonus.GetComponent<BonusView>());
        }

        /// <summary>
        /// The win flow panels are partners, bonuses, birth and finish. In Cats each blood type
        /// appears as a male card and in Kitty as a female card, and each ToggleGroup groups the
        /// toggles of one column.
        /// </summary>
        private static WinPanelView WinPanel(Transform canvas)
        {
            GameObject win = Ui("WinPanel", canvas);
            win.SetActive(false);
            Transform w = win.transform;
            GameObject partners = Ui("PartnersPanel", w);
            ToggleGroup cats = Ui("Cats", partners.transform).AddComponent<ToggleGroup>();
            ToggleGroup kitty = Ui("Kitty", partners.transform).AddComponent<ToggleGroup>();
            foreach (BloodType blood in Bloods)
            {
                Card($"Cat{blood}", cats.transform, blood, GenderType.Male).gameObject.AddComponent<Toggle>().group = cats;
                Card($"Kitty{blood}", kitty.transform, blood, GenderType.Female).gameObject.AddComponent<Toggle>().group = kitty;
            }

            GameObject bonuses = Ui("BonusesPanel", w);
            ToggleGroup bonusCards = Ui("BonusCards", bonuses.transform).AddComponent<ToggleGroup>();
            // One selectable bonus card per AbilityType, set up through BonusView.Setup and
            // grouped so they form one set.
            foreach (AbilityType type in Enum.GetValues(typeof(AbilityType)))
            {
                GameObject card = Ui($"Bonus{type}", bonusCards.transform);
                card.AddComponent<BonusView>().Setup(type);
                card.AddComponent<Toggle>().group = bonusCards;
            }

            GameObject birth = Ui("BirthPanel", w);
            GameObject finish = Ui("FinishGamePanel", w);
            // The finish text is only a child of the finish panel and is not assigned to a field.
            Text("FinishText", finish.transform, "Династия продолжается! Игра пройдена.");
            return win.AddComponent<WinPanelView>()
                .Set("_notification", Text("Notification", w)).Set("_background", Ui("WinBackground", w))
                .Set("_partnersPanel", partners).Set("_cats", cats).Set("_kitty", kitty)
                .Set("_partnersButton", Button("PartnersButton", partners.transform))
                .Set("_noPartnersButton", Button("NoPartnersButton", partners.transform))
                .Set("_bonusesPanel", bonuses).Set("_bonusCards", bonusCards)
                .Set("_bonusesButton", Button("BonusesButton", bonuses.transform))
                .Set("_birthPanel", birth).Set("_nameInput", Ui("NameInput", birth.transform).AddComponent<TMP_InputField>())
                .Set("_description", Text("Description", birth.transform)).Set("_catsAndKitty", BirthCards(birth.transform))
                .Set("_birthButton", Button("BirthButton", birth.transform))
                .Set("_mainMenuButton", Button("MainMenuButton", birth.transform))
                .Set("_finishGamePanel", finish).Set("_finishGameButton", Button("FinishGameButton", finish.transform));
        }

        /// <summary>
        /// Starts inactive. It reuses BirthCards, so the loss screen has the same six cards as the
        /// win screen's birth panel.
        /// </summary>
        private static LossPanelView LossPanel(Transform canvas)
        {
            GameObject loss = Ui("LossPanel", canvas);
            loss.SetActive(false);
            Transform l = loss.transform;
            return loss.AddComponent<LossPanelView>()
                .Set("_notification", Text("Notification", l, "Дай котику имя")).Set("_background", Ui("LossBackground", l))
                .Set("_catsAndKitty", BirthCards(l)).Set("_description", Text("Description", l))
                .Set("_title", Text("Title", l)).Set("_nameInput", Ui("NameInput", l).AddComponent<TMP_InputField>())
                .Set("_birthButton", Button("BirthButton", l)).Set("_mainMenuButton", Button("MainMenuButton", l));
        }

        /// <summary>
        /// Six cards in Bloods-then-Genders order, named like "BirthAFemale".
        /// </summary>
        private static CatCard[] BirthCards(Transform parent)
        {
            var cards = new List<CatCard>();
            foreach (BloodType blood in Bloods)
            {
                foreach (GenderType gender in Genders)
                {
                    cards.Add(Card($"Birth{blood}{gender}", parent, blood, gender));
                }
            }

            return cards.ToArray();
        }

        /// <summary>
        /// The description combines the blood type with a gender word. The name label is a child
        /// named after the card plus "Name".
        /// </summary>
        private static CatCard Card(string name, Transform parent, BloodType blood, GenderType gender)
        {
            GameObject card = Ui(name, parent);
            return card.AddComponent<CatCard>().Set("_bloodType", blood).Set("_genderType", gender)
                .Set("_description", $"Кровь {blood}, {(gender == GenderType.Female ? "кошка" : "кот")}")
                .Set("_nameText", Text($"{name}Name", card.transform));
        }

        private static void AddCamera()
        {
            // The MainCamera tag makes Camera.main find it, which the click command needs. An
            // orthographic size of 5 shows 10 world units vertically, and z -10 puts it in front
            // of the objects at z 0.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
        }

        private static GameObject Ui(string name, Transform parent)
        {
            // Every UI object gets a RectTransform. A null parent leaves it at the scene root.
            var gameObject = new GameObject(name, typeof(RectTransform));
            gameObject.transform.SetParent(parent);
            return gameObject;
        }

        private static TMP_Text Text(string name, Transform parent, string text = "")
        {
            // Adds a TextMeshProUGUI and sets its text, which defaults to empty. Show skips empty
            // texts.
            TMP_Text label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        private static Button Button(string name, Transform parent) => Ui(name, parent).AddComponent<Button>();

        /// <summary>
        /// An empty root object used only as a position at (x, y, 0).
        /// </summary>
        private static Transform Point(string name, float x, float y)
        {
            var point = new GameObject(name);
            point.transform.position = new Vector3(x, y, 0f);
            return point.transform;
        }

        /// <summary>
        /// Children made here start inactive, so effects stay hidden until game code switches them
        /// on.
        /// </summary>
        private static GameObject Child(string name, Transform parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            child.SetActive(false);
            return child;
        }

        /// <summary>
        /// A root or child object with a circle collider of the given radius. It is set as a
        /// trigger, so it reports overlaps without blocking movement.
        /// </summary>
        private static GameObject Collider(string name, Transform parent, float radius, string tag)
        {
            var gameObject = new GameObject(name) { tag = tag };
            gameObject.transform.SetParent(parent);
            CircleCollider2D collider = gameObject.AddComponent<CircleCollider2D>();
            collider.radius = radius;
            collider.isTrigger = true;
            return gameObject;
        }
    }
}
