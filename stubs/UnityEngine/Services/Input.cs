// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase (the host delivers each frame's input).
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<string> buttonsDown = new HashSet<string>();

        static Input()
        {
            Host.RegisterReset(() =>
            {
                EndFrame();
                mousePosition = Vector3.zero;
            });
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Vector3 mousePosition { get; internal set; }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Count)
                throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        internal static void AddTouch(Touch touch)
        {
            touches.Add(touch);
        }

        internal static void PressButton(string buttonName)
        {
            buttonsDown.Add(buttonName);
        }

        // Called by the host core at the end of each frame: touches and button presses last one frame.
        internal static void EndFrame()
        {
            touches.Clear();
            buttonsDown.Clear();
        }
    }
}
