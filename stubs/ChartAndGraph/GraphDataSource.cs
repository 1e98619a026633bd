// Stand-in for the Graph and Chart plug-in's graph data source (ChartAndGraph; the plug-in is not available here).
using System;
using System.Collections.Generic;

namespace ChartAndGraph
{
    // Points kept per category, in the order they were added. Categories are those the chart holds:
    // the host declares them with AddCategory, as the scene's chart would; using any other throws.
    public class GraphDataSource
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly GraphChartBase chart;
        private readonly Dictionary<string, List<DoubleVector3>> categories = new Dictionary<string, List<DoubleVector3>>();
        private bool batching;

        internal GraphDataSource(GraphChartBase chart)
        {
            this.chart = chart;
        }

        // The x of a time: seconds since 1970-01-01 UTC (local and unspecified times are taken as local).
        public static double TimeToX(DateTime time)
        {
            return (time.ToUniversalTime() - Epoch).TotalSeconds;
        }

        // Host: declares a category the chart holds (nothing happens if it already does).
        public void AddCategory(string category)
        {
            if (!categories.ContainsKey(category))
            {
                categories.Add(category, new List<DoubleVector3>());
            }
        }

        // Host: the category's points, oldest first; null for an unknown category.
        public IReadOnlyList<DoubleVector3> GetPoints(string category)
        {
            List<DoubleVector3> points;
            return category != null && categories.TryGetValue(category, out points) ? points.AsReadOnly() : null;
        }

        public void ClearCategory(string category)
        {
            Points(category).Clear();
            Changed();
        }

        public void StartBatch()
        {
            batching = true;
        }

        public void EndBatch()
        {
            batching = false;
            chart.Redraw();
        }

        public void AddPointToCategory(string category, DateTime x, double y)
        {
            Points(category).Add(new DoubleVector3(TimeToX(x), y));
            Changed();
        }

        // The point is kept at once; slideTime only animates the drawing.
        public void AddPointToCategoryRealtime(string category, DateTime x, double y, double slideTime = 0)
        {
            AddPointToCategory(category, x, y);
        }

        public bool GetLastPoint(string category, out DoubleVector3 point)
        {
            IReadOnlyList<DoubleVector3> points = GetPoints(category);
            bool found = points != null && points.Count > 0;
            point = found ? points[points.Count - 1] : default(DoubleVector3);
            return found;
        }

        private List<DoubleVector3> Points(string category)
        {
            List<DoubleVector3> points;
            if (category == null || !categories.TryGetValue(category, out points))
            {
                throw new ArgumentException("Invalid category name: " + category);
            }
            return points;
        }

        private void Changed()
        {
            if (!batching)
            {
                chart.Redraw();
            }
        }
    }
}
