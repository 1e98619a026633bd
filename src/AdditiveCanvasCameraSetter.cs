/*
 * Sets the required Canvas's world camera to Camera.main on Awake. Reset, which Unity calls when
 * the component is added or reset in the editor, fills the canvas field.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [RequireComponent(typeof(Canvas))]
    public class AdditiveCanvasCameraSetter : MonoBehaviour
    {
        [Header("Required Fields")]
        [SerializeField] private Canvas myCanvas;

        private void Awake()
        {
            // Camera.main is null when no camera is tagged MainCamera, so the canvas then gets no
            // world camera.
            myCanvas.worldCamera = Camera.main;
        }

        private void Reset()
        {
            this.InitializeComponentVar(ref myCanvas);
        }
    }
}
