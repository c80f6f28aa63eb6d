namespace Tekla.BIM.Geometry
{
    using System;
    using Tekla.Common.Geometry;

    public static class IntersectionFace3
    {
        /// <summary>
        /// Gets intersection of the face and the segment.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="segment">The segment.</param>
        /// <param name="acceptOnEdge">if set to <c>true</c> can the intersection vector be on the edge of the face (or cut line).</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>The intersection vector.</returns>
        public static Vector3? IntersectionWith(this Face3 face, Segment3 segment, bool acceptOnEdge = false, GeometryTolerance? tolerance = null)
        {
            // Only the segment overload forwards acceptOnEdge and tolerance. The ray and line
            // overloads always use false and null.
            return IntersectionFace3.IntersectionWith(face, segment, Tekla.Common.Geometry.IntersectionPlane3.IntersectionWith, acceptOnEdge, tolerance);
        }

        /// <summary>
        /// Gets intersection of the face and the ray.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="ray">The ray.</param>
        /// <returns>The intersection vector.</returns>
        public static Vector3? IntersectionWith(this Face3 face, Ray3 ray)
        {
            return IntersectionFace3.IntersectionWith(face, ray, Tekla.Common.Geometry.IntersectionPlane3.IntersectionWith);
        }

        /// <summary>
        /// Gets intersection of the face and the line.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="line">The line.</param>
        /// <returns>The intersection vector.</returns>
        public static Vector3? IntersectionWith(this Face3 face, Line3 line)
        {
            return IntersectionFace3.IntersectionWith(face, line, Tekla.Common.Geometry.IntersectionPlane3.IntersectionWith);
        }

        /// <summary>
        /// Checks if face and the segment are intersecting.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="segment">The segment.</param>
        /// <returns>True, if they are intersecting, otherwise - false.</returns>
        public static bool Intersects(this Face3 face, Segment3 segment)
        {
            return IntersectionFace3.IntersectionWith(face, segment).HasValue;
        }

        /// <summary>
        /// Checks if face and the ray are intersecting.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="ray">The ray.</param>
        /// <returns>True, if they are intersecting, otherwise - false.</returns>
        public static bool Intersects(this Face3 face, Ray3 ray)
        {
            return IntersectionFace3.IntersectionWith(face, ray).HasValue;
        }

        /// <summary>
        /// Checks if face and the line are intersecting.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="line">The line.</param>
        /// <returns>True, if they are intersecting, otherwise - false.</returns>
        public static bool Intersects(this Face3 face, Line3 line)
        {
            return IntersectionFace3.IntersectionWith(face, line).HasValue;
        }

        private static Vector3? IntersectionWith<TPrimitive>(this Face3 face, TPrimitive value, Func<Tekla.Common.Geometry.Plane3, TPrimitive, Vector3?> getPlaneIntersectionWith, bool acceptOnEdge = false, GeometryTolerance? tolerance = null)
        {
            // The plane hit is found first, and is then kept only if the face contains it.
            // Otherwise null is returned.
            Vector3? intersection = getPlaneIntersectionWith(face.Plane, value);
            return intersection.HasValue && ContainsFace3.Contains(face, intersection.Value, acceptOnEdge, tolerance) ? intersection : null;
        }
    }
}
