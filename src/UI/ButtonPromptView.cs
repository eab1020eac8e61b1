/*
 * While the pointer is over this element, shows the prompt text for its PromptType. When the
 * pointer leaves, all prompt texts are hidden.
 */
using Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public sealed class ButtonPromptView : MonoBehaviour,
        IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private PromptType _promptType;
        [SerializeField] private PromptView _promptView;

        public void OnPointerEnter(PointerEventData eventData)
        {
            _promptView.SetActivePrompt(_promptType);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Clears every prompt, not just this one, so leaving the element leaves no prompt
            // visible.
            _promptView.SetInactiveAllText();
        }
    }
}
