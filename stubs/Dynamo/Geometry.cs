// Stand-in for Dynamo's geometry library (Autodesk.DesignScript.Geometry): only the points and
// lines that the nodes take, with the members that the code calls. No replication, no rendering.
using System;

namespace Autodesk.DesignScript.Geometry
{
    /// <summary>
    /// A point in space.
    /// </summary>
    public class Point
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        /// <summary>
        /// Creates a point by its coordinates.
        /// </summary>
        public static Point ByCoordinates(double x, double y, double z)
        {
            return new Point() { X = x, Y = y, Z = z };
        }
    }

    /// <summary>
    /// A straight line between two points.
    /// </summary>
    public class Line
    {
        public Point StartPoint { get; private set; }
        public Point EndPoint { get; private set; }

        /// <summary>
        /// The distance between the two ends.
        /// </summary>
        public double Length
        {
            get
            {
                double dx = EndPoint.X - StartPoint.X;
                double dy = EndPoint.Y - StartPoint.Y;
                double dz = EndPoint.Z - StartPoint.Z;
                return Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }
        }

        /// <summary>
        /// Creates a line between two points; two equal points give a line of zero length.
        /// </summary>
        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint)
        {
            return new Line() { StartPoint = startPoint, EndPoint = endPoint };
        }
    }
}
