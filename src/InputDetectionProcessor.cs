using UnityEngine;
using UnityEngine.EventSystems;
using CybeVo;

namespace CryptoKing
{
    public class InputDetectionProcessor : MonoBehaviour
    {
        #region Required Fields
        [Header("Required Fields"), SerializeField]
        private InputDetectionEvents inputDetectionEvents;
        [SerializeField]
        private EventSystem currentEventSystem = default;
        #endregion

        #region Events
        [Header("Events"), SerializeField]
        private UnityEventWithVector3Params onInputDetected = default;
        #endregion

        private event System.Action OnCheckInput;

        #region Configuration Fields
        [Header("Configuration Fields"), SerializeField]
        private string inputKey = string.Empty;
        [SerializeField]
        private bool active = true;
        #endregion

        #region Public Methods
        /// <summary>
        ///     Sets the input detection status.
        /// </summary>
        /// <param name="active"> The value to determine if the processing is active or not. </param>
        public void SetInputDetectionStatus(bool active)
        {
            this.active = active;
        }
        #endregion

        #region Private Methods
        /// <summary>
        ///     Assigns the delegate method for input detection.
        /// </summary>
        private void Awake()
        {
            // Only touch processing is wired, so the mouse handler below is never called by
            // Update.
            OnCheckInput = ProcessTouches;
        }

        /// <summary>
        ///     A process to register this to the equivalent input events holder.
        /// </summary>
        private void OnEnable()
        {
            inputDetectionEvents.AddListener(this);
        }

        /// <summary>
        ///     A process to unregister this to the equivalent input events holder.
        /// </summary>
        private void OnDisable()
        {
            inputDetectionEvents.RemoveListener(this);
        }

        /// <summary>
        ///     Gets the current event system for UI input processing.
        /// </summary>
        private void Start()
        {
            // Overwrites any serialized event system with the scene's current one; a null current
            // system makes the pointer checks throw.
            currentEventSystem = EventSystem.current;
        }

        /// <summary>
        ///     Checks for input detected from this processor.
        /// </summary>
        private void Update()
        {
            if(!active)
            {
                return;
            }

            // Runs every frame while active; the delegate is set in Awake, so Update relies on
            // Awake having run.
            OnCheckInput();
        }

        /// <summary>
        ///     Checks for mouse inputs on the key, and checks if the type of touch is down.
        /// </summary>
        private void ProcessMouseInput()
        {
            // The button must be pressed this frame and the pointer must be away from UI elements.
            if (!Input.GetButtonDown(inputKey) || currentEventSystem.IsPointerOverGameObject())
            {
                return;
            }

            onInputDetected.Invoke(Input.mousePosition);
        }

        /// <summary>
        ///     Checks for mobile inputs on the key, and checks if the type of touch is down.
        /// </summary>
        private void ProcessTouches()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                // Taps that start over a UI object are skipped, so only taps off the interface
                // count as mining clicks.
                if (!touch.phase.Equals(TouchPhase.Began) 
                    || currentEventSystem.IsPointerOverGameObject(touch.fingerId))
                {
                    continue;
                }

                onInputDetected.Invoke(touch.position);
                // At most one touch is reported per frame, even when several fingers begin
                // touching together.
                break;
            }
        }
        #endregion
    }
}
