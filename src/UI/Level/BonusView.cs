using Game;
using UnityEngine;

namespace UI.Level
{
    /// <summary>
    /// Бонус: подбираемый предмет (тег "Bonus", триггер) и карточка бонуса на панели победы.
    /// </summary>
    public sealed class BonusView : MonoBehaviour
    {
        [SerializeField] private AbilityType _abilityType;

        public AbilityType AbilityType => _abilityType;

        public void Setup(AbilityType abilityType)
        {
            _abilityType = abilityType;
        }
    }
}
