/*
 * A ScriptableObject asset, made through the Game/CatViewConfig menu, holding the cat's default
 * sprite along with serialized hit and death effect prefabs.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(
        fileName = "CatViewConfig",
        menuName = "Game/CatViewConfig")]
    public sealed class CatViewConfig : ScriptableObject
    {
        [Header("Visual")]
        [SerializeField] private Sprite _defaultSprite;

        [Header("Effects")]
        [SerializeField] private GameObject _hitVfxPrefab;
        [SerializeField] private GameObject _deathVfxPrefab;

        public Sprite DefaultSprite => _defaultSprite;
    }
}
