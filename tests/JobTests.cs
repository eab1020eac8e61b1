/*
 * Plays the game from its first menu, one xUnit fact per feature. Each test drives the game
 * through Run's text commands (press, hover, key, move, click, slider, toggle, type, wait) and
 * through direct calls on services fetched with Project<T> and Scene<T>. It then checks what the
 * player would see: objects found by name, their texts and active state, the scene index, the
 * music source and the log. StartLevel, ClearRoom, Teleport, ClearLevel and WaitUntil come from
 * the Play base class and shorten the common routes into and through a level. Expected strings are
 * the game's own UI texts and must match exactly.
 */
using System.IO;
using System.Linq;
using Example;
using Game;
using Game.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// One test per job of the game, played from the start as a player would.
    /// </summary>
    public sealed class JobTests : Play
    {
        /// <summary>
        /// Text length taken after 0.1 s must grow by 0.6 s, so the intro is still being typed
        /// letter by letter then. The second half returns from a level to scene 0 through the pause
        /// menu, and StartPanel must stay hidden there.
        /// </summary>
        [Fact]
        public void MenuPlaysMusicAndTypesTheIntroOnlyOnTheRunsFirstMenu()
        {
            Run("wait 0.1");
            Assert.Equal("BackgroundMusic", Music.clip.name);
            Assert.True(Music.isPlaying);
            int typed = Text("StartText").Length;
            Run("wait 0.5");
            Assert.True(Text("StartText").Length > typed);
            Assert.Contains("[audio] CatTolk", Log);

            // Pressing StartPanelButton dismisses the intro panel; the later return to the menu
            // must not show it again.
            Run("press StartPanelButton");
            Assert.False(Active("StartPanel"));
            Run("press StartButton", "wait 0.1", "key Escape", "press ExitButton", "wait 0.1");
            Assert.Equal(0, SceneIndex);
            Assert.False(Active("StartPanel"));
        }

        [Fact]
        public void HoveringAMenuButtonRaisesItShowsItsPromptAndScalesIt()
        {
            // After 0.3 s the hovered button must sit at Dim's sibling index plus one, so it is
            // drawn just above the dim layer. Exactly one Prompt text may exist, and it must carry
            // the tree button's label. Its scale must be 1.1 to three decimals.
            Run("press StartPanelButton", "hover TreeButton", "wait 0.3");
            Transform tree = Commands.Find<Transform>("TreeButton");
            Assert.Equal(Commands.Find<Transform>("Dim").GetSiblingIndex() + 1, tree.GetSiblingIndex());
            Assert.Equal(new[] { "Семейное древо" }, Object.FindObjectsOfType<TMP_Text>().Where(x => x.name == "Prompt").Select(x => x.text));
            Assert.Equal(1.1f, tree.localScale.x, 3);

            // Moving the hover elsewhere has to bring the tree back to scale 1, and the Background
            // is expected to be enlarged.
            Run("hover StartButton", "wait 0.3");
            Assert.Equal(1f, tree.localScale.x, 3);
            Assert.True(Commands.Find<Transform>("Background").localScale.x > 1f);
        }

        [Fact]
        public void SettingsSlidersStartAtTheServiceVolumesAndChangeThem()
        {
            // The effect volume is changed on the service before the panel opens, so the
            // EffectSlider reading 0.3 shows the sliders are filled from the service. The music
            // slider reads 1 because its volume was left untouched.
            ISoundService sound = Project<ISoundService>();
            sound.ChangeEffectVolume(0.3f);
            Run("press StartPanelButton", "press SettingsButton");
            Assert.Equal(1f, Commands.Find<Slider>("MusicSlider").value);
            Assert.Equal(0.3f, Commands.Find<Slider>("EffectSlider").value, 3);

            // One slider move has to reach both the service's MusicVolume and the playing Music
            // source.
            Run("slider MusicSlider 0.4");
            Assert.Equal(0.4f, sound.MusicVolume, 3);
            Assert.Equal(0.4f, Music.volume, 3);

            Run("press SettingsBackButton");
            Assert.False(Active("SettingsPanel"));
            Assert.True(Active("StartButton"));
        }

        [Fact]
        public void FamilyTreeListsTheDynastyByGeneration()
        {
            // The founder has blood type A and the added partner has B, so the child is expected
            // as AB in generation 2. TreeText holds one line per generation, split on newlines.
            BreedingManager breeding = Project<BreedingManager>();
            string founder = breeding.CurrentCatNode.Name;
            breeding.PreviewNewCatConfig(null, BloodType.B, GenderType.Male, "Барсик");
            breeding.CreateNewCat("Кроха");

            Run("press StartPanelButton", "press TreeButton");
            string[] generations = Text("TreeText").Split('\n');
            Assert.Equal($"Поколение 1: {founder} (A), Барсик (B)", generations[0]);
            Assert.Equal("Поколение 2: Кроха (AB)", generations[1]);

            Run("press TreeBackButton");
            Assert.False(Active("TreePanel"));
            Assert.True(Active("TreeButton"));
        }

        [Fact]
        public void StartGameLoadsTheUnlockedLevel()
        {
            // StartLevel lands on build index 1. After SetLevelComplete, leaving through the pause
            // menu and starting again must open index 2, the next unlocked level.
            StartLevel();
            Assert.Equal(1, SceneIndex);

            Scene<LevelManager>().SetLevelComplete();
            Run("key Escape", "press ExitButton", "press StartButton", "wait 0.1");
            Assert.Equal(2, SceneIndex);
        }

        [Fact]
        public void ExitQuitsTheProgram()
        {
            // The quit is observed through Application.QuitRequested.
            Run("press StartPanelButton", "press ExitButton");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void LevelStartsWithTheTreesCurrentCat()
        {
            // The level must run on the very config object the tree holds as current; Assert.Same
            // checks identity, not equal values. The first room is expected to hold two enemies
            // and to show the first tutorial hint.
            BreedingManager breeding = Project<BreedingManager>();
            breeding.PreviewNewCatConfig(AbilityType.OneTimeShield, BloodType.B, GenderType.Male, "Барсик");
            breeding.CreateNewCat("Кроха");
            StartLevel();

            Assert.Same(breeding.CurrentCatConfig, Scene<Cat>().CurrentConfig);
            Assert.Equal("x5", Text("HeartValue"));
            Assert.True(Active("Icon_OneTimeShield"));
            Assert.True(Active("ShieldHeart"));
            Assert.Equal("LevelOneBackgroundMusic", Music.clip.name);
            Assert.Equal(2, Enemies.Length);
            Assert.True(Active("TutorHint1"));
        }

        [Fact]
        public void AxesMoveTheCatInsideTheBoundsAndFlipIt()
        {
            // Half a second of input to the right must put the cat between x 1.4 and 1.7. Four
            // seconds to the left must stop it exactly at the bound x = -8, with the sprite
            // flipped to face left.
            StartLevel();
            SpriteRenderer body = CatView.GetComponent<SpriteRenderer>();
            Run("move 1 0", "wait 0.5");
            Assert.InRange(CatView.Position.x, 1.4f, 1.7f);
            Assert.False(body.flipX);

            Run("move -1 0", "wait 4");
            Assert.Equal(-8f, CatView.Position.x, 3);
            Assert.True(body.flipX);
        }

        [Fact]
        public void AClickFiresAFurBallThatHurtsAndBurnsAnEnemy()
        {
            StartLevel();
            // The click goes to the enemy's world position. WaitUntil allows up to 2 s for the fur
            // ball to land, and the hit must leave a fire effect both in the enemy's state and on
            // screen.
            EnemyFacade target = Enemies[0];
            Vector3 at = target.transform.position;
            // The coordinates are formatted with the invariant culture, so the decimal separator
            // in the command is always a dot.
            Run(FormattableString($"click {at.x} {at.y}"));
            Assert.Single(Object.FindObjectsOfType<Projectile>());

            WaitUntil(() => target.Enemy.CurrentHealth < 3, 2);
            Assert.Equal(StatusEffectType.Fire, target.Enemy.ActiveEffectType);
            Assert.True(Active("FireEffect"));
        }

        [Fact]
        public void EnemiesAttackTheCatAndDieWhenKilled()
        {
            // Up to 10 s are allowed for the enemies to lower the cat's health from 5.
            StartLevel();
            WaitUntil(() => Scene<Cat>().CurrentHealth < 5, 10);

            EnemyFacade enemy = Enemies[0];
            enemy.TakeDamage(100);
            Run("wait 0.1");
            // Once destroyed, the enemy compares equal to null through UnityEngine.Object's
            // equality; the 0.1 s wait lets the destroy take effect.
            Assert.True(enemy == null);
        }

        [Fact]
        public void ABiteHurtsTheCatOnce()
        {
            // Each attack type is tested alone: the room is cleared first so Enemies[0] is the new
            // spawn, which is placed 0.5 units to the right of the cat. Over 0.5 s it must take
            // exactly one health point, so a bite does not repeat within that time.
            StartLevel();
            ClearRoom();
            foreach (EnemyAbilityType type in new[] { EnemyAbilityType.FastAttack, EnemyAbilityType.MeleeAttack })
            {
                int health = Scene<Cat>().CurrentHealth;
                Scene<EnemySpawner>().SpawnByType(type);
                Enemies[0].transform.position = CatView.Position + new Vector2(0.5f, 0f);
                Run("wait 0.5");
                Assert.Equal(health - 1, Scene<Cat>().CurrentHealth);
                ClearRoom();
            }
        }

        [Fact]
        public void AHitLowersHealthWithAFlashAndTheShieldTakesOneHit()
        {
            // The shield absorbs the first hit, so health stays x5 while the shield heart and icon
            // disappear. The second hit drops health to x4 and tints the body red (green 0). After
            // 1.1 s the green channel must be back to 1, ending the flash.
            StartLevel();
            Scene<Cat>().PickUp(AbilityType.OneTimeShield);
            IDamageable cat = CatView;
            SpriteRenderer body = CatView.GetComponent<SpriteRenderer>();

            cat.TakeDamage(1);
            Assert.Equal("x5", Text("HeartValue"));
            Assert.False(Active("ShieldHeart"));
            Assert.False(Active("Icon_OneTimeShield"));

            cat.TakeDamage(1);
            Assert.Equal("x4", Text("HeartValue"));
            Assert.Equal(0f, body.color.g);
            Assert.Contains("[audio] TakeDamageKitty", Log);
            Run("wait 1.1");
            Assert.Equal(1f, body.color.g);
        }

        [Fact]
        public void AKilledEnemyMayDropItsBonusWhichGivesTheAbility()
        {
            StartLevel();
            Transform bonus = null;
            // Drops are random, so spawning and killing repeats up to 30 times until a clone named
            // Bonus(Clone) appears, the name Instantiate gives a copy of the Bonus prefab.
            for (int i = 0; i < 30 && bonus == null; i++)
            {
                Scene<EnemySpawner>().SpawnByType(EnemyAbilityType.MeleeAttack);
                ClearRoom();
                bonus = Object.FindObjectsOfType<Transform>().FirstOrDefault(x => x.name == "Bonus(Clone)");
            }

            Assert.True(Active("TutorHint2"));
            // Placing the cat on the bonus and waiting 0.1 s must pick it up: the bonus hides, the
            // ability icon shows and AttackRate becomes 1.5.
            CatView.transform.position = bonus.position;
            Run("wait 0.1");
            Assert.False(bonus.gameObject.activeSelf);
            Assert.True(Active("Icon_DoubleShotSlowReload"));
            Assert.Equal(1.5f, Scene<Cat>().AttackRate, 3);
        }

        [Fact]
        public void ClearedRoomsLeadThroughTheTeleportToTheWin()
        {
            // Rooms 1 and 2 keep the teleport hidden until they are cleared. Using it raises the
            // room number, puts the cat at (0, -3) and fills the new room with enemies. Clearing
            // the third room shows the win panel instead.
            StartLevel();
            for (int room = 1; room < 3; room++)
            {
                Assert.False(Active("Teleport"));
                ClearRoom();
                Assert.True(Active("Teleport"));
                Teleport();
                Assert.Equal(room + 1, Scene<LevelManager>().CurrentRoomNumber);
                Assert.Equal(new Vector2(0f, -3f), CatView.Position);
                Assert.NotEmpty(Enemies);
            }

            ClearRoom();
            Assert.True(Active("WinPanel"));
        }

        [Fact]
        public void AWinBreedsTheChosenChildAndLoadsTheNextLevel()
        {
            StartLevel();
            Scene<Cat>().PickUp(AbilityType.MoveSpeedBoost);
            ClearLevel();

            // The partner toggle is chosen first, then the bonus to pass on; the name field must
            // already be prefilled before the test types its own name.
            Run("toggle CatB", "press PartnersButton", "toggle BonusMoveSpeedBoost", "press BonusesButton");
            Assert.NotEmpty(Commands.Find<TMP_InputField>("NameInput").text);
            Run("type NameInput Пушинка", "press BirthButton", "wait 0.1");

            // The expected child combines the founder's A and the partner's B into AB, is one
            // generation on, and inherits the ability picked up in the level. A fresh
            // LevelProgressService and the family_tree.json file in SaveFolder show both results
            // were written to storage.
            Assert.Equal(2, SceneIndex);
            CatNode child = Project<BreedingManager>().CurrentCatNode;
            Assert.Equal(("Пушинка", BloodType.AB, 2, AbilityType.MoveSpeedBoost), (child.Name, child.BloodType, child.Generation, child.InheritedAbility));
            Assert.Contains("Пушинка", File.ReadAllText(Path.Combine(SaveFolder, "family_tree.json")));
            Assert.Equal(2, new LevelProgressService().GetCurrentUnlockedLevel());
        }

        [Fact]
        public void ADeathOffersANamedRandomCatAndBirthReloadsTheLevel()
        {
            StartLevel();
            string name = Project<BreedingManager>().CurrentCatNode.Name;
            // Five single hits take the cat from x5 to zero, since no shield was picked up.
            for (int i = 0; i < 5; i++)
            {
                ((IDamageable)CatView).TakeDamage(1);
            }

            Assert.Equal($"{name} мертва", Text("Title"));
            Assert.Single(Object.FindObjectsOfType<UI.Level.CatCard>());
            // The first Birth press, before any name is typed, only shows the Notification. After
            // typing, the press must breed a new current cat and reload the same level (index 1)
            // with full health and the loss panel hidden.
            Run("press BirthButton");
            Assert.True(Active("Notification"));

            Run("type NameInput Рыжик", "press BirthButton", "wait 0.1");
            Assert.Equal("Рыжик", Project<BreedingManager>().CurrentCatNode.Name);
            Assert.Equal(1, SceneIndex);
            Assert.Equal("x5", Text("HeartValue"));
            Assert.False(Active("LossPanel"));
        }

        [Fact]
        public void EscapePausesAndEveryWayOutRestoresTimeAndAudio()
        {
            // Pausing must set the time scale to 0 and pause the AudioListener. Each way out,
            // Continue or Exit to the menu, must set both back to (1, false).
            StartLevel();
            Run("key Escape");
            Assert.True(Active("PausePanel"));
            Assert.Equal((0f, true), (Time.timeScale, AudioListener.pause));

            // The settings opened from the pause menu cover it, so ContinueButton is hidden until
            // SettingsBackButton is pressed.
            Run("press SettingButton");
            Assert.True(Active("PauseSettings"));
            Assert.False(Active("ContinueButton"));
            Run("press SettingsBackButton", "press ContinueButton");
            Assert.False(Active("PausePanel"));
            Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));

            Run("key Escape", "press ExitButton", "wait 0.1");
            Assert.Equal(0, SceneIndex);
            Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
        }

        [Fact]
        public void TheTreeAndTheUnlockedLevelSurviveARestart()
        {
            StartLevel();
            BreedingManager breeding = Project<BreedingManager>();
            breeding.PreviewRandomNewCatConfig();
            breeding.CreateRandomNewCat("Рыжик");
            Scene<LevelManager>().SetLevelComplete();

            // Starting again from the same SaveFolder rebuilds the game, so the current cat's name
            // and unlocked level 2 can only come from what was saved.
            Example.Scenes.Start(SaveFolder);
            Assert.Equal("Рыжик", Project<BreedingManager>().CurrentCatNode.Name);
            Run("press StartButton", "wait 0.1");
            Assert.Equal(2, SceneIndex);
        }

        /// <summary>
        /// Gives an interpolated string with invariant formatting, for example 1.5 rather than 1,5
        /// under cultures that use a comma.
        /// </summary>
        private static string FormattableString(System.FormattableString text) => System.FormattableString.Invariant(text);
    }
}
