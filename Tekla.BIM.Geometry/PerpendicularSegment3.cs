namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PerpendicularTo" for <see cref="Segment3"/>
    /// </summary>
    public static class PerpendicularSegment3
    {
        /// <summary>
        /// Returns true if segment and other direction are perpendicular, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="direction">Other direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and other direction are perpendicular</returns>
        public static bool PerpendicularTo(this Segment3 segment, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // The segment's position is ignored; only its direction is compared.
            return segment.Direction.PerpendicularTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if segment and line are perpendicular, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="otherLine">Other line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and line are perpendicular</returns>
        public static bool PerpendicularTo(this Segment3 segment, Line3 otherLine, GeometryTolerance? tolerance = null)
        {
            // Compares the segment direction with the line direction.
            return segment.Direction.PerpendicularTo(otherLine, tolerance);
        }

        /// <summary>
        /// Returns true if segment and other segment are perpendicular, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="otherSegment">Other segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and other segment are perpendicular</returns>
        public static bool PerpendicularTo(this Segment3 segment, Segment3 otherSegment, GeometryTolerance? tolerance = null)
        {
            // Segments that do not touch can still count as perpendicular, since only their
            // directions are compared.
            return segment.Direction.PerpendicularTo(otherSegment, tolerance);
        }

        /// <summary>
        /// Returns true if segment and plane are perpendicular, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="plane">Plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and plane are perpendicular</returns>
        public static bool PerpendicularTo(this Segment3 segment, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // The segment must run along the plane normal, in either sense.
            return segment.Direction.PerpendicularTo(plane, tolerance);
        }

        /// <summary>
        /// Returns true if segment and face are perpendicular, false otherwise
        /// </summary>
        /// <param name="segment">Segment to assess</param>
        /// <param name="face">Face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and face are perpendicular</returns>
        public static bool PerpendicularTo(this Segment3 segment, Face3 face, GeometryTolerance? tolerance = null)
        {
            // The segment must run along the face normal, in either sense.
            return segment.Direction.PerpendicularTo(face, tolerance);
        }
    }
}
