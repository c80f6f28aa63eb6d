namespace Tekla.BIM.Geometry
{
    using System;
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "ParallelTo" for <see cref="UnitVector3"/>
    /// </summary>
    public static class ParallelUnitVector3
    {
        /// <summary>
        /// Returns true if the unit vector directions are parallel, false otherwise
        /// </summary>
        /// <param name="direction">This direction</param>
        /// <param name="otherDirection">Other direction</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if the unit vector directions are parallel</returns>
        public static bool ParallelTo(this UnitVector3 direction, UnitVector3 otherDirection, GeometryTolerance? tolerance = null)
        {
            // The absolute value of the dot product makes opposite directions count as parallel: a
            // dot of -1 becomes 1, the same as for equal directions. When no tolerance is given,
            // the tolerance extension picks the default.
            return tolerance.TolerableAngle(Math.Abs(direction.Dot(otherDirection)), GeometryTolerance.ExactDotStraight);
        }

        /// <summary>
        /// Returns true if the direction and plane are parallel, false otherwise
        /// </summary>
        /// <param name="direction">This direction</param>
        /// <param name="plane">Other plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare/// <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if the direction and plane are parallel</returns>
        public static bool ParallelTo(this UnitVector3 direction, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // A direction is parallel to a plane when it is at a right angle to the plane normal.
            return direction.PerpendicularTo(plane.Normal, tolerance);
        }

        /// <summary>
        /// Returns true if the direction and face are parallel, false otherwise
        /// </summary>
        /// <param name="direction">This direction</param>
        /// <param name="face">Face</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if the direction and face are parallel</returns>
        public static bool ParallelTo(this UnitVector3 direction, Face3 face, GeometryTolerance? tolerance = null)
        {
            // Only the face normal is used, so the face boundary has no effect.
            return direction.PerpendicularTo(face.Normal, tolerance);
        }

        /// <summary>
        /// Returns true if line and direction are parallel, false otherwise
        /// </summary>
        /// <param name="direction">This direction</param>
        /// <param name="line">Line</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if line and direction are parallel</returns>
        public static bool ParallelTo(this UnitVector3 direction, Line3 line, GeometryTolerance? tolerance = null)
        {
            // Reduces to the direction-to-direction check on the line's direction.
            return direction.ParallelTo(line.Direction, tolerance);
        }

        /// <summary>
        /// Returns true if segment and direction are parallel, false otherwise
        /// </summary>
        /// <param name="direction">This direction</param>
        /// <param name="segment">Segment</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if segment and direction are parallel</returns>
        public static bool ParallelTo(this UnitVector3 direction, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Reduces to the direction-to-direction check on the segment's direction.
            return direction.ParallelTo(segment.Direction, tolerance);
        }
    }
}
