/*
 * A Unity trigger component that, whenever another 2D collider enters, compares that collider's
 * tag against the serialized board tag.
 */
using UnityEngine;

namespace Game
{
    public sealed class BoardCheck : MonoBehaviour
    {
        [SerializeField] private string _boardTag;
        [SerializeField] private CatView _catView;  
        
        private Transform _lastSafePosition;

        private void OnTriggerEnter2D(Collider2D other)
        {
            other.CompareTag(_boardTag);
        }
    }
}
