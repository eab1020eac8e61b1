/*
 * Drives the win screen as a chain of panels, where one step sets fields that the next step reads.
 * OnShow resets the flow: it caches the bonus views, renames the partner cards, shows the partner
 * group that fits the current cat's gender and hooks every button. TryTwoStep stores the partner,
 * then either offers the bonuses the cat's heritage holds or jumps to the birth preview;
 * TryThreeStep stores the bonus and builds the preview. Both finish buttons create the new cat
 * under the typed or previewed name and mark the level complete.
 */
using Game;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zenject;

namespace UI.Level
{
    /// <summary>
    /// UI экрана победы игрока.
    /// Содержит пошаговый режим:
    /// 1) выбор партнёра,
    /// 2) выбор бонуса (только если есть наследственные способности),
    /// 3) предпросмотр и создание нового кота,
    /// 4) завершение уровня / переход к следующему уровню / финал игры.
    /// </summary>
    public sealed class WinPanelView : MonoBehaviour
    {
        #region SerializeFields
        
        [SerializeField] 
        private TMP_Text _notification;
        
        [SerializeField] 
        private GameObject _background;

        [Header("Partners")]
        [SerializeField] 
        private GameObject _partnersPanel;

        /// <summary>
        /// There are two partner groups: SetActiveListPartners shows _cats when the current cat is
        /// Female and _kitty otherwise, and stores the shown group in _currentGroup.
        /// </summary>
        [SerializeField] 
        private ToggleGroup _cats;
        
        [SerializeField] 
        private ToggleGroup _kitty;
        
        [SerializeField] 
        private Button _partnersButton;
        
        [SerializeField] 
        private Button _noPartnersButton;

        [Header("Bonuses")]
        [SerializeField]
        private GameObject _bonusesPanel;
        
        /// <summary>
        /// Parent of the BonusView toggles; OnShow collects them, and SpawnBonusesCard shows only
        /// those whose AbilityType the current cat inherits.
        /// </summary>
        [SerializeField]
        private ToggleGroup _bonusCards;
        
        [SerializeField]
        private Button _bonusesButton;

        [Header("Birth")]
        [SerializeField]
        private GameObject _birthPanel;
        
        [SerializeField] 
        private TMP_InputField _nameInput;
        
        [SerializeField] 
        private TMP_Text _description;
        
        /// <summary>
        /// Birth preview cards; SetNewCat activates the first whose BloodType and GenderType match
        /// the previewed config.
        /// </summary>
        [SerializeField]
        private CatCard[] _catsAndKitty;
        
        [SerializeField] 
        private Button _birthButton;
        
        [SerializeField] 
        private Button _mainMenuButton;
        
        [Header("FinishGame")]
        [SerializeField]
        private GameObject _finishGamePanel;
        
        [SerializeField] 
        private Button _finishGameButton;
        
        #endregion
        
        #region Private

        private BreedingManager _breedingManager;
        private LevelManager _levelManager;
        /// <summary>
        /// Only CurrentHeritage is read from it, to decide which bonus cards to offer.
        /// </summary>
        private ICat _cat;
        
        /// <summary>
        /// Имя котёнка, сгенерированное для текущего предпросмотра.
        /// По нему же создаётся реальный кот при подтверждении.
        /// </summary>
        private string _previewChildName;
        
        /// <summary>
        /// Текущая группа кандидатов в партнёры,
        /// зависящая от пола текущего кота.
        /// </summary>
        private ToggleGroup _currentGroup;
        
        /// <summary>
        /// Выбранный партнёр для размножения.
        /// </summary>
        private CatCard _selectedPartner;
        
        /// <summary>
        /// Set by SelectBonusCard and cleared by SpawnBonusesCard; its AbilityType is passed to the
        /// preview.
        /// </summary>
        private BonusView _selectedBonusView;
        /// <summary>
        /// SetNotificationText shows these messages when the partner, the bonus or the name is
        /// missing.
        /// </summary>
        private const string NOTIF_ONE = "Выбери парнера";
        private const string NOTIF_TWO = "Выбери наследуемый бонус";
        private const string NOTIF_THREE = "Дай котенку имя";
        /// <summary>
        /// Filled in OnShow with inactive children included, because SpawnBonusesCard deactivates
        /// cards and a later lookup without that flag would miss them.
        /// </summary>
        private BonusView[] _bonusCardItems;

        private ISoundService _soundService;
        #endregion
        
        #region Construct

        /// <summary>
        /// Внедряем менеджеры и текущего кота.
        /// </summary>
        [Inject]
        public void Construct(
            BreedingManager breedingManager,
            LevelManager levelManager,
            ICat cat,
            ISoundService soundService)
        {
            _breedingManager = breedingManager;
            _levelManager = levelManager;
            _cat = cat;
            _soundService = soundService;
        }
        #endregion
        
        #region OnShow

        /// <summary>
        /// Each call resets the flow to the partner step. SetActiveListPartners reads
        /// CurrentCatConfig.GenderType, so BreedingManager must already hold a current cat config.
        /// </summary>
        public void OnShow()
        {
            Debug.Log("OnShow");
            
            _background.SetActive(true);
            _bonusCardItems = _bonusCards.GetComponentsInChildren<BonusView>(true);

            // Partner names are regenerated on every show, so each win offers new names.
            AssignRandomNamesToPartnerCards();
            
            SetActivePartners(true);
            SetActiveListPartners();
            SetActiveBonuses(false);
            SetActiveBirth(false);
            SetActiveFinish(false);
            
            // Each listener added here is removed in OnDisable; the no-partners and finish-game
            // buttons share OpenMainMenu.
            _noPartnersButton.onClick.AddListener(OpenMainMenu);
            _partnersButton.onClick.AddListener(TryTwoStep);
            _bonusesButton.onClick.AddListener(TryThreeStep);
            _birthButton.onClick.AddListener(TryFinishToNextLevel);
            _mainMenuButton.onClick.AddListener(TryFinishToMainMenu);
            _finishGameButton.onClick.AddListener(OpenMainMenu);
        }

        #endregion
        
        #region OnDisable

        private void OnDisable()
        {
            _noPartnersButton.onClick.RemoveListener(OpenMainMenu);
            _partnersButton.onClick.RemoveListener(TryTwoStep);
            _bonusesButton.onClick.RemoveListener(TryThreeStep);
            _birthButton.onClick.RemoveListener(TryFinishToNextLevel);
            _mainMenuButton.onClick.RemoveListener(TryFinishToMainMenu);
            _finishGameButton.onClick.RemoveListener(OpenMainMenu);
        }

        #endregion

        #region Private

        /// <summary>
        /// Определяем, какую группу партнёров показывать
        /// в зависимости от пола текущего кота.
        /// </summary>
        private void SetActiveListPartners()
        {
            if (_breedingManager.CurrentCatConfig.GenderType == GenderType.Female)
            {
                _currentGroup = _cats;
                _cats.gameObject.SetActive(true);
                _kitty.gameObject.SetActive(false);
            }
            else
            {
                _currentGroup = _kitty;
                _kitty.gameObject.SetActive(true);
                _cats.gameObject.SetActive(false);
            }

            // Turning every toggle off, with callbacks, means no partner is preselected, so
            // pressing continue without a choice shows the first notification.
            _currentGroup.SetAllTogglesOff(true);
        }
        
        /// <summary>
        /// Первый шаг:
        /// выбираем партнёра и переходим либо к бонусам,
        /// либо сразу к финалу рождения нового кота.
        /// </summary>
        private void TryTwoStep()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            
            // SetPartners clears and re-reads the selection on every press, so only the toggle
            // state at click time counts.
            SetPartners();
            
            if (_selectedPartner == null)
            {
                SetNotificationText(NOTIF_ONE);
                return;
            }
            
            // Bonus cards are prepared before the partner panel closes. False means no inherited
            // ability has a card, so the bonus step is skipped and the preview is built with no
            // ability.
            bool spawnSuccess = SpawnBonusesCard();
            
            SetActivePartners(false);
            
            if (spawnSuccess)
            {
                SetActiveBonuses(true);
            }
            else
            {
                SetActiveBirth(true);
                SetNewCat(null);
            }
            
            // The notification is hidden only after a step succeeds; a failed press leaves it
            // showing.
            _notification.gameObject.SetActive(false);
        }

        /// <summary>
        /// Сохраняем выбранного партнёра из активного ToggleGroup.
        /// </summary>
        private void SetPartners()
        {
            Debug.Log("SetPartners");
            // This is reset first so a partner from an earlier press cannot survive when nothing
            // is selected now; a toggle without a CatCard also leaves it null.
            _selectedPartner = null;

            Toggle select = _currentGroup.GetFirstActiveToggle();
            
            // Logs true when no toggle in the current group is on.
            Debug.Log($"select: {select == null}");
            
            if (select != null)
            {
                _selectedPartner = select.GetComponent<CatCard>();
                Debug.Log($"_selectedPartner: {_selectedPartner == null}");
            }
        }
        
        /// <summary>
        /// Второй шаг:
        /// подтверждаем выбранный бонус и переходим к предпросмотру нового кота.
        /// </summary>
        private void TryThreeStep()
        {
            _soundService.PlaySound(SoundType.ButtonClick);

            // As with partners, the selection is re-read on every press.
            SelectBonusCard();
            
            if (_selectedBonusView == null)
            {
                SetNotificationText(NOTIF_TWO);
                return;
            }

            SetActiveBonuses(false);
            SetActiveBirth(true);
            
            // The chosen AbilityType is passed to the preview as the inherited ability.
            SetNewCat(_selectedBonusView.AbilityType);
            _notification.gameObject.SetActive(false);
        }

        /// <summary>
        /// Показывает только те карточки бонусов,
        /// которые есть у текущего кота.
        /// 
        /// Возвращает:
        /// true  — доступен хотя бы один бонус,
        /// false — бонусы недоступны, нужно сразу переходить к финалу.
        /// </summary>
        private bool SpawnBonusesCard()
        {
            // Without cached cards the method reports no bonuses, so TryTwoStep goes straight to
            // the birth step.
            if (_bonusCardItems == null || _bonusCardItems.Length == 0)
            {
                Debug.LogError("BonusCard не найдены внутри ToggleGroup бонусов");
                return false;
            }

            // Every card is hidden and the selection cleared before filtering, so cards and
            // choices from an earlier pass never carry over.
            foreach (var card in _bonusCardItems)
            {
                card.gameObject.SetActive(false);
            }

            _bonusCards.SetAllTogglesOff(true);
            _selectedBonusView = null;

            // A cat without heritage skips the bonus panel with a warning rather than failing.
            if (_cat.CurrentHeritage == null)
            {
                Debug.LogWarning("У текущего кота CurrentHeritage == null, бонусная панель будет пропущена");
                return false;
            }
            
            var abilities = _cat.CurrentHeritage.GetAbility();

            if (abilities == null || abilities.Count == 0)
                return false;

            bool hasAnyBonus = false;

            foreach (var ability in abilities)
            {
                // Every card with a matching AbilityType is shown, and an ability with no card
                // leaves hasAnyBonus unchanged. For example, abilities {X, Y} with cards only for
                // X show the X cards and return true.
                foreach (var card in _bonusCardItems.Where(x => x.AbilityType == ability))
                {
                    card.gameObject.SetActive(true);
                    hasAnyBonus = true;
                }
            }

            return hasAnyBonus;
        }
        
        /// <summary>
        /// Запоминает выбранную карточку бонуса.
        /// </summary>
        private void SelectBonusCard()
        {
            _selectedBonusView = null;
            
            Toggle select = _bonusCards.GetFirstActiveToggle();

            if (select == null)
            {
                return;
            }
            
            // A toggle without a BonusView leaves the selection null, which TryThreeStep treats as
            // no choice.
            _selectedBonusView = select.GetComponent<BonusView>();
        }
        
        /// <summary>
        /// Создаёт предпросмотр нового кота на основе текущего кота и выбранного партнёра.
        /// Если бонус не выбран, abilityType = null,
        /// и наследственная способность не добавляется.
        /// </summary>
        private void SetNewCat(AbilityType? abilityType)
        {
            // All cards are hidden first, so a failed lookup leaves none visible.
            foreach (CatCard card in _catsAndKitty)
            {
                card.gameObject.SetActive(false);
            }

            // Relies on _selectedPartner being set: both callers reach this point only after
            // TryTwoStep has found a partner, whose blood, gender and name feed the preview.
            CatConfig newCatConfig = _breedingManager.PreviewNewCatConfig(abilityType, _selectedPartner.BloodType, _selectedPartner.GenderType, _selectedPartner.Name);

            // On this early return, the earlier _previewChildName and input text stay as they
            // were.
            if (newCatConfig == null)
            {
                Debug.LogError("Не удалось получить конфиг нового кота");
                return;
            }

            CatCard selectCard = _catsAndKitty.FirstOrDefault(x =>
                x.BloodType == newCatConfig.BloodType &&
                x.GenderType == newCatConfig.GenderType);

            if (selectCard == null)
            {
                Debug.LogError("Не найдена карточка для нового кота");
                return;
            }

            // The name is generated for the previewed cat's gender and written to both the card
            // and the input, so the player gets an editable default.
            _previewChildName = _breedingManager.GenerateRandomCatName(newCatConfig.GenderType);
            selectCard.SetName(_previewChildName);
            
            selectCard.gameObject.SetActive(true);
            _description.text = selectCard.Description;
            _nameInput.text = _previewChildName;
        }
        
        /// <summary>
        /// Третий шаг:
        /// создаём нового кота и переходим дальше по прогрессии уровней.
        /// Если следующего уровня нет, открываем экран финала игры.
        /// </summary>
        private void TryFinishToNextLevel()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            
            // Blank or whitespace input falls back to the previewed name. Because the input is
            // prefilled, the notification appears only when both are blank, for example when no
            // preview name was ever generated.
            string childName = !string.IsNullOrWhiteSpace(_nameInput.text) ? _nameInput.text : _previewChildName;

            if (string.IsNullOrWhiteSpace(childName))
            {
                SetNotificationText(NOTIF_THREE);
                return;
            }

            // The cat is created and the level marked complete before TryLoadNewLevel is called. A
            // true result ends the method, while false hides every step panel and shows only the
            // finish panel.
            _breedingManager.CreateNewCat(childName);
            _levelManager.SetLevelComplete();

            if (_levelManager.TryLoadNewLevel())
                return;

            SetActivePartners(false);
            SetActiveBonuses(false);
            SetActiveBirth(false);
            SetActiveFinish(true);
            _notification.gameObject.SetActive(false);
        }

        /// <summary>
        /// Альтернативный финал:
        /// создаём нового кота и возвращаемся в главное меню
        /// через полную перезагрузку сцены.
        /// </summary>
        private void TryFinishToMainMenu()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            
            // Same name rule as TryFinishToNextLevel; on success the cat is created and the level
            // marked complete before scene 0 replaces the loaded scenes.
            string childName = !string.IsNullOrWhiteSpace(_nameInput.text) ? _nameInput.text : _previewChildName;

            if (!string.IsNullOrWhiteSpace(childName))
            {
                SetActiveBirth(false);
                _notification.gameObject.SetActive(false);
                _breedingManager.CreateNewCat(childName);
                _levelManager.SetLevelComplete();
                SceneManager.LoadScene(0);
                return;
            }
            
            SetNotificationText(NOTIF_THREE);
        }
        
        /// <summary>
        /// Полный возврат в главное меню.
        /// </summary>
        private void OpenMainMenu()
        {
            // Used by the no-partners and finish-game buttons; returns to scene 0 without creating
            // a cat.
            _soundService.PlaySound(SoundType.ButtonClick);
            SceneManager.LoadScene(0);
        }
        
        private void SetActivePartners(bool active)
        {
            _partnersPanel.SetActive(active);
        }
        
        private void SetActiveBonuses(bool active)
        {
            _bonusesPanel.SetActive(active);
        }
        
        private void SetActiveBirth(bool active)
        {
            _birthPanel.SetActive(active);
        }
        
        private void SetActiveFinish(bool active)
        {
            _finishGamePanel.SetActive(active);
        }
        
        private void SetNotificationText(string text)
        {
            // The notification stays visible until a later successful step hides it.
            _notification.gameObject.SetActive(true);
            _notification.text = text;
        }
        
        private void AssignRandomNamesToPartnerCards()
        {
            // Names are set on both partner groups, inactive cards included, each from that card's
            // own GenderType.
            var catCards = _cats.GetComponentsInChildren<CatCard>(true)
                .Concat(_kitty.GetComponentsInChildren<CatCard>(true));

            foreach (var card in catCards)
            {
                string randomName = _breedingManager.GenerateRandomCatName(card.GenderType);
                card.SetName(randomName);
            }
        }
        
        #endregion
    }
}
