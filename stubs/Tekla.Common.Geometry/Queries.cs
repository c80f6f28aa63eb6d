// Stand-in: part of a small working replacement of the outside geometry library; only the members
// that this project calls, written from those callers.
namespace Tekla.Common.Geometry
{
    using System;

    public static class DistanceVector3
    {
        public static double DistanceTo(this Vector3 point, Vector3 other)
        {
            return (point - other).Length;
        }
    }

    public static class DistanceSegment3
    {
        public static double DistanceTo(this Segment3 segment, Vector3 point)
        {
            var span = segment.PositiveEnd - segment.NegativeEnd;
            var squaredLength = span.SquaredLength;
            var along = squaredLength > 0d ? Clamp(span.Dot(point - segment.NegativeEnd) / squaredLength) : 0d;
            return (segment.NegativeEnd + (span * along) - point).Length;
        }

        /// <summary>
        /// The shortest distance between any point of one segment and any point of the other.
        /// </summary>
        public static double DistanceTo(this Segment3 segment, Segment3 other)
        {
            var d1 = segment.PositiveEnd - segment.NegativeEnd;
            var d2 = other.PositiveEnd - other.NegativeEnd;
            var r = segment.NegativeEnd - other.NegativeEnd;
            double a = d1.SquaredLength, e = d2.SquaredLength, f = d2.Dot(r);
            if (a <= 0d)
            {
                return other.DistanceTo(segment.NegativeEnd);
            }

            if (e <= 0d)
            {
                return segment.DistanceTo(other.NegativeEnd);
            }

            double b = d1.Dot(d2), c = d1.Dot(r);
            var denominator = (a * e) - (b * b);

            // For parallel segments any start on the first one works; the clamping below finds the rest.
            var s = denominator > 0d ? Clamp(((b * f) - (c * e)) / denominator) : 0d;
            var t = ((b * s) + f) / e;
            if (t < 0d)
            {
                t = 0d;
                s = Clamp(-c / a);
            }
            else if (t > 1d)
            {
                t = 1d;
                s = Clamp((b - c) / a);
            }

            return (segment.NegativeEnd + (d1 * s) - (other.NegativeEnd + (d2 * t))).Length;
        }

        private static double Clamp(double value)
        {
            return Math.Max(0d, Math.Min(1d, value));
        }
    }

    /// <summary>
    /// Where a plane crosses a segment, ray or line; null where it does not.
    /// </summary>
    public static class IntersectionPlane3
    {
        public static Vector3? IntersectionWith(this Plane3 plane, Segment3 segment)
        {
            double along;
            var span = segment.PositiveEnd - segment.NegativeEnd;
            return TryGetCrossing(plane, segment.NegativeEnd, span, out along) && along >= 0d && along <= 1d
                ? segment.NegativeEnd + (span * along)
                : (Vector3?)null;
        }

        public static Vector3? IntersectionWith(this Plane3 plane, Ray3 ray)
        {
            double along;
            return TryGetCrossing(plane, ray.Origin, ray.Direction, out along) && along >= 0d
                ? ray.Origin + (ray.Direction * along)
                : (Vector3?)null;
        }

        public static Vector3? IntersectionWith(this Plane3 plane, Line3 line)
        {
            double along;
            return TryGetCrossing(plane, line.Origin, line.Direction, out along)
                ? line.Origin + (line.Direction * along)
                : (Vector3?)null;
        }

        /// <summary>
        /// Solves Normal·(start + along·span) = Constant; false when the span runs parallel to the plane.
        /// </summary>
        private static bool TryGetCrossing(Plane3 plane, Vector3 start, Vector3 span, out double along)
        {
            var rate = plane.Normal.Dot(span);
            along = rate != 0d ? (plane.Constant - plane.Normal.Dot(start)) / rate : 0d;
            return rate != 0d;
        }
    }
}
