/*
 * A ScriptableObject asset, made through the Game/CatConfig menu, that holds one cat's stats and
 * visuals. The defaults are 3 health, speed 1, one attack per second, range 5 and 1 damage. Cat
 * reads the attack rate as shots per second and waits 1 / AttackRate between shots, so a rate of 0
 * disables attacking. The blood type picks the damage type and the status effect the projectiles
 * carry.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(
        fileName = "CatConfig",
        menuName = "Game/CatConfig")]
    public sealed class CatConfig : ScriptableObject
    {
        [SerializeField] private string _id;

        [SerializeField] private int _baseHealth = 3;
        [SerializeField] private float _moveSpeed = 1f;
        [SerializeField] private float _attackRate = 1f;
        [SerializeField] private float _attackRange = 5f;
        [SerializeField] private int _damage = 1;
        [SerializeField] private Sprite _defaultSprite;
        [SerializeField] private Sprite _iconSprite;
        [SerializeField] private BloodType _bloodType;
        [SerializeField] private GenderType _gender;
        [SerializeField] private RuntimeAnimatorController _animatorController;
        
        public string Id => _id;
        public int BaseHealth => _baseHealth;
        public int Damage => _damage;
        public float MoveSpeed => _moveSpeed;
        public float AttackRate => _attackRate;
        public float AttackRange => _attackRange;
        public BloodType BloodType => _bloodType;
        public GenderType GenderType => _gender;
        public Sprite DefaultSprite => _defaultSprite;
        public Sprite IconSprite => _iconSprite;
        public RuntimeAnimatorController AnimatorController => _animatorController;
    }
}
