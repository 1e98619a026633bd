/*
 * Adds random values to a chart category in real time at a fixed delay, to exercise realtime
 * drawing without live data. BeginUpdate and EndUpdate start and stop a single coroutine, and
 * isUpdateOn is checked once per loop.
 */
using ChartAndGraph;
using System;
using System.Collections;
using UnityEngine;

namespace CryptoKing
{
    public class GraphTest : MonoBehaviour
    {
        [SerializeField] private bool runOnStart;
        [SerializeField] private GraphChart graph;
        private Coroutine updateGraph;

        [SerializeField] private bool isUpdateOn = true;

        [Space]
        [SerializeField] private string categoryName = "Bitcoin";

        [Space]
        [SerializeField] private float updateDelay = 3f;

        private void Start()
        {
            if (runOnStart)
                BeginUpdate();
        }

        public void BeginUpdate()
        {
            // Set before starting, since a loop that last saw false has already exited.
            isUpdateOn = true;
            // A running update is stopped first, so only one loop adds points.
            if (updateGraph != null)
                StopCoroutine(updateGraph);
            updateGraph = StartCoroutine(UpdateGraph());
        }

        public void EndUpdate()
        {
            isUpdateOn = false;
            // EndUpdate before BeginUpdate has no coroutine to stop.
            if (updateGraph != null)
                StopCoroutine(updateGraph);
        }

        private IEnumerator UpdateGraph()
        {
            while (isUpdateOn)
            {
                // A missing chart ends the loop; BeginUpdate must be called again after a chart is
                // assigned.
                if (graph == null)
                    yield break;

                // Random.Range with int arguments excludes the maximum, so values run from -300 to
                // 299; the last argument is the slide time.
                graph.DataSource.AddPointToCategoryRealtime(categoryName, DateTime.Now, UnityEngine.Random.Range(-300, 300), 0.5);
                yield return new WaitForSeconds(updateDelay);
            }
        }
    }
}
