/*
 * Runs the loss screen. OnShow builds the title from the current cat's name and gender, hides
 * every preview card and shows the one matching BreedingManager's previewed random cat, then hooks
 * both buttons. Either button needs a non-blank name; BreedingManager then creates the random new
 * cat, and the game either reloads the current level or loads scene 0. Construct must run before
 * OnShow, and OnDisable removes the listeners that OnShow added.
 */
using System.Linq;
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zenject;

namespace UI.Level
{
    /// <summary>
    /// UI экрана поражения игрока.
    /// Отвечает только за отображение и навигацию по интерфейсу.
    /// Не управляет логикой боя и движением.
    /// </summary>
    public sealed class LossPanelView : MonoBehaviour
    {
        #region SerializeFields
        
        [SerializeField] 
        private TMP_Text _notification;
        
        [SerializeField] 
        private GameObject _background;

        /// <summary>
        /// Preview cards searched by BloodType and GenderType; SetNewCat leaves at most one of them
        /// active.
        /// </summary>
        [Header("Birth")]
        [SerializeField]
        private CatCard[] _catsAndKitty;
        
        [SerializeField] 
        private TMP_Text _description;

        [SerializeField] 
        private TMP_Text _title;
        
        [SerializeField] 
        private TMP_InputField _nameInput;
        
        [SerializeField] 
        private Button _birthButton;
        
        [SerializeField] 
        private Button _mainMenuButton;
        
        #endregion
        
        #region Private

        private BreedingManager _breedingManager;
        private LevelManager _levelManager;
        private ISoundService _soundService;

        #endregion
        
        #region Construct
        
        [Inject]
        public void Construct(BreedingManager breedingManager, LevelManager levelManager, ISoundService soundService)
        {
            _breedingManager = breedingManager;
            _levelManager = levelManager;
            _soundService = soundService;
        }
        
        #endregion
        
        #region OnShow
        
        public void OnShow()
        {
            _background.SetActive(true);
            _notification.gameObject.SetActive(false);
            
            SetTitle();
            
            SetNewCat();
            
            // These listeners are removed in OnDisable, so deactivating the panel's GameObject
            // detaches them.
            _birthButton.onClick.AddListener(TryLoadCurrentLevel);
            _mainMenuButton.onClick.AddListener(TryToMainMenu);
        }

        #endregion

        #region OnDisable

        private void OnDisable()
        {
            _birthButton.onClick.RemoveListener(TryLoadCurrentLevel);
            _mainMenuButton.onClick.RemoveListener(TryToMainMenu);
        }

        #endregion

        #region Methods
        
        private void SetTitle()
        {
            CatNode cat = _breedingManager.CurrentCatNode;
            
            // With no current cat, the title falls back to a generic text and an error is logged
            // instead of throwing.
            if (cat == null)
            {
                Debug.LogError("Текущий кот отсутствует");
                _title.text = "Котик погиб";
                return;
            }

            // Female picks the feminine word form and every other GenderType gets the masculine
            // one; a female named Luna gives "Luna мертва".
            string text = cat.GenderType == GenderType.Female ? "мертва" : "мертв";
            
            _title.text = $"{cat.Name} {text}";
        }
        
        private void SetNewCat()
        {
            // Every card is hidden first, so no card from an earlier preview stays visible even
            // when a lookup below fails.
            foreach (CatCard card in _catsAndKitty)
            {
                card.gameObject.SetActive(false);
            }

            CatConfig newCatConfig = _breedingManager.PreviewRandomNewCatConfig();

            if (newCatConfig == null)
            {
                Debug.LogError("Не удалось получить конфиг нового кота");
                return;
            }

            // The first card matching both BloodType and GenderType wins; if none matches, every
            // card stays hidden and the description keeps its old text.
            CatCard selectCard = _catsAndKitty.FirstOrDefault(x =>
                x.BloodType == newCatConfig.BloodType &&
                x.GenderType == newCatConfig.GenderType);

            if (selectCard == null)
            {
                Debug.LogError("Не найдена карточка для нового кота");
                return;
            }

            selectCard.gameObject.SetActive(true);
            _description.text = selectCard.Description;
        }

        private void TryLoadCurrentLevel()
        {
            // The click sound plays even when the input is then rejected.
            _soundService.PlaySound(SoundType.ButtonClick);
            
            // A blank or whitespace-only name shows the notification and keeps the panel open; a
            // valid name is passed on untrimmed.
            if (string.IsNullOrWhiteSpace(_nameInput.text))
            {
                _notification.gameObject.SetActive(true);
                return;
            }

            _breedingManager.CreateRandomNewCat(_nameInput.text);
            _levelManager.ReloadCurrentLevel();
        }
        
        private void TryToMainMenu()
        {
            _soundService.PlaySound(SoundType.ButtonClick);
            
            if (string.IsNullOrWhiteSpace(_nameInput.text))
            {
               _notification.gameObject.SetActive(true);
               return;
            }
            
            _breedingManager.CreateRandomNewCat(_nameInput.text);
            // Scene 0 in the build list replaces all loaded scenes.
            SceneManager.LoadScene(0);
        }

        #endregion
    }
}
