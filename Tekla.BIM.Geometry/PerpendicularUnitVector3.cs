namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;
    
    /// <summary>
    /// Has method "PerpendicularTo" for <see cref="UnitVector3"/>
    /// </summary>
    public static class PerpendicularUnitVector3
    {
        /// <summary>
        /// Returns true if direction and other direction are perpendicular, false otherwise
        /// </summary>
        /// <param name="direction">Direction to assess</param>
        /// <param name="otherDirection">Other direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and other direction are perpendicular</returns>
        public static bool PerpendicularTo(this UnitVector3 direction, UnitVector3 otherDirection, GeometryTolerance? tolerance = null)
        {
            // Perpendicular means a dot product near 0. No absolute value is needed here because
            // the target 0 is symmetric in sign. For example, (1,0,0)·(0,1,0) = 0.
            return tolerance.TolerableAngle(direction.Dot(otherDirection), GeometryTolerance.ExactDotPerpendicular);
        }

        /// <summary>
        /// Returns true if direction and plane are perpendicular, false otherwise
        /// </summary>
        /// <param name="direction">Direction to assess</param>
        /// <param name="plane">Plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare/// <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and plane are perpendicular</returns>
        public static bool PerpendicularTo(this UnitVector3 direction, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // A direction is perpendicular to a plane when it runs along the plane normal; either
            // sense passes.
            return direction.ParallelTo(plane.Normal, tolerance);
        }

        /// <summary>
        /// Returns true if direction and face are perpendicular, false otherwise
        /// </summary>
        /// <param name="direction">Direction to assess</param>
        /// <param name="face">Face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and face are perpendicular</returns>
        public static bool PerpendicularTo(this UnitVector3 direction, Face3 face, GeometryTolerance? tolerance = null)
        {
            // A direction is perpendicular to a face when it runs along the face normal, in either
            // sense.
            return direction.ParallelTo(face.Normal, tolerance);
        }

        /// <summary>
        /// Returns true if direction and line are perpendicular, false otherwise
        /// </summary>
        /// <param name="direction">Direction to assess</param>
        /// <param name="line">Line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and line are perpendicular</returns>
        public static bool PerpendicularTo(this UnitVector3 direction, Line3 line, GeometryTolerance? tolerance = null)
        {
            // Compares against the line's direction only.
            return direction.PerpendicularTo(line.Direction, tolerance);
        }

        /// <summary>
        /// Returns true if direction and segment are perpendicular, false otherwise
        /// </summary>
        /// <param name="direction">Direction to assess</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if direction and segment are perpendicular</returns>
        public static bool PerpendicularTo(this UnitVector3 direction, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Compares against the segment's direction only.
            return direction.PerpendicularTo(segment.Direction, tolerance);
        }
    }
}
