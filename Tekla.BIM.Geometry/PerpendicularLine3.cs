namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PerpendicularTo" for <see cref="Line3"/>
    /// </summary>
    public static class PerpendicularLine3
    {
        /// <summary>
        /// Returns true if line and direction are perpendicular, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="direction">Direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and direction are perpendicular</returns>
        public static bool PerpendicularTo(this Line3 line, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // Compares the line direction with the given direction; the line's origin does not
            // matter.
            return line.Direction.PerpendicularTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if lines are perpendicular, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="otherLine">Other line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if lines are perpendicular</returns>
        public static bool PerpendicularTo(this Line3 line, Line3 otherLine, GeometryTolerance? tolerance = null)
        {
            // Lines that never meet can still count as perpendicular here, since only their
            // directions are compared.
            return line.Direction.PerpendicularTo(otherLine, tolerance);
        }

        /// <summary>
        /// Returns true if line and segment are perpendicular, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and segment are perpendicular</returns>
        public static bool PerpendicularTo(this Line3 line, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Only the direction of the segment is used; its endpoints and length do not matter.
            return line.Direction.PerpendicularTo(segment, tolerance);
        }

        /// <summary>
        /// Returns true if line and plane are perpendicular, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="plane">Plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and plane are perpendicular</returns>
        public static bool PerpendicularTo(this Line3 line, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Resolves to UnitVector3.PerpendicularTo(Plane3), so the line must run parallel to
            // the plane normal.
            return line.Direction.PerpendicularTo(plane, tolerance);
        }

        /// <summary>
        /// Returns true if line and face are perpendicular, false otherwise
        /// </summary>
        /// <param name="line">Line to assess</param>
        /// <param name="face">Face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and face are perpendicular</returns>
        public static bool PerpendicularTo(this Line3 line, Face3 face, GeometryTolerance? tolerance = null)
        {
            // The line must run along the face normal, in either sense.
            return line.Direction.PerpendicularTo(face, tolerance);
        }
    }
}
