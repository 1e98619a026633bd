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
            isUpdateOn = true;
            // If BeginUpdate is called twice, the first coroutine keeps its loop, since only the
            // last handle is kept.
            updateGraph = StartCoroutine(UpdateGraph());
        }

        public void EndUpdate()
        {
            isUpdateOn = false;
            // EndUpdate before BeginUpdate passes a null handle to StopCoroutine.
            StopCoroutine(updateGraph);
        }

        private IEnumerator UpdateGraph()
        {
            while (isUpdateOn)
            {
                // Checked on each pass, so destroying the chart ends the loop instead of throwing.
                if (graph == null)
                    yield break;

                // Adds random test values between -300 and 299 with a fixed slide time of 0.5
                // seconds.
                graph.DataSource.AddPointToCategoryRealtime(categoryName, DateTime.Now, UnityEngine.Random.Range(-300, 300), 0.5);
                yield return new WaitForSeconds(updateDelay);
            }
        }
    }
}
