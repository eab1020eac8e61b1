/*
 * Forwards a pointer entering this element to the button panel's matching hover method, chosen by
 * the PromptType set in the Inspector. Types not listed in the switch do nothing. Only pointer
 * entry is handled here, so the highlight stays until the panel clears it.
 */
using Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public sealed class ButtonHoverHandler : MonoBehaviour, IPointerEnterHandler
    {
        [SerializeField] private ButtonPanelView _buttonPanelView;

        [SerializeField] private PromptType _type;

        public void OnPointerEnter(PointerEventData eventData)
        {
            switch (_type)
            {
                case PromptType.GameStart:
                    _buttonPanelView.OnHoverStartGame();
                    break;
                case PromptType.OpenTree:
                    _buttonPanelView.OnHoverOpenTree();
                    break;
                case PromptType.Settings:
                    _buttonPanelView.OnHoverSettings();
                    break;
                case PromptType.Exit:
                    _buttonPanelView.OnHoverExit();
                    break;
            }
        }
    }
}
