using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Class of extensions used to determine whether <see cref="Line3"/> instances contain instances
    /// of other geometric entities.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class ContainsLine3
    {
        /// <summary>
        /// Determines whether a <see cref="Line3"/> contains a <see cref="Vector3"/>, with the specified tolerance for
        /// error.
        /// </summary>
        /// <param name="line"> 
        /// The line to evaluate against the vector.
        /// </param>
        /// <param name="point"> 
        /// The vector to evaluate.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the line contains the vector; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(this Line3 line, Vector3 point, GeometryTolerance? tolerance = null)
        {
            // Containment means the distance to the infinite line is within tolerance of zero, so
            // there are no end limits.
            return tolerance.TolerableDistance(line.DistanceTo(point), GeometryTolerance.ExactDistanceZero);
        }

        /// <summary>
        /// Determines whether a <see cref="Line3"/> contains a <see cref="Segment3"/>, with the specified
        /// tolerance for error.
        /// </summary>
        /// <param name="line"> 
        /// The line to evaluate against the segment.
        /// </param>
        /// <param name="segment"> 
        /// The segment to compare.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the line contains the segment;  otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(this Line3 line, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Both tests are needed. A parallel segment may sit off the line, and one point on the
            // line does not fix the direction. The segment's length never matters, since a line
            // has no ends.
            return
                line.Contains(segment.Origin, tolerance)
                && line.ParallelTo(segment, tolerance);
        }
    }
}
