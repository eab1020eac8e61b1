/*
 * Shows the heart count as text prefixed with "x", and shows or hides an extra heart object for
 * the saved-heart state.
 */
using TMPro;
using UnityEngine;

namespace UI
{
    public sealed class HealthView : MonoBehaviour
    {
        [SerializeField] private TMP_Text _heartValue;
        [SerializeField] private GameObject _saveHeart;

        public void SetHealth(int currentHealth, int maxHealth)
        {
            // Only the current value is shown. For example, 3 of 5 displays "x3".
            _heartValue.text = "x" + currentHealth;
        }

        public void SetupHealth(int maxHealth)
        {
            _heartValue.text = "x" + maxHealth;
        }

        public void SetSaveHeart(bool isSave)
        {
            _saveHeart.SetActive(isSave);
        }

        public void SetupSavedHeart(bool isSave)
        {
            _saveHeart.SetActive(isSave);
        }
    }
}
