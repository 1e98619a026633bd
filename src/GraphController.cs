/*
 * Draws a list of HistoricalGraphData into one category of a ChartAndGraph GraphChart, with
 * timestamps on x and rates on y. Each method returns without effect when no chart is assigned.
 * UpdateGraph's signature matches UnityEventHistGraphData.
 */
using UnityEngine;
using ChartAndGraph;
using System.Collections.Generic;

namespace CryptoKing
{
    public class GraphController : MonoBehaviour
    {
        [SerializeField] private GraphChart graph;

        [Header("Graph Required Fields")]
        [SerializeField] private string categoryName = "Default";

        public void UpdateGraph(List<HistoricalGraphData> graphDataCollection)
        {
            if (graph == null)
                return;

            // Clearing first makes repeated updates replace the category's points rather than add
            // to them.
            graph.DataSource.ClearCategory(categoryName);

            for (int i = 0; i < graphDataCollection.Count; i++)
            {
                AddToGraph(graphDataCollection[i]);
            }
        }

        public void AddToGraph(HistoricalGraphData graphData)
        {
            if (graph == null)
                return;

            // Each point is wrapped in its own batch, so UpdateGraph runs one batch per list
            // entry.
            graph.DataSource.StartBatch();
            graph.DataSource.AddPointToCategory(categoryName, graphData.timeStamp, graphData.Rate);
            graph.DataSource.EndBatch();
        }

        public void ClearGraph()
        {
            if (graph == null)
                return;

            graph.DataSource.ClearCategory(categoryName);
        }
    }
}
