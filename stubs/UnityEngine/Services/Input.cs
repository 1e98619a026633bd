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

        static Input()
        {
            Host.RegisterReset(EndFrame);
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        // The host delivers touches only: no button is ever down and the mouse stays at zero.
        public static Vector3 mousePosition { get; }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Count)
                throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }

        public static bool GetButtonDown(string buttonName)
        {
            return false;
        }

        internal static void AddTouch(Touch touch)
        {
            touches.Add(touch);
        }

        // Called by the host core at the end of each frame: touches last one frame.
        internal static void EndFrame()
        {
            touches.Clear();
        }
    }
}
