/*
 * Appends live rates to a chart category in real time. The first value also adds a point of the
 * same value timeToAdd seconds from now, so the line starts as a flat segment instead of a lone
 * point. latestValue holds the last value added or set through UpdateLatestValue.
 */
using ChartAndGraph;
using System;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class LiveGraphController : MonoBehaviour
    {
        [SerializeField] private GraphChart graph;

        [Header("Graph Required Fields")]
        [SerializeField] private string categoryName = "Bitcoin";

        [Header("Graph Settings")]
        [SerializeField] private float slideTime = 0.5f;

        [Space]
        [SerializeField] private float timeToAdd = -80f;

        [Space]
        [SerializeField] private float latestValue;
        /// <summary>
        /// Serialized and not reset by ClearGraph, so values added after a clear get no starting
        /// point.
        /// </summary>
        [SerializeField] private bool initialPointAdded;

        private Coroutine updateGraph;

        public void AddToGraph(GraphData graphData)
        {
            if (graph == null)
                return;

            // Only the entry's Rate is drawn, and it is placed at DateTime.Now.
            AddToGraph(graphData.Rate);
        }

        public void AddToGraph(float value)
        {
            if (graph == null)
                return;

            if (!initialPointAdded)
            {
                AddInitialPoint(value);
                initialPointAdded = true;
            }

            graph.DataSource.AddPointToCategoryRealtime(categoryName, DateTime.Now, value, slideTime);
            latestValue = value;
        }

        public void AddInitialPoint(float value)
        {
            // Example: timeToAdd -80 places the point 80 seconds before now.
            DateTime startingSlideTime = DateTime.Now.AddSeconds(timeToAdd);

            graph.DataSource.AddPointToCategory(categoryName, startingSlideTime, value);
        }

        public void UpdateLatestValue(float value)
        {
            latestValue = value;
        }

        public void ClearGraph()
        {
            graph.DataSource.ClearCategory(categoryName);
        }
    }
}
