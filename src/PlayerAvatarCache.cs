/*
 * Keeps avatar textures keyed by user ID in a ScriptableObject asset, so every component that
 * references the same asset shares one in-memory cache.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CryptoKing
{
    /// <summary>
    /// Cache the Friends' avatar if already loaded to avoid repeated loading
    /// </summary>
    [CreateAssetMenu (menuName = "Crypto King/Social/Avatar Cache")]
    public class PlayerAvatarCache : ScriptableObject
    {
        private Dictionary<string, Texture2D> avatarDictionary = new Dictionary<string, Texture2D> ();

        /// <summary>
        /// Throws KeyNotFoundException for an unknown ID; callers check ContainsKey first.
        /// </summary>
        public Texture2D this [string userID]
        {
            get { return this.avatarDictionary [userID]; }
        }

        public bool ContainsKey (string userID)
        {
            return this.avatarDictionary.ContainsKey (userID);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the ID is already present.
        /// </summary>
        public void Add (string userID, Texture2D value)
        {
            this.avatarDictionary.Add (userID, value);
        }

        public void Remove (string userID)
        {
            this.avatarDictionary.Remove (userID);
        }
    }
}
