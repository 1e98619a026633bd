using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CybeVo;

namespace CryptoKing
{
    /// <summary>
    /// Reveals text a chunk at a time, fading a few trailing characters in and pausing at sentence
    /// and comma marks.
    /// </summary>
    public class TextRevealer : MonoBehaviour
    {
        #region Inspector Variables

        [Header("Required Fields")]
        [SerializeField] char[] sentenceCharacters;
        [SerializeField] char commaCharacter;
        [SerializeField] TextMeshProUGUI text;
        public UnityEvent onTextRevealed;
        public UnityEvent onRevealBegin;

        [Header("Configuration Fields")]
        [SerializeField] float charactersRevealedPerSeconds = 30;
        [SerializeField] float smoothSeconds = 0.75f;
        [SerializeField] float sentenceDelay = 0.1f;
        [SerializeField] float commaDelay = 0.05f;

        [SerializeField] int concurrentFadedCharacters = 3;

        [SerializeField] bool autoRevealText = true;

        #endregion

        #region Member Variables
        
        private string originalString = string.Empty;
        private int revealedCharacters;
        private bool isRevealing;
        private Coroutine revealCoroutine;

        #endregion
        
        #region Public Methods

        public void SetText(string message)
        {
            // Calls made while revealing or with empty text are ignored rather than queued.
            if(isRevealing || message.Length <= 0) { return; }

            revealedCharacters = 0;
            originalString = message;

            // Key -1 with range 0 renders the whole text fully transparent before the reveal
            // starts.
            text.text = BuildString(originalString, -1f, 0, 0, 1);
            revealCoroutine = StartCoroutine(Reveal());
        }

        public void SetText(CybeVo.StringVariable variable)
        {
            SetText(variable.Value);
        }

        public void SkipReveal()
        {
            if (!isRevealing) { return; }
            // Stopping the coroutine skips its end, so the flag reset and event are done here.
            StopCoroutine(revealCoroutine);
            isRevealing = false;
            text.text = originalString;
            onTextRevealed?.Invoke();
        }

        #endregion

        #region Private Methods

        // This keeps being the same, but we have to get the subsequent sentence each time (or the last)
        private IEnumerator Reveal()
        {
            // Runs until the last index is revealed, also when a pause mark stops a chunk just before it.
            int maxIndex = originalString.Length - 1;
            isRevealing = true;
            onRevealBegin?.Invoke();

            while (revealedCharacters <= maxIndex)
            {
                KeyValuePair<int, float> paragraphEnd = GetParagraphEnd(revealedCharacters, maxIndex);
                // Starts fadeLength behind so the faded tail enters smoothly from the chunk start.
                float keyChar = revealedCharacters - concurrentFadedCharacters;
                int keyCharEnd = paragraphEnd.Key;
                float speed = 0f;
                float secondsElapsed = 0f;

                while (keyChar < keyCharEnd)
                {
                    secondsElapsed += Time.deltaTime;

                    // Accelerates from 0 to full speed over smoothSeconds.
                    if (secondsElapsed <= smoothSeconds)
                    {
                        speed = Mathf.Lerp(0f, charactersRevealedPerSeconds, secondsElapsed / smoothSeconds);
                    }
                    else
                    {
                        float duration = (keyCharEnd - keyChar) / charactersRevealedPerSeconds;
                        // Near the chunk end it slows toward a tenth of full speed; e.g. speed 30
                        // and 0.3s left of 0.75 gives a lerp factor of 0.6.
                        if (duration < smoothSeconds)
                        {
                            speed = Mathf.Lerp(charactersRevealedPerSeconds, 0.1f * charactersRevealedPerSeconds,
                                           1f - duration / smoothSeconds);
                        }
                    }
                    keyChar = Mathf.MoveTowards(keyChar, keyCharEnd, speed * Time.deltaTime);
                    text.text = BuildString(originalString, keyChar, revealedCharacters, paragraphEnd.Key, concurrentFadedCharacters);

                    yield return null;
                }

                // The next search starts after the pause character so it is not found again.
                revealedCharacters = paragraphEnd.Key + 1;
                yield return new WaitForSeconds(paragraphEnd.Value);
            }

            isRevealing = false;
            // Unlike SkipReveal this has no null check, so the event must be assigned.
            onTextRevealed.Invoke();
        }

        /// <summary>
        /// This finds the next pause from the given index: a sentence character uses the sentence delay,
        /// a comma uses the comma delay, and reaching the end uses no delay.
        /// </summary>
        private KeyValuePair<int, float> GetParagraphEnd(int startingFrom, int maxIndex)
        {
            for (int i = startingFrom; i <= maxIndex; i++)
            {
                char currentCharacter = originalString[i];

                // If the current character paragraph is found in the given list.
                if(sentenceCharacters.CheckContainsByLoopAscending(currentCharacter))
                {
                    return new KeyValuePair<int, float>(i, sentenceDelay);
                }

                // Does the current char match the comma?
                if (commaCharacter.Equals(currentCharacter))
                {
                    return new KeyValuePair<int, float>(i, commaDelay );
                }
            }

            // Text with no pause marks ends at the last index with no delay.
            return new KeyValuePair<int, float>(maxIndex, 0);
        }

        /// <summary>
        /// This method uses a key character to render or not render the text with a fade effect. This starts at minIndex and
        /// renders each character if and only if it is greater than minIndex - 1. 
        /// </summary>
        /// <param name="original"> The string to render. </param>
        /// <param name="keyCharIndex"> The key floating pointing point value which will be used to fade in the text. </param>
        /// <param name="minIndex"> The start of the text for rendering </param>
        /// <param name="maxIndex"> The last text for rendering. </param>
        /// <param name="fadeLength"> The length of the faded text. </param>
        private string BuildString(string original, float keyCharIndex, int minIndex, int maxIndex, int fadeLength)
        {
            // Everything up to the key char is fully opaque; before the chunk start nothing is
            // re-faded.
            int beginCharIndex = Mathf.Max(Mathf.CeilToInt(keyCharIndex), minIndex - 1);
            int endCharIndex = (int)Mathf.Min(keyCharIndex + fadeLength, maxIndex) + 1;
            string beginString = original.Substring(0, beginCharIndex + 1);
            string endString = original.Substring(endCharIndex);
            StringBuilder sb = new StringBuilder();
    
            sb.Append(beginString);

            for (int i = beginCharIndex + 1; i < endCharIndex; ++i)
            {
                char c = original[i];
                string colorString = ColorUtility.ToHtmlStringRGB(text.color);
                // Alpha falls with distance behind the key, e.g. key 10.5 and fade 3 gives 43 for
                // index 10; negatives wrap when cast to byte.
                int alpha = Mathf.RoundToInt(255f * (keyCharIndex - i) / fadeLength);
                sb.AppendFormat("<color=#{0}{1:X2}>{2}</color>", colorString, (byte)alpha, c);
            }
            // The unrevealed rest is drawn transparent so the layout stays fixed while revealing.
            sb.AppendFormat("<color=#00000000>{0}</color>", endString);
            return sb.ToString();
        }

        void Start()
        {
            if(autoRevealText)
            {
                // Auto reveal uses whatever text is already in the component.
                this.SetText(text.text);
            }
        }

        #endregion
    }
}
