using System;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Reading a value off a curve given as points.
    /// </summary>
    public static class CurveInterpolation
    {
        /// <summary>
        /// The curve's y at x. The points (xs[i], ys[i]) are taken in order of x; between two
        /// points y is interpolated linearly, and beyond the first or last point it is
        /// extrapolated along the nearest segment. A curve of one point gives its y everywhere.
        /// </summary>
        public static double GetInterpolationDatum(double[] xs, double[] ys, double x)
        {
            int count = Math.Min(xs.Length, ys.Length);
            int[] order = Enumerable.Range(0, count).OrderBy(i => xs[i]).ToArray();
            if (count == 1)
            {
                return ys[order[0]];
            }
            // The segment that holds x, or the end segment nearest to it.
            int k = 1;
            while (k < count - 1 && x > xs[order[k]])
            {
                k++;
            }
            double x0 = xs[order[k - 1]];
            double x1 = xs[order[k]];
            double y0 = ys[order[k - 1]];
            double y1 = ys[order[k]];
            if (x1 == x0)
            {
                return y1;
            }
            return y0 + (y1 - y0) * (x - x0) / (x1 - x0);
        }
    }
}
