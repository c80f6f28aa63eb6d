namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "ParallelTo" for <see cref="Line3"/>
    /// </summary>
    public static class ParallelLine3
    {
        /// <summary>
        /// Returns true if line and direction are parallel, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="direction">Other direction</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and direction are parallel</returns>
        public static bool ParallelTo(this Line3 line, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // A line is parallel to a direction exactly when its own direction is, so the check
            // only looks at Line3.Direction and ignores the line's position.
            return line.Direction.ParallelTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if two lines are parallel, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="otherLine">Other line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if two lines are parallel</returns>
        public static bool ParallelTo(this Line3 line, Line3 otherLine, GeometryTolerance? tolerance = null)
        {
            // Only the directions are compared. Two distinct lines that never meet still count as
            // parallel here, and so do coincident ones.
            return line.Direction.ParallelTo(otherLine, tolerance);
        }

        /// <summary>
        /// Returns true if line and segment are parallel, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="segment">Other segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and segment are parallel</returns>
        public static bool ParallelTo(this Line3 line, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // The segment's endpoints and length play no part; only its direction is compared.
            return line.Direction.ParallelTo(segment, tolerance);
        }

        /// <summary>
        /// Returns true if line and plane are parallel, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="plane">Plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and plane are parallel</returns>
        public static bool ParallelTo(this Line3 line, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // This resolves to the direction-to-plane overload, which tests the direction against
            // the plane normal for perpendicularity.
            return line.Direction.ParallelTo(plane, tolerance);
        }

        /// <summary>
        /// Returns true if line and face are parallel, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="face">Face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and face are parallel</returns>
        public static bool ParallelTo(this Line3 line, Face3 face, GeometryTolerance? tolerance = null)
        {
            // Same rule as for a plane: the line must be perpendicular to the face normal. The
            // face's extent is not checked.
            return line.Direction.ParallelTo(face, tolerance);
        }
    }
}
