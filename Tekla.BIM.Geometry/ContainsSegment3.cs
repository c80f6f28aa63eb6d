using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Class of extensions used to determine whether <see cref="Segment3"/> instances contain instances
    /// of other geometric entities.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class ContainsSegment3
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
        public static bool Contains(this Segment3 segment, Vector3 point, GeometryTolerance? tolerance = null)
        {
            // This is the distance to the segment itself, not its line, so points beyond either
            // end fail.
            return tolerance.TolerableDistance(segment.DistanceTo(point), GeometryTolerance.ExactDistanceZero);
        }

        /// <summary>
        /// Determines whether a sement contains another segment, with the specified tolerance for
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
            this Segment3 segment,
            Segment3 otherSegment,
            GeometryTolerance? tolerance = null)
        {
            // Both ends inside this segment put the whole other segment inside it. For
            // (0,0,0)-(10,0,0), the segment (2,0,0)-(5,0,0) is contained, but (8,0,0)-(12,0,0) is
            // not.
            return
                segment.ParallelTo(otherSegment, tolerance)
                && segment.Contains(otherSegment.NegativeEnd, tolerance)
                && segment.Contains(otherSegment.PositiveEnd, tolerance);
        }
    }
}
