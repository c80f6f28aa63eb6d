namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PerpendicularTo" for <see cref="Face3"/>
    /// </summary>
    public static class PerpendicularFace3
    {
        /// <summary>
        /// Returns true if face and direction are perpendicular, false otherwise
        /// </summary>
        /// <param name="face">Face to assess</param>
        /// <param name="direction">Direction to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if face and direction are perpendicular</returns>
        public static bool PerpendicularTo(this Face3 face, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // A face is perpendicular to a direction when its normal is parallel to that
            // direction. A normal pointing the opposite way also passes.
            return face.Normal.ParallelTo(direction, tolerance);
        }

        /// <summary>
        /// Returns true if face and line are perpendicular, false otherwise
        /// </summary>
        /// <param name="face">Face to assess</param>
        /// <param name="line">Line to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if face and line are perpendicular</returns>
        public static bool PerpendicularTo(this Face3 face, Line3 line, GeometryTolerance? tolerance = null)
        {
            // True when the line runs along the face normal, whichever of the two senses it points
            // in.
            return face.Normal.ParallelTo(line, tolerance);
        }

        /// <summary>
        /// Returns true if face and segment are perpendicular, false otherwise
        /// </summary>
        /// <param name="face">Face to assess</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if face and segment are perpendicular</returns>
        public static bool PerpendicularTo(this Face3 face, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Only the segment direction is compared with the face normal; where the segment sits
            // is ignored.
            return face.Normal.ParallelTo(segment, tolerance);
        }

        /// <summary>
        /// Returns true if face and plane are perpendicular, false otherwise
        /// </summary>
        /// <param name="face">Face to assess</param>
        /// <param name="plane">Plane to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if face and plane are perpendicular</returns>
        public static bool PerpendicularTo(this Face3 face, Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Resolves to UnitVector3.ParallelTo(Plane3), which requires the face normal to be at
            // a right angle to the plane normal. Two surfaces are perpendicular exactly when their
            // normals are.
            return face.Normal.ParallelTo(plane, tolerance);
        }

        /// <summary>
        /// Returns true if faces are perpendicular, false otherwise
        /// </summary>
        /// <param name="face">Face to assess</param>
        /// <param name="otherFace">Other face to assess</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>True if faces are perpendicular</returns>
        public static bool PerpendicularTo(this Face3 face, Face3 otherFace, GeometryTolerance? tolerance = null)
        {
            // As with a plane, the two normals must be at a right angle for the faces to be
            // perpendicular.
            return face.Normal.ParallelTo(otherFace, tolerance);
        }
    }
}
