/*
 * Serializable achievement entry. SetProgress clamps the value to 0–100 (so -5 is stored as 0),
 * clears isSynced, and raises OnItemUpdated. OnProgressUpdated is the callback for a Play Games
 * report: it sets isSynced from the result and notifies listeners again.
 */
using System;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [Serializable]
    public class AchievementsItem
    {
        public event Action<bool> OnItemUpdated;

        public string id;

        [Range(0, 100)]
        public double progress;

        public bool isSynced;

        public bool IsComplete
        {
            get
            {
                return progress >= 100;
            }
        }

        public void SetProgress(double progress)
        {
            this.progress = progress.Clamp(0d, 100d);
            isSynced = false;

            if (OnItemUpdated != null)
            {
                OnItemUpdated(IsComplete);
            }
        }

        public void OnProgressUpdated(bool success)
        {
            isSynced = success;

            if (OnItemUpdated != null)
            {
                OnItemUpdated(IsComplete);
            }
        }
    }
}
