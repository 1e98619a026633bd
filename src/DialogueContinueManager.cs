/*
 * Routes one continue action to one of two events: ContinueTutorial raises OnDialogueSkipped when
 * the skip flag is set and OnDialogueContinued otherwise. The flag comes from the inspector or
 * from SetSkip.
 */
using UnityEngine;

namespace CryptoKing
{
    public class DialogueContinueManager : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField] bool isSkip;

        [Header("Events")]
        [SerializeField] UnityEngine.Events.UnityEvent OnDialogueSkipped;
        [SerializeField] UnityEngine.Events.UnityEvent OnDialogueContinued;

        #endregion

        #region Unity Callbacks

        public void SetSkip(bool isSkip)
        {
            this.isSkip = isSkip;
        }

        public void ContinueTutorial()
        {
            // The flag is not reset here, so every later continue takes the same branch until
            // SetSkip changes it.
            if(isSkip)
            {
                OnDialogueSkipped?.Invoke();
            }
            else
            {
                OnDialogueContinued?.Invoke();
            }
        }
        #endregion
    }
}
