// Stand-in: part of a small working replacement of the outside geometry library; only the members
// that this project calls, written from those callers.
namespace Tekla.Common.Geometry
{
    using System;

    /// <summary>
    /// A 2D point or vector with settable components.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public double X;

        public double Y;

        public Vector2(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double SquaredLength
        {
            get { return this.Dot(this); }
        }

        public double Length
        {
            get { return Math.Sqrt(this.SquaredLength); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.X, -a.Y);
        }

        public static Vector2 operator *(Vector2 a, double scalar)
        {
            return new Vector2(a.X * scalar, a.Y * scalar);
        }

        public double Dot(Vector2 other)
        {
            return (this.X * other.X) + (this.Y * other.Y);
        }

        /// <summary>
        /// The vector turned a quarter circle clockwise: (x, y) gives (y, -x).
        /// </summary>
        public Vector2 Perpendicular()
        {
            return new Vector2(this.Y, -this.X);
        }

        /// <summary>
        /// The distance from this point to the infinite line.
        /// </summary>
        public double DistanceTo(Line2 line)
        {
            var offset = this - line.Origin;
            return Math.Abs((offset.X * line.Direction.Y) - (offset.Y * line.Direction.X)) / line.Direction.Length;
        }

        public bool Equals(Vector2 other)
        {
            return this.X.Equals(other.X) && this.Y.Equals(other.Y);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this.Equals((Vector2)obj);
        }

        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ (this.Y.GetHashCode() * 397);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", this.X, this.Y);
        }
    }

    /// <summary>
    /// A 3D point or vector with settable components.
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public static readonly Vector3 Zero = new Vector3(0, 0, 0);

        public double X;

        public double Y;

        public double Z;

        public Vector3(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double SquaredLength
        {
            get { return this.Dot(this); }
        }

        public double Length
        {
            get { return Math.Sqrt(this.SquaredLength); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.X, -a.Y, -a.Z);
        }

        public static Vector3 operator *(Vector3 a, double scalar)
        {
            return new Vector3(a.X * scalar, a.Y * scalar, a.Z * scalar);
        }

        public static Vector3 operator *(double scalar, Vector3 a)
        {
            return a * scalar;
        }

        public static Vector3 operator /(Vector3 a, double divisor)
        {
            return new Vector3(a.X / divisor, a.Y / divisor, a.Z / divisor);
        }

        public double Dot(Vector3 other)
        {
            return (this.X * other.X) + (this.Y * other.Y) + (this.Z * other.Z);
        }

        internal Vector3 Cross(Vector3 other)
        {
            return new Vector3(
                (this.Y * other.Z) - (this.Z * other.Y),
                (this.Z * other.X) - (this.X * other.Z),
                (this.X * other.Y) - (this.Y * other.X));
        }

        /// <summary>
        /// Gives false, and a default direction, for a vector too short to have a direction.
        /// </summary>
        public bool TryGetNormalized(out UnitVector3 normalized)
        {
            var length = this.Length;
            if (length <= UnitVector3.MinimumLength || double.IsNaN(length) || double.IsInfinity(length))
            {
                normalized = default(UnitVector3);
                return false;
            }

            normalized = new UnitVector3(this / length);
            return true;
        }

        /// <exception cref="InvalidOperationException">The vector is too short to have a direction.</exception>
        public UnitVector3 GetNormalized()
        {
            UnitVector3 normalized;
            if (!this.TryGetNormalized(out normalized))
            {
                throw new InvalidOperationException("A zero vector cannot be normalized.");
            }

            return normalized;
        }

        public bool TryGetUnitCross(Vector3 other, out UnitVector3 cross)
        {
            return this.Cross(other).TryGetNormalized(out cross);
        }

        public bool Equals(Vector3 other)
        {
            return this.X.Equals(other.X) && this.Y.Equals(other.Y) && this.Z.Equals(other.Z);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && this.Equals((Vector3)obj);
        }

        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ (this.Y.GetHashCode() * 397) ^ (this.Z.GetHashCode() * 7919);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", this.X, this.Y, this.Z);
        }
    }

    /// <summary>
    /// A 4D vector, used for homogeneous coordinates.
    /// </summary>
    public struct Vector4
    {
        public double X;

        public double Y;

        public double Z;

        public double W;

        public Vector4(double x, double y, double z, double w)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.W = w;
        }
    }

    /// <summary>
    /// A direction: a 3D vector of length one.
    /// </summary>
    public struct UnitVector3 : IEquatable<UnitVector3>
    {
        internal const double MinimumLength = 1E-12;

        public static readonly UnitVector3 UnitX = new UnitVector3(1, 0, 0);

        public static readonly UnitVector3 UnitY = new UnitVector3(0, 1, 0);

        public static readonly UnitVector3 UnitZ = new UnitVector3(0, 0, 1);

        private readonly double x;
        private readonly double y;
        private readonly double z;

        /// <summary>
        /// Normalizes the given components.
        /// </summary>
        /// <exception cref="ArgumentException">The components give a zero vector.</exception>
        public UnitVector3(double x, double y, double z)
        {
            UnitVector3 normalized;
            if (!new Vector3(x, y, z).TryGetNormalized(out normalized))
            {
                throw new ArgumentException("A direction cannot be made of a zero vector.");
            }

            this = normalized;
        }

        /// <summary>
        /// Takes a vector that already has length one.
        /// </summary>
        internal UnitVector3(Vector3 normalized)
        {
            this.x = normalized.X;
            this.y = normalized.Y;
            this.z = normalized.Z;
        }

        public double X
        {
            get { return this.x; }
        }

        public double Y
        {
            get { return this.y; }
        }

        public double Z
        {
            get { return this.z; }
        }

        public static implicit operator Vector3(UnitVector3 direction)
        {
            return new Vector3(direction.x, direction.y, direction.z);
        }

        public static UnitVector3 operator -(UnitVector3 direction)
        {
            return new UnitVector3(-(Vector3)direction);
        }

        public static Vector3 operator *(UnitVector3 direction, double scalar)
        {
            return (Vector3)direction * scalar;
        }

        public static Vector3 operator *(double scalar, UnitVector3 direction)
        {
            return (Vector3)direction * scalar;
        }

        public double Dot(Vector3 other)
        {
            return ((Vector3)this).Dot(other);
        }

        /// <exception cref="InvalidOperationException">The directions are parallel.</exception>
        public UnitVector3 UnitCross(UnitVector3 other)
        {
            return ((Vector3)this).Cross(other).GetNormalized();
        }

        /// <summary>
        /// The angle between the two directions, from zero to a half circle.
        /// </summary>
        public Angle AngleTo(UnitVector3 other)
        {
            return Angle.FromRadians(Math.Acos(Math.Max(-1d, Math.Min(1d, this.Dot(other)))));
        }

        /// <summary>
        /// Turns this direction about the axis by the angle, counterclockwise when the axis points at the viewer.
        /// </summary>
        public UnitVector3 Rotate(Angle angle, UnitVector3 axis)
        {
            double cos = Math.Cos(angle.Radians), sin = Math.Sin(angle.Radians);
            Vector3 v = this, k = axis;
            return ((v * cos) + (k.Cross(v) * sin) + (k * (k.Dot(v) * (1d - cos)))).GetNormalized();
        }

        public UnitVector3 AbsoluteComponents()
        {
            return new UnitVector3(new Vector3(Math.Abs(this.x), Math.Abs(this.y), Math.Abs(this.z)));
        }

        public bool Equals(UnitVector3 other)
        {
            return ((Vector3)this).Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is UnitVector3 && this.Equals((UnitVector3)obj);
        }

        public override int GetHashCode()
        {
            return ((Vector3)this).GetHashCode();
        }

        public override string ToString()
        {
            return ((Vector3)this).ToString();
        }
    }
}
