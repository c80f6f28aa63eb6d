// Stand-in: a plain stand-in of the host's point type and its conversion from the geometry library's vector.
namespace Tekla.Structures.Geometry3d
{
    using Tekla.Common.Geometry;

    public class Point
    {
        public Point(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }

    public static class VectorExtensions
    {
        public static Point ToPoint(this Vector3 vector)
        {
            return new Point(vector.X, vector.Y, vector.Z);
        }
    }
}
