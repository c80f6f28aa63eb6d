using System;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Class of extensions used to determine whether <see cref="Segment2"/> instances contain instances
    /// of other geometric entities.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class ContainsSegment2
    {
        /// <summary>
        /// Determines whether a segment contains a vector, with the specified tolerance for error.
        /// </summary>
        /// <param name="segment">
        /// The segment to evaluate against the vector.
        /// </param>
        /// <param name="point">
        /// The vector to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the segment contains the vector; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(this Segment2 segment, Vector2 point, GeometryTolerance? tolerance = null)
        {
            // First require the point to be on the infinite line; the end distances below then
            // confine it to the segment span.
            double distance = point.DistanceTo(segment.AsLine2());
            if (tolerance.TolerableDistance(distance, GeometryTolerance.ExactDistanceZero))
            {
                // A point on the line lies between the ends when neither end is farther away than
                // the segment length. On a segment from 0 to 10, point 4 gives 4 and 6 and passes,
                // while point 12 lies 12 from the negative end and fails.
                double toNegativeEnd = (segment.NegativeEnd - point).Length;
                double toPositiveEnd = (segment.PositiveEnd - point).Length;
                double length = segment.Length();
                return toNegativeEnd.LessOrEqual(tolerance, length) && toPositiveEnd.LessOrEqual(tolerance, length);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether a segment contains another segment, with the specified tolerance for
        /// error.
        /// </summary>
        /// <param name="segment">
        /// The segment to evaluate against another segment.
        /// </param>
        /// <param name="otherSegment">
        /// The segment to compare.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the segment contains the other segment; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(
            this Segment2 segment,
            Segment2 otherSegment,
            GeometryTolerance? tolerance = null)
        {
            // The absolute dot product near 1 accepts segments running in either direction. Both
            // ends must then lie on this segment.
            return tolerance.TolerableAngle(Math.Abs(segment.Direction.Dot(otherSegment.Direction)), GeometryTolerance.ExactDotStraight) &&
                segment.Contains(otherSegment.NegativeEnd, tolerance) && 
                segment.Contains(otherSegment.PositiveEnd, tolerance);
        }
    }
}
