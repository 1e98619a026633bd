/*
 * Temporarily reparents a list of RectTransforms under another transform, by default this one, and
 * later moves them back to the parents recorded at that time. MaskObjects can also show this
 * object and its UIElement, and UnmaskObjects can hide them again. oldParents is index-aligned
 * with objectsToMask, so both lists keep the same order between the calls.
 */
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;

namespace CryptoKing
{
    public class UISpriteMasker : MonoBehaviour
    {
        public List<RectTransform> objectsToMask;

        public List<RectTransform> oldParents;

        public UIElement element;



        public void MaskObjects (bool enableObject = true) => this.MaskObjects (this.transform, enableObject);

        public void MaskObjects (Transform newParent, bool enableObject = true)
        {
            if (enableObject)
            {
                this.element.Show (false);
                this.gameObject.SetActive (true);
            }

            // Cleared first, so a second MaskObjects call without an unmask records the mask
            // parent as the old parent.
            this.oldParents.Clear ();
            for (int i = 0; i < this.objectsToMask.Count; i++)
            {
                // Each parent is stored at the same index as its object, which UnmaskObjects
                // relies on.
                RectTransform parent = this.objectsToMask [i].parent.GetComponent<RectTransform> ();
                this.oldParents.Add (parent);
                this.objectsToMask [i].gameObject.SetActive (false);
                // SetParent with one argument keeps each object's world position, so it stays in
                // place on screen while moving in the hierarchy.
                this.objectsToMask [i].SetParent (newParent);
                this.objectsToMask [i].gameObject.SetActive (true);
            }
        }

        /// <summary>
        /// Returns the objects that MaskObjects moved; objects added since, or before any mask call,
        /// stay where they are.
        /// </summary>
        public void UnmaskObjects (bool disableObject = true)
        {
            if (disableObject)
            {
                this.gameObject.SetActive (false);
                this.element.Hide (false);
            }

            for (int i = 0; i < this.oldParents.Count; i++)
            {
                this.objectsToMask[i].gameObject.SetActive (false);
                this.objectsToMask[i].SetParent (this.oldParents[i].transform);
                this.objectsToMask[i].gameObject.SetActive (true);
            }
        }

        /// <summary>
        /// Moves masked objects back without toggling this object or its element, then forgets both
        /// lists.
        /// </summary>
        public void ClearObjects ()
        {
            this.UnmaskObjects (false);
            this.objectsToMask.Clear ();
            this.oldParents.Clear ();
        }

        public void AddObjectsToMask (RectTransform [] obj, bool clearList = false)
        {
            if (clearList)
                this.ClearObjects ();

            // Added objects are not moved until the next MaskObjects call.
            this.objectsToMask.AddRange (obj);
        }

        public void AddObjectToMask (RectTransform obj, bool clearList = false)
        {
            if (clearList)
                this.ClearObjects ();

            this.objectsToMask.Add (obj);
        }
    }
}
