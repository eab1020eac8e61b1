using Game;
using TMPro;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Menu prompts: one text per PromptType, indexed by the type's value; at most one is shown.
    /// </summary>
    public sealed class PromptView : MonoBehaviour
    {
        [SerializeField] private TMP_Text[] _prompts;

        public void SetActivePrompt(PromptType promptType)
        {
            for (int i = 0; i < _prompts.Length; i++)
            {
                _prompts[i].gameObject.SetActive(i == (int)promptType);
            }
        }

        public void SetInactiveAllText()
        {
            foreach (TMP_Text prompt in _prompts)
            {
                prompt.gameObject.SetActive(false);
            }
        }
    }
}
