using System.Linq;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Face3"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class ContainsFace3
    {
        /// <summary>
        /// Determines whether the specified point is contained within the face, and if the acceptOnEdge parameter is
        /// shows if the point is considered contained also if it is on the edge or only if it is within the
        /// edge.
        /// </summary>
        /// <param name="face">
        /// The face to use for the test.
        /// </param>
        /// <param name="point">
        /// The point to evaluate.
        /// </param>
        /// <param name="acceptOnEdge">
        /// If set to true, a point that lies on the edge of the face will be considered "contained".
        /// If set to false, then a point that lies on the edge of the face will be considered "not contained".
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// True if the point is contained within the face, false if it is not.
        /// </returns>
        public static bool Contains(
           this Face3 face,
           Vector3 point,
           bool acceptOnEdge,
           GeometryTolerance? tolerance = null)
        {
            // If the point doesn't lie on the plane of the face, there's no point in verifying the "edge points"
            if (face.Plane.Contains(point, tolerance) == false)
            {
                // Points off the face plane are rejected here, so the 2D test only sees points
                // already near the plane.
                return false;
            }

            // Project the point onto the face plane
            var projectedPoint = face.Plane.ClosestPointTo(point);

            // The same normal-based mapping is applied to the contour and to the point, so their
            // 2D coordinates are comparable.
            var projectionMethod = face.Normal.GetVector3ToVector2Convertor();
            // Cuts use the opposite edge rule. With acceptOnEdge true, a point on a cut's edge is
            // not inside the cut and so stays contained; with false, touching a cut's edge
            // excludes it. Cuts are tested with the original 3D point.
            var projectedPoint2D = projectionMethod(projectedPoint);

            // The point is contained in the face if it is inside this contour, but not inside any of the cuts
            return face.Points.Select(projectionMethod).InsidePolygon(projectedPoint2D, acceptOnEdge, tolerance) &&
               face.Cuts.Any(cut => cut.Contains(point, !acceptOnEdge, tolerance)) == false;
        }

        /// <summary>
        /// Determines whether the specified point is contained within the face, excluding points that lie on the edge.
        /// </summary>
        /// <param name="face">
        /// The face to use for the test.
        /// </param>
        /// <param name="point">
        /// The point to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// True if the point is contained within the face, false if it is not.
        /// </returns>
        public static bool Contains(
            this Face3 face,
            Vector3 point,
            GeometryTolerance? tolerance = null)
        {
            // By default, points on the edge of the outer contour count as outside.
            return face.Contains(point, false, tolerance);
        }
    }
}
