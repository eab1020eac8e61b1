using Game;
using TMPro;
using UnityEngine;

namespace UI.Level
{
    /// <summary>
    /// A cat's card on the win and loss panels: a partner to pick (beside a Toggle) or the preview
    /// of a newborn cat, matched by blood type and gender.
    /// </summary>
    public sealed class CatCard : MonoBehaviour
    {
        [SerializeField] private BloodType _bloodType;
        [SerializeField] private GenderType _genderType;
        [SerializeField, TextArea] private string _description;
        [SerializeField] private TMP_Text _nameText;

        private string _name;

        public BloodType BloodType => _bloodType;
        public GenderType GenderType => _genderType;
        public string Name => _name;
        public string Description => _description;

        public void SetName(string catName)
        {
            _name = catName;
            _nameText.text = catName;
        }
    }
}
