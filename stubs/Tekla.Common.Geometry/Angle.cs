// Stand-in: part of a small working replacement of the outside geometry library; only the members
// that this project calls, written from those callers.
namespace Tekla.Common.Geometry
{
    using System;

    /// <summary>
    /// An angle, held in radians.
    /// </summary>
    public struct Angle
    {
        public static readonly Angle Zero = new Angle(0d);

        public static readonly Angle Quadrant = new Angle(Math.PI / 2);

        public static readonly Angle HalfCircle = new Angle(Math.PI);

        public static readonly Angle FullCircle = new Angle(2 * Math.PI);

        private readonly double radians;

        private Angle(double radians)
        {
            this.radians = radians;
        }

        public double Radians
        {
            get { return this.radians; }
        }

        public double Degrees
        {
            get { return this.radians * 180d / Math.PI; }
        }

        public static Angle FromRadians(double radians)
        {
            return new Angle(radians);
        }

        public static Angle operator +(Angle a, Angle b)
        {
            return new Angle(a.radians + b.radians);
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return new Angle(a.radians - b.radians);
        }

        /// <summary>
        /// The remainder keeps the sign of the left angle, as for doubles.
        /// </summary>
        public static Angle operator %(Angle a, Angle b)
        {
            return new Angle(a.radians % b.radians);
        }

        public static bool operator <(Angle a, Angle b)
        {
            return a.radians < b.radians;
        }

        public static bool operator >(Angle a, Angle b)
        {
            return a.radians > b.radians;
        }
    }

    /// <summary>
    /// A 4 by 4 matrix, indexed [row, column]; a new one is the identity.
    /// </summary>
    public sealed class Matrix4
    {
        private readonly double[,] values = new double[4, 4];

        public Matrix4()
        {
            for (int i = 0; i < 4; i++)
            {
                this.values[i, i] = 1d;
            }
        }

        public double this[int row, int column]
        {
            get { return this.values[row, column]; }
            set { this.values[row, column] = value; }
        }

        /// <summary>
        /// Multiplies the vector as a column vector.
        /// </summary>
        public static Vector4 operator *(Matrix4 matrix, Vector4 vector)
        {
            var v = new[] { vector.X, vector.Y, vector.Z, vector.W };
            var result = new double[4];
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    result[row] += matrix[row, column] * v[column];
                }
            }

            return new Vector4(result[0], result[1], result[2], result[3]);
        }
    }
}
