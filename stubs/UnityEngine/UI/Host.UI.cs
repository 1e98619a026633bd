// Stand-in host part for the UI area: what the host sets or reads for the UI, camera and animator stand-ins.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StandIns
{
    public static partial class Host
    {
        /// <summary>Marks a pointer (-1: the mouse, else a touch's fingerId) as over UI or not; holds until changed or Reset.</summary>
        public static void SetPointerOverUI(bool over, int pointerId = -1)
        {
            EventSystem.SetPointerOver(pointerId, over);
        }

        /// <summary>Sets the world units one screen pixel spans in camera.ScreenToWorldPoint (1 by default).</summary>
        public static void SetScreenToWorldScale(Camera camera, float unitsPerPixel)
        {
            camera.unitsPerPixel = unitsPerPixel;
        }

        /// <summary>The trigger hashes the game set on this animator, oldest first.</summary>
        public static IReadOnlyList<int> AnimatorTriggers(Animator animator)
        {
            return animator.triggersSet;
        }

        /// <summary>A sprite asset, as a scene or asset would hold one.</summary>
        public static Sprite CreateSprite(string name)
        {
            return new Sprite { name = name };
        }
    }
}
