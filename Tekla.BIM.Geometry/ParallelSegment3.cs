namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "ParallelTo" for <see cref="Segment3"/>
    /// </summary>
    public static class ParallelSegment3
    {
        /// <summary>
        /// Returns true if direction and segment are parallel, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="direction">Direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and segment are parallel</returns>
        public static bool ParallelTo(this Segment3 segment, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // Only the segment direction matters. A segment pointing the opposite way still counts
            // as parallel, because the underlying check ignores the sign.
            return segment.Direction.ParallelTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if other line and segment are parallel, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="otherLine">Other line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if other line and segment are parallel</returns>
        public static bool ParallelTo(this Segment3 segment, Line3 otherLine, GeometryTolerance? tolerance = null)
        {
            // This forwards to the direction-to-line overload, which compares the two directions.
            return segment.Direction.ParallelTo(otherLine, tolerance);
        }

        /// <summary>
        /// Returns true if other segment and segment are parallel, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="otherSegment">Other segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if other segment and segment are parallel</returns>
        public static bool ParallelTo(this Segment3 segment, Segment3 otherSegment, GeometryTolerance? tolerance = null)
        {
            // The segments may be disjoint or overlapping; only their directions are compared.
            return segment.Direction.ParallelTo(otherSegment, tolerance);
        }

        /// <summary>
        /// Returns true plane and segment are parallel, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="plane">Plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if plane and segment are parallel</returns>
        public static bool ParallelTo(this Segment3 segment, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // True when the segment direction is at a right angle to the plane normal, including
            // when the segment lies in the plane.
            return segment.Direction.ParallelTo(plane, tolerance);
        }

        /// <summary>
        /// Returns true if face and segment are parallel, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="face">Face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if face and segment are parallel</returns>
        public static bool ParallelTo(this Segment3 segment, Face3 face, GeometryTolerance? tolerance = null)
        {
            // The test uses only the face normal, as for a plane. Whether the segment falls within
            // the face's bounds is not checked.
            return segment.Direction.ParallelTo(face, tolerance);
        }
    }
}
