/*
 * Pins a RectTransform marker to the newest point of a chart category and keeps it there when the
 * chart redraws. AddMarker reads the last point in data space and stores it in markedPoint.
 * Redraw, hooked to the chart's OnRedraw, maps that stored point to world space again, so the
 * marker stays on the same data point rather than moving to newer ones. With followYposOnly set,
 * the marker moves only vertically and keeps its own x and z.
 */
using UnityEngine;
using ChartAndGraph;

namespace CryptoKing
{
    public class MarkerController : MonoBehaviour
    {
        public GraphChartBase graph;
        public RectTransform marker;

        public DoubleVector3 markedPoint;
        public bool isEnabled;

        public string categoryName = "Bitcoin";
        public bool followYposOnly = true;

        private void Start()
        {
            if (graph != null)
            {
                // The listener is added only if a chart is set at Start; a chart assigned later is
                // not followed.
                graph.OnRedraw.AddListener(Redraw);
            }
        }
        public void AddMarker()
        {
            if (graph == null)
                return;

            // isEnabled becomes true even when the category has no points, and markedPoint then
            // keeps its earlier value for Redraw.
            isEnabled = true;
            DoubleVector3 pointPos;

            // Get and set the latest point value
            if (graph.DataSource.GetLastPoint(categoryName, out pointPos))
            {
                Vector3 worldPos;

                // If the point can't be mapped or no marker is set, the marker is left where it
                // is, but markedPoint below is still updated.
                if (graph.PointToWorldSpace(out worldPos, pointPos.x, pointPos.y, categoryName) && marker != null)
                {
                    // Set marker's position
                    marker.gameObject.SetActive(true);

                    if (followYposOnly)
                    {
                        marker.transform.position = new Vector3(marker.transform.position.x, worldPos.y, marker.transform.position.z);
                    }
                    else
                    {
                        marker.transform.position = worldPos;
                    }
                }

                markedPoint = pointPos;
            }
        }

        public void RemoveMarker()
        {
            isEnabled = false;

            if (marker != null)
            {
                marker.gameObject.SetActive(false);
            }
        }

        public void ToggleMarker()
        {
            if (isEnabled)
            {
                RemoveMarker();
            }
            else
            {
                AddMarker();
            }
        }

        private void Redraw()
        {
            if (!isEnabled) // Cancel if marker is not enabled
                return;

            // Update the marker position with the latest point value
            Vector3 worldPos;

            // Redraw only moves the marker and never activates it.
            if (graph.PointToWorldSpace(out worldPos, markedPoint.x, markedPoint.y, categoryName) && marker != null)
            {
                // Update marker's position
                if (followYposOnly)
                {
                    marker.transform.position = new Vector3(marker.transform.position.x, worldPos.y, marker.transform.position.z);
                }
                else
                {
                    marker.transform.position = worldPos;
                }
            }
        }

    } // MarkerController class
}
