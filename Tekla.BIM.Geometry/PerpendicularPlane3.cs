namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PerpendicularTo" for <see cref="Plane3"/>
    /// </summary>
    public static class PerpendicularPlane3
    {
        /// <summary>
        /// Returns true if plane and direction are perpendicular, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="direction">Direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if plane and direction are perpendicular</returns>
        public static bool PerpendicularTo(this Plane3 plane, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // A plane is perpendicular to a direction when its normal points along that direction.
            return plane.Normal.ParallelTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if plane and line are perpendicular, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="line">Line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if plane and line are perpendicular</returns>
        public static bool PerpendicularTo(this Plane3 plane, Line3 line, GeometryTolerance? tolerance = null)
        {
            // True when the line runs along the plane normal, in either sense.
            return plane.Normal.ParallelTo(line, tolerance);
        }

        /// <summary>
        /// Returns true if plane and segment are perpendicular, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if plane and segment are perpendicular</returns>
        public static bool PerpendicularTo(this Plane3 plane, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // True when the segment runs along the plane normal, in either sense.
            return plane.Normal.ParallelTo(segment, tolerance);
        }

        /// <summary>
        /// Returns true if two planes are perpendicular, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="otherPlane">Other plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if two planes are perpendicular</returns>
        public static bool PerpendicularTo(this Plane3 plane, Plane3 otherPlane, GeometryTolerance? tolerance = null)
        {
            // Resolves to the direction-to-plane parallel check, so the two normals must be at a
            // right angle.
            return plane.Normal.ParallelTo(otherPlane, tolerance);
        }

        /// <summary>
        /// Returns true if plane and face are perpendicular, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="face">Face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if plane and face are perpendicular</returns>
        public static bool PerpendicularTo(this Plane3 plane, Face3 face, GeometryTolerance? tolerance = null)
        {
            // Resolves to the direction-to-face parallel check, so the plane normal and the face
            // normal must be at a right angle.
            return plane.Normal.ParallelTo(face, tolerance);
        }
    }
}
