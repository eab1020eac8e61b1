/*
 * Asset holding one enemy type's stats, visuals and ability choices, which can be created from the
 * editor's asset menu and is exposed read-only through properties. EnemySpawner pairs each config
 * with a prefab, and EnemyFacade reads it in Initialize to build the Enemy model, create the
 * ability, and set the sprite and animator.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "EnemyConfig", menuName = "Game/Enemy Config")]
    public sealed class EnemyConfig : ScriptableObject
    {
        [Header("Visual")]
        [SerializeField] private Sprite _defaultSprite;
        [SerializeField] private int _baseHealth = 3;
        [SerializeField] private float _moveSpeed = 1.0f;
        [SerializeField] private float _attackRate = 1.0f;
        [SerializeField] private float _attackRange = 5f;
        [SerializeField] private int _damage = 1;
        [SerializeField] private EnemyAbilityType _ability;
        /// <summary>
        /// Kept apart from _ability, which is the value the facade uses to create the movement and
        /// attack behaviour.
        /// </summary>
        [SerializeField] private AbilityType _abilityType;
        [SerializeField] private RuntimeAnimatorController _animatorController;

        public Sprite DefaultSprite => _defaultSprite;
        public EnemyAbilityType Ability => _ability;
        public int BaseHealth => _baseHealth;
        public int Damage => _damage;
        public float MoveSpeed => _moveSpeed;
        public float AttackRate => _attackRate;
        public float AttackRange => _attackRange;
        public AbilityType AbilityType => _abilityType;
        public RuntimeAnimatorController AnimatorController => _animatorController;
    }
}
