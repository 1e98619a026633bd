/*
 * Asset holding two integers set in the inspector, an interval length in days and a number of
 * intervals, exposed through read-only properties.
 */
using UnityEngine;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Graph Detail")]
    public class GraphDetail : ScriptableObject
    {
        [SerializeField]
        private int intervalInDays;
        [SerializeField]
        private int intervalCount;

        public int IntervalInDays
        {
            get { return intervalInDays; }
        }

        public int IntervalCount
        {
            get { return intervalCount; }
        }
    }
}
