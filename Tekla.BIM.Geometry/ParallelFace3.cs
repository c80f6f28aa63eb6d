namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Parallelism is tested through the face normal, with a null tolerance meaning the default.
    /// </summary>
    public static class ParallelFace3
    {
        /// <summary>
        /// Checks if face is parallel to the direction.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True, if they are parallel, otherwise - false.</returns>
        public static bool ParallelTo(this Face3 face, UnitVector3 direction, GeometryTolerance? tolerance = null)
        {
            // A face is parallel to a direction when its normal is perpendicular to that
            // direction.
            return face.Normal.PerpendicularTo(direction, tolerance);
        }

        /// <summary>
        /// Checks if face is parallel to the line.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="line">The line.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True, if they are parallel, otherwise - false.</returns>
        public static bool ParallelTo(this Face3 face, Line3 line, GeometryTolerance? tolerance = null)
        {
            return face.Normal.PerpendicularTo(line, tolerance);
        }

        /// <summary>
        /// Checks if face is parallel to the segment
        /// </summary>
        /// <param name="face">The face</param>
        /// <param name="segment">The segment</param>
        /// <param name="tolerance">The tolerance</param>
        /// <returns>True if they are parallel, otherwise false</returns>
        public static bool ParallelTo(this Face3 face, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            return face.Normal.PerpendicularTo(segment, tolerance);
        }

        /// <summary>
        /// Checks if face is parallel to the plane.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="plane">The plane.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True, if they are parallel, otherwise - false.</returns>
        public static bool ParallelTo(this Face3 face, Common.Geometry.Plane3 plane, GeometryTolerance? tolerance = null)
        {
            return face.Normal.PerpendicularTo(plane, tolerance);
        }

        /// <summary>
        /// Checks if face is parallel to the other face.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="otherFace">The other face.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True, if they are parallel, otherwise - false.</returns>
        public static bool ParallelTo(this Face3 face, Face3 otherFace, GeometryTolerance? tolerance = null)
        {
            return face.Normal.PerpendicularTo(otherFace, tolerance);
        }
    }
}
