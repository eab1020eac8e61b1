/*
 * Checks game rules with exact numbers: most tests start a level through Play's helpers and call
 * objects resolved from the Zenject containers, while some build an Enemy, a state machine, a
 * spawner or a BreedingManager directly. Assertions trace health, effect ticks, shots, state
 * changes, spawns and the saved family tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Game;
using Game.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on, checked on the running game's own objects.
    /// </summary>
    public sealed class RuleTests : Play
    {
        /// <summary>
        /// Blood type B's effect does not count as poison on the cat, and it slows an enemy from 2
        /// to 1.3 until a 2 s tick ends it.
        /// </summary>
        private static readonly StatusEffectData Ice = new BloodEffectFactory().CreateStatusEffect(BloodType.B);

        /// <summary>
        /// Set writes private fields: base health 3, speed 2 and an attack range of 4 by default,
        /// which the state test's distances are measured against.
        /// </summary>
        private static EnemyConfig Config(EnemyAbilityType type, float range = 4f) => ScriptableObject.CreateInstance<EnemyConfig>()
            .Set("_ability", type).Set("_defaultSprite", new Sprite()).Set("_baseHealth", 3).Set("_moveSpeed", 2f).Set("_attackRange", range);

        [Fact]
        public void TheShieldAbsorbsOneWholeHitAndHealingIsCapped()
        {
            StartLevel();
            Cat cat = Scene<Cat>();
            cat.PickUp(AbilityType.OneTimeShield);
            // The shield takes the whole 3-point hit, so health stays at its maximum of 5; picking
            // it up again does not renew it.
            cat.TakeDamage(3);
            cat.PickUp(AbilityType.OneTimeShield);
            Assert.Equal(5, cat.CurrentHealth);

            // Unshielded, a hit of 3 takes health from 5 to 2, a hit of 0 changes nothing, and
            // healing 10 stops at 5.
            cat.TakeDamage(3);
            cat.TakeDamage(0);
            Assert.Equal(2, cat.CurrentHealth);
            cat.Heal(10);
            Assert.Equal(5, cat.CurrentHealth);

            // A hit of 9 floors health at 0, and healing after death does not revive the cat.
            cat.TakeDamage(9);
            cat.Heal(1);
            Assert.Equal((0, false), (cat.CurrentHealth, cat.IsAlive));
        }

        [Fact]
        public void PoisonCarriesFractionalDamageOverAndExpires()
        {
            StartLevel();
            Cat cat = Scene<Cat>();
            cat.ApplyEffect(Ice);
            Assert.False(cat.HasPoisonEffect);

            int expired = 0;
            cat.OnPoisonEffectExpired += () => expired++;
            cat.ApplyEffect(new StatusEffectData(StatusEffectType.Poison, 2f, 1f, 1f, 1f, DamageType.Poison));
            var health = new List<int>();
            // Four half-second ticks, 2 s in all, read 5, 4, 4, 3: fractional damage builds up
            // between ticks, and the expiry event fires once.
            for (int i = 0; i < 4; i++)
            {
                cat.Tick(0.5f);
                health.Add(cat.CurrentHealth);
            }

            Assert.Equal(new[] { 5, 4, 4, 3 }, health);
            Assert.Equal((false, 1), (cat.HasPoisonEffect, expired));
        }

        [Fact]
        public void AttackRateLimitsShotsAndDoubleShotFiresTwoSpreadShots()
        {
            StartLevel();
            Cat cat = Scene<Cat>();
            var shots = new List<ProjectileLaunchData>();
            cat.OnAttack += shots.Add;
            cat.PickUp(AbilityType.DoubleShotSlowReload);
            // The first click fires a pair; a click at once and another after 0.55 s are refused,
            // while one 0.1 s later fires the next pair, so the reload ends in between.
            Run("click 0 3", "click 0 3", "wait 0.55", "click 0 3");
            Assert.Equal(2, shots.Count);
            Run("wait 0.1", "click 0 3");
            Assert.Equal(4, shots.Count);
            Vector2 left = shots[0].Direction, right = shots[1].Direction;
            // The acos of the two directions' dot product, in degrees, must round to 16.
            Assert.Equal(16f, System.MathF.Acos(left.x * right.x + left.y * right.y) * 180f / System.MathF.PI, 1);
            Assert.Equal(("Player", DamageType.Fire, StatusEffectType.Fire), (shots[1].TargetTag, shots[1].DamageType, shots[1].EffectData.Type));
        }

        [Fact]
        public void EnemyEffectsSlowAndBurnUntilTheyExpireAndDeathComesOnce()
        {
            // No level is needed here: the enemy is built from a config alone.
            var enemy = new Enemy(Config(EnemyAbilityType.MeleeAttack));
            int expired = 0, died = 0;
            enemy.OnEffectExpired += () => expired++;
            enemy.OnDied += _ => died++;

            // A Physical-type effect is not kept as an active effect.
            enemy.ApplyEffect(new StatusEffectData(StatusEffectType.Physical, 5f, 9f, 0f, 0f, DamageType.Physical));
            Assert.False(enemy.HasActiveEffect);
            enemy.ApplyEffect(Ice);
            Assert.Equal(1.3f, enemy.MoveSpeed, 3);
            enemy.Tick(2f);
            Assert.Equal((2f, 1), (enemy.MoveSpeed, expired));

            enemy.ApplyEffect(new BloodEffectFactory().CreateStatusEffect(BloodType.A));
            enemy.Tick(0.75f);
            Assert.Equal(2, enemy.CurrentHealth);
            // The second hit finds the enemy dead and does not raise the death count, and an
            // effect applied after death does not stay active.
            enemy.TakeDamage(5);
            enemy.TakeDamage(5);
            enemy.ApplyEffect(Ice);
            Assert.Equal((0, 1, false), (enemy.CurrentHealth, died, enemy.HasActiveEffect));
        }

        [Fact]
        public void StatesFollowTheDistanceBandAndTheHurtFreeze()
        {
            StartLevel();
            EnemyView view = Enemies[0].GetComponent<EnemyView>();
            var machine = new EnemyStateMachine();
            var context = new EnemyContext(new Enemy(Config(EnemyAbilityType.MiddleAttack)), view, CatView, new MiddleAttackAbility(), machine);
            context.ChaseState = new EnemyChaseState(context);
            context.AttackState = new EnemyAttackState(context);
            context.RetreatState = new EnemyRetreatState(context);
            context.HurtState = new EnemyHurtState(context);
            CatView.transform.position = Vector3.zero;

            // Sets the start state, puts the enemy view that far along the x axis from the cat at
            // the origin, ticks once and returns the resulting state.
            IEnemyState After(IEnemyState state, float distance)
            {
                machine.SetState(state);
                view.transform.position = new Vector3(distance, 0f, 0f);
                machine.Tick();
                return machine.CurrentState;
            }

            // With range 4, chase turns to attack at 4.2 but to retreat at 3.3, attack turns to
            // chase at 4.3, and retreat turns to attack at 3.4.
            Assert.Same(context.AttackState, After(context.ChaseState, 4.2f));
            Assert.Same(context.RetreatState, After(context.ChaseState, 3.3f));
            Assert.Same(context.ChaseState, After(context.AttackState, 4.3f));
            Assert.Same(context.AttackState, After(context.RetreatState, 3.4f));
            // Hurt holds even at distance 9; after 0.2 s of game time the next tick leaves it for
            // chase.
            Assert.Same(context.HurtState, After(context.HurtState, 9f));
            Run("wait 0.2");
            machine.Tick();
            Assert.Same(context.ChaseState, machine.CurrentState);
        }

        [Fact]
        public void FlyEnemiesFireARingOfSixAfterTheirDelay()
        {
            StartLevel();
            Enemy fly = Scene<EnemySpawner>().SpawnByType(EnemyAbilityType.FlyAttack);
            var shots = new List<ProjectileLaunchData>();
            fly.OnAttack += shots.Add;
            // Nothing fires in the first 0.9 s, and six shots tagged Enemy have fired by 1.1 s.
            Run("wait 0.9");
            Assert.Empty(shots);
            Run("wait 0.2");
            Assert.Equal(6, shots.Count);
            Assert.All(shots, x => Assert.Equal("Enemy", x.TargetTag));
        }

        [Fact]
        public void TheSpawnerTakesTheFirstCompleteEntryOfAType()
        {
            StartLevel();
            // The true argument includes inactive objects, so a disabled prefab is found as well.
            EnemyFacade prefab = Object.FindObjectsOfType<EnemyFacade>(true).First(x => x.name == "FrogTankAttack");
            EnemyConfig first = Config(EnemyAbilityType.TankAttack), second = Config(EnemyAbilityType.TankAttack);
            // The first entry has no Config, so it is not complete and is passed over.
            EnemySpawner spawner = new GameObject("Spawner").AddComponent<EnemySpawner>().Set("_enemies", new[]
            {
                new EnemySpawner.EnemySpawnEntry { Type = EnemyAbilityType.TankAttack, Prefab = prefab },
                new EnemySpawner.EnemySpawnEntry { Type = EnemyAbilityType.TankAttack, Config = first, Prefab = prefab },
                new EnemySpawner.EnemySpawnEntry { Type = EnemyAbilityType.TankAttack, Config = second, Prefab = prefab },
            });
            spawner.Construct(Object.FindObjectOfType<Zenject.SceneContext>().Container);
            Assert.Null(spawner.SpawnByType(EnemyAbilityType.TankAttack));

            spawner.Set("_spawnPoints", new[] { CatView.transform });
            // Without spawn points the call above yields null; with one, the spawn succeeds with
            // MaxHealth equal to the config's base health of 3, a type with no entry yields null,
            // and just one enemy is listed.
            Assert.Equal(first.BaseHealth, spawner.SpawnByType(EnemyAbilityType.TankAttack).MaxHealth);
            Assert.Null(spawner.SpawnByType(EnemyAbilityType.FlyAttack));
            Assert.Single(spawner.GetEnemies());
        }

        [Fact]
        public void TheChildsBloodTypeFollowsItsParents()
        {
            BreedingManager breeding = Project<BreedingManager>();
            BloodType Child(BloodType partner) => breeding.PreviewNewCatConfig(null, partner, GenderType.Male, "Барсик").BloodType;

            Assert.Equal(BloodType.A, Child(BloodType.A));
            Assert.Equal(BloodType.AB, Child(BloodType.B));
            // Partner A gives A and partner B gives AB; with AB, thirty previews must show A and
            // AB and nothing else.
            Assert.Equal(new[] { BloodType.A, BloodType.AB }, Enumerable.Range(0, 30).Select(_ => Child(BloodType.AB)).Distinct().OrderBy(x => x));
        }

        [Fact]
        public void TheTreeRoundTripsThroughItsSaveFile()
        {
            BreedingManager breeding = Project<BreedingManager>();
            breeding.PreviewNewCatConfig(AbilityType.OneTimeShield, BloodType.A, GenderType.Male, "Барсик");
            breeding.CreateNewCat("Кроха");

            // A second manager over the same configs rebuilds the tree from the save file.
            var reloaded = new BreedingManager(Project<CatConfig[]>());
            reloaded.Initialize();
            Assert.Equal(breeding.Cats.Select(x => (x.Id, x.Name, x.Generation)), reloaded.Cats.Select(x => (x.Id, x.Name, x.Generation)));
            Assert.Equal((true, AbilityType.OneTimeShield), (reloaded.CurrentCatNode.HasInheritedAbility, reloaded.CurrentCatNode.InheritedAbility));
            // The check reads the raw JSON, so it depends on the key name and the spacing after
            // the colon.
            Assert.Contains("\"PreviousRunAbility\": 5", File.ReadAllText(Path.Combine(SaveFolder, "family_tree.json")));

            // Numbering continues from the saved cats, so the next cat gets id 3 and generation 3.
            reloaded.CreateRandomNewCat("Рыжик");
            Assert.Equal((3, 3), (reloaded.CurrentCatNode.Id, reloaded.CurrentCatNode.Generation));
        }

        [Fact]
        public void ShotsPassTheirOwnSideAndHitTheOther()
        {
            StartLevel();
            IProjectilePool pool = Scene<IProjectilePool>();
            Vector2 cat = CatView.Position, enemy = Enemies[0].transform.position;
            var poison = new StatusEffectData(StatusEffectType.Poison, 2f, 0f, 1f, 1f, DamageType.Poison);
            // A Player-tagged shot starts inside the cat and an Enemy-tagged one inside the first
            // enemy, aimed at the cat; each must pass through its own side.
            pool.Spawn(new ProjectileLaunchData(cat, new Vector2(0f, 1f), 5f, 1, 0.2f, DamageType.Poison, 9f, "Player", poison));
            pool.Spawn(new ProjectileLaunchData(enemy, (cat - enemy).normalized, 20f, 1, 2f, DamageType.Poison, 20f, "Enemy", poison));
            Run("wait 0.1");
            // The enemy keeps its base health of 3 after 0.1 s; WaitUntil then gives the other
            // shot up to 60 frames to take the cat from 5 to 4.
            Assert.Equal(3, Enemies[0].Enemy.CurrentHealth);
            WaitUntil(() => Scene<Cat>().CurrentHealth == 4, 1);
            Assert.True(Scene<Cat>().HasPoisonEffect);
        }

        [Fact]
        public void TheLastLevelsWinEndsOnceAndShowsTheFinishPanel()
        {
            var progress = new LevelProgressService();
            for (int level = 1; level <= 3; level++)
            {
                progress.UnlockNextLevel(level);
            }

            // Three unlocks leave level 3 current, and StartLevel then enters level three, as its
            // music clip shows.
            Assert.Equal(3, progress.GetCurrentUnlockedLevel());
            StartLevel();
            Assert.Equal("LevelThreeBackgroundMusic", Music.clip.name);
            LevelManager level3 = Scene<LevelManager>();
            int ends = 0;
            level3.OnEndGame += _ => ends++;
            ClearLevel();
            // Clearing the level already ended the game once; this later EndGame(false) neither
            // fires the event again nor opens the loss panel.
            level3.EndGame(false);
            Assert.Equal(1, ends);
            Assert.False(Active("LossPanel"));

            // Choosing a cat and a partner and pressing birth then loads build index 3 with the
            // finish panel shown.
            Run("toggle CatA", "press PartnersButton", "press BirthButton", "wait 0.1");
            Assert.Equal(3, SceneIndex);
            Assert.True(Active("FinishGamePanel"));
        }

        [Fact]
        public void LeavingALevelMidPauseRestoresTimeAndAudio()
        {
            StartLevel();
            Run("key Escape");
            Scene<LevelManager>().ReloadCurrentLevel();
            Run("wait 0.1");
            // Reloading from the pause must bring the time scale back to 1, unpause audio and hide
            // the pause panel.
            Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
            Assert.False(Active("PausePanel"));
        }
    }
}
