namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "ParallelTo" for <see cref="Plane3"/>
    /// </summary>
    public static class ParallelPlane3
    {
        /// <summary>
        /// Returns true if direction and plane are parallel, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="direction">Direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and plane are parallel</returns>
        public static bool ParallelTo(this Plane3 plane, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // A plane is parallel to a direction when its normal is at a right angle to that
            // direction. That is why this calls PerpendicularTo rather than ParallelTo.
            return plane.Normal.PerpendicularTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if line and plane are parallel, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="line">Line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and plane are parallel</returns>
        public static bool ParallelTo(this Plane3 plane, Line3 line, GeometryTolerance? tolerance = null)
        {
            // A line lying in the plane also passes, because only the angle between the normal and
            // the line direction is tested.
            return plane.Normal.PerpendicularTo(line, tolerance);
        }

        /// <summary>
        /// Returns true if segment and plane are parallel, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and plane are parallel</returns>
        public static bool ParallelTo(this Plane3 plane, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // The segment's position is ignored, so a segment inside the plane and one offset from
            // it give the same result.
            return plane.Normal.PerpendicularTo(segment, tolerance);
        }

        /// <summary>
        /// Returns true if two planes are parallel, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="otherPlane">Other plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if two planes are parallel</returns>
        public static bool ParallelTo(this Plane3 plane, Plane3 otherPlane, GeometryTolerance? tolerance = null)
        {
            // This resolves to UnitVector3.PerpendicularTo(Plane3), which checks that the two
            // normals are parallel. Two planes are parallel exactly when their normals are.
            return plane.Normal.PerpendicularTo(otherPlane, tolerance);
        }

        /// <summary>
        /// Returns true if line and plane are parallel, false otherwise
        /// </summary>
        /// <param name="plane">Plane to assess</param>
        /// <param name="otherFace">Other face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and plane are parallel</returns>
        public static bool ParallelTo(this Plane3 plane, Face3 otherFace, GeometryTolerance? tolerance = null)
        {
            // Like the plane overload, this resolves to a check that the two normals are parallel.
            return plane.Normal.PerpendicularTo(otherFace, tolerance);
        }
    }
}
