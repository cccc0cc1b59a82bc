// Stand-in for RSA's member stress results: the stress components of each bar and load case at
// points along the bar, put in by whoever plays the calculation (the example, the tests).
using System.Collections.Generic;
using System.Linq;

namespace RSAHost
{
    /// <summary>
    /// Stresses by bar number and load case, at relative positions from 0 to 1 along the bar.
    /// </summary>
    public class BarStresses
    {
        private readonly Dictionary<(int, int), SortedDictionary<double, Dictionary<string, double>>> points =
            new Dictionary<(int, int), SortedDictionary<double, Dictionary<string, double>>>();

        /// <summary>
        /// Puts the stress components of a bar in a load case at a position.
        /// </summary>
        public void SetPoint(int bar, int loadCase, double position, Dictionary<string, double> components)
        {
            if (!points.TryGetValue((bar, loadCase), out var barPoints))
            {
                barPoints = new SortedDictionary<double, Dictionary<string, double>>();
                points[(bar, loadCase)] = barPoints;
            }
            barPoints[position] = components;
        }

        /// <summary>
        /// The points of a bar in a load case by position; empty when it has no results.
        /// </summary>
        public SortedDictionary<double, Dictionary<string, double>> GetPoints(int bar, int loadCase)
        {
            return points.TryGetValue((bar, loadCase), out var barPoints) ? barPoints : new SortedDictionary<double, Dictionary<string, double>>();
        }

        /// <summary>
        /// The stress components at a position, linear between the points around it; empty when
        /// the bar has no results in that case.
        /// </summary>
        public Dictionary<string, double> GetComponentsAt(int bar, int loadCase, double position)
        {
            var barPoints = GetPoints(bar, loadCase);
            if (barPoints.Count == 0) return new Dictionary<string, double>();
            // Beyond the first or the last point, that point's values hold.
            var before = barPoints.LastOrDefault(item => item.Key <= position, barPoints.First());
            var after = barPoints.FirstOrDefault(item => item.Key >= position, barPoints.Last());
            double ratio = after.Key == before.Key ? 0 : (position - before.Key) / (after.Key - before.Key);
            return before.Value.ToDictionary(item => item.Key, item => item.Value + (after.Value[item.Key] - item.Value) * ratio);
        }
    }
}
