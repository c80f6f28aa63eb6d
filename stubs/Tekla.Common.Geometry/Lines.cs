// Stand-in: part of a small working replacement of the outside geometry library; only the members
// that this project calls, written from those callers.
namespace Tekla.Common.Geometry
{
    using System;

    /// <summary>
    /// An infinite 2D line through Origin along Direction.
    /// </summary>
    public struct Line2
    {
        public Line2(Vector2 origin, Vector2 direction)
        {
            this.Origin = origin;
            this.Direction = direction;
        }

        public Vector2 Origin { get; private set; }

        public Vector2 Direction { get; private set; }
    }

    /// <summary>
    /// An infinite 3D line through Origin along Direction.
    /// </summary>
    public struct Line3
    {
        public Line3(Vector3 origin, UnitVector3 direction)
        {
            this.Origin = origin;
            this.Direction = direction;
        }

        public Vector3 Origin { get; private set; }

        public UnitVector3 Direction { get; private set; }

        public double DistanceTo(Vector3 point)
        {
            return (point - this.ClosestPointTo(point)).Length;
        }

        private Vector3 ClosestPointTo(Vector3 point)
        {
            return this.Origin + (this.Direction * this.Direction.Dot(point - this.Origin));
        }

        /// <summary>
        /// The point of this line nearest to the other line; for parallel lines, this line's origin.
        /// </summary>
        public Vector3 ClosestPointTo(Line3 other)
        {
            var cosine = this.Direction.Dot(other.Direction);
            var denominator = 1d - (cosine * cosine);
            if (denominator <= 0d)
            {
                return this.Origin;
            }

            var offset = this.Origin - other.Origin;
            var along = ((cosine * other.Direction.Dot(offset)) - this.Direction.Dot(offset)) / denominator;
            return this.Origin + (this.Direction * along);
        }
    }

    /// <summary>
    /// A half line from Origin along Direction.
    /// </summary>
    public struct Ray3
    {
        public Ray3(Vector3 origin, UnitVector3 direction)
        {
            this.Origin = origin;
            this.Direction = direction;
        }

        public Vector3 Origin { get; private set; }

        public UnitVector3 Direction { get; private set; }
    }

    /// <summary>
    /// A 2D segment: Origin is its middle, Extent half its length, Direction the unit vector from
    /// NegativeEnd to PositiveEnd.
    /// </summary>
    public struct Segment2
    {
        public Segment2(Vector2 negativeEnd, Vector2 positiveEnd)
        {
            this.NegativeEnd = negativeEnd;
            this.PositiveEnd = positiveEnd;
        }

        public Vector2 NegativeEnd { get; private set; }

        public Vector2 PositiveEnd { get; private set; }

        public Vector2 Origin
        {
            get { return (this.NegativeEnd + this.PositiveEnd) * 0.5; }
        }

        public double Extent
        {
            get { return (this.PositiveEnd - this.NegativeEnd).Length / 2d; }
        }

        /// <summary>
        /// A zero vector for a segment whose ends coincide.
        /// </summary>
        public Vector2 Direction
        {
            get
            {
                var span = this.PositiveEnd - this.NegativeEnd;
                var length = span.Length;
                return length > 0d ? span * (1d / length) : new Vector2();
            }
        }
    }

    /// <summary>
    /// A 3D segment: Origin is its middle, Extent half its length, Direction the unit vector from
    /// NegativeEnd to PositiveEnd.
    /// </summary>
    public struct Segment3
    {
        public Segment3(Vector3 negativeEnd, Vector3 positiveEnd)
        {
            this.NegativeEnd = negativeEnd;
            this.PositiveEnd = positiveEnd;
        }

        public Vector3 NegativeEnd { get; private set; }

        public Vector3 PositiveEnd { get; private set; }

        public Vector3 Origin
        {
            get { return (this.NegativeEnd + this.PositiveEnd) * 0.5; }
        }

        public double Extent
        {
            get { return (this.PositiveEnd - this.NegativeEnd).Length / 2d; }
        }

        /// <summary>
        /// A default direction for a segment whose ends coincide.
        /// </summary>
        public UnitVector3 Direction
        {
            get
            {
                UnitVector3 direction;
                (this.PositiveEnd - this.NegativeEnd).TryGetNormalized(out direction);
                return direction;
            }
        }
    }

    /// <summary>
    /// The plane of points p with Normal·p = Constant.
    /// </summary>
    public struct Plane3
    {
        public Plane3(UnitVector3 normal, Vector3 point)
        {
            this.Normal = normal;
            this.Constant = normal.Dot(point);
        }

        public UnitVector3 Normal { get; private set; }

        public double Constant { get; private set; }

        public double DistanceTo(Vector3 point)
        {
            return Math.Abs(this.Normal.Dot(point) - this.Constant);
        }

        public Vector3 ClosestPointTo(Vector3 point)
        {
            return point - (this.Normal * (this.Normal.Dot(point) - this.Constant));
        }
    }
}
