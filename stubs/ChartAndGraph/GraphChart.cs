// Stand-in for the Graph and Chart plug-in's graph chart (ChartAndGraph; the plug-in is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ChartAndGraph
{
    // A point in chart space: x is a time in seconds (GraphDataSource.TimeToX), y the value.
    [Serializable]
    public struct DoubleVector3
    {
        public double x;
        public double y;
        public double z;

        public DoubleVector3(double x, double y, double z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public abstract class GraphChartBase : MonoBehaviour
    {
        // Raised after each change of the data, or once at EndBatch while batching.
        public UnityEvent OnRedraw = new UnityEvent();

        [NonSerialized] private GraphDataSource dataSource;

        public GraphDataSource DataSource
        {
            get { return dataSource ?? (dataSource = new GraphDataSource(this)); }
        }

        // Plain linear mapping: world = transform.position + (x - x0, y, 0), where x0 is the x of the
        // category's first point (0 while it has none). False for an unknown category.
        public bool PointToWorldSpace(out Vector3 result, double x, double y, string category)
        {
            result = Vector3.zero;
            IReadOnlyList<DoubleVector3> points = DataSource.GetPoints(category);
            if (points == null)
            {
                return false;
            }
            double x0 = points.Count > 0 ? points[0].x : 0;
            result = transform.position + new Vector3((float)(x - x0), (float)y, 0f);
            return true;
        }

        internal void Redraw()
        {
            if (OnRedraw != null)
            {
                OnRedraw.Invoke();
            }
        }
    }

    public class GraphChart : GraphChartBase
    {
    }
}
