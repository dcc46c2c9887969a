using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A named polyline of a <see cref="SimMultiValueFunction"/>. The X and Y coordinates of the points are
    /// the function's axes, Z is the value of the Z layer the graph lies on
    /// </summary>
    public class SimMultiValueFunctionGraph
    {
        /// <summary>
        /// The name of the graph
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The points of the graph, ordered by increasing X
        /// </summary>
        public ReadOnlyCollection<SimPoint3D> Points { get; }

        /// <summary>
        /// Initializes a new instance of the SimMultiValueFunctionGraph class
        /// </summary>
        /// <param name="name">The name of the graph</param>
        /// <param name="points">The points of the graph (in any order, they are sorted by X)</param>
        public SimMultiValueFunctionGraph(string name, IEnumerable<SimPoint3D> points)
        {
            if (points == null)
                throw new ArgumentNullException(nameof(points));

            this.Name = name;
            this.Points = points.OrderBy(x => x.X).ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns the Y value of the graph at a X position by linear interpolation between the neighbouring points
        /// </summary>
        /// <param name="x">The X position</param>
        /// <returns>The interpolated Y value, or NaN when <paramref name="x"/> lies outside the graph</returns>
        public double GetValue(double x)
        {
            if (Points.Count == 0 || x < Points[0].X || x > Points[Points.Count - 1].X)
                return double.NaN;

            for (int i = 0; i < Points.Count - 1; i++)
            {
                var start = Points[i];
                var end = Points[i + 1];
                if (x <= end.X)
                {
                    if (end.X == start.X)
                        return start.Y;
                    return start.Y + (end.Y - start.Y) * (x - start.X) / (end.X - start.X);
                }
            }
            return Points[Points.Count - 1].Y;
        }

        /// <summary>
        /// Creates a copy of the graph
        /// </summary>
        /// <returns>A new graph with the same name and points</returns>
        public SimMultiValueFunctionGraph Clone()
        {
            return new SimMultiValueFunctionGraph(this.Name, this.Points);
        }
    }
}
