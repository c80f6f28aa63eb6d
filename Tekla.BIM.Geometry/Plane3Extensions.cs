namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Extension method class for <see cref="Plane3"/>
    /// </summary>
    public static class Plane3Extensions
    {
        /// <summary>
        /// Clips a segment 2 which has negative end point the plane has positive direction,
        /// positive end point outside of plane and other way around for plane normal.
        /// </summary>
        /// <param name="plane">The plane to use for clipping</param>
        /// <param name="segment">The segment to clip</param>
        /// <returns>Clipped segment</returns>
        public static Segment3 Clip(this Plane3 plane, Segment3 segment)
        {
            // A segment lying in the plane has no side to cut away, so it is returned unchanged.
            if (plane.Contains(segment))
            {
                return segment;
            }

            // When the segment does not cross the plane there is no intersection, and the segment
            // comes back unchanged.
            Vector3? intersection = plane.IntersectionWith(segment);
            if (intersection.HasValue)
            {
                // Keeps the part that starts at the negative end if that end has Normal·p above
                // Constant; otherwise it keeps the part running from the intersection to the
                // positive end. Example: normal (0,0,1), constant 0, ends (0,0,2) and (0,0,-2):
                // the result runs from (0,0,2) to (0,0,0).
                segment = plane.Normal.Dot(segment.NegativeEnd) > plane.Constant ? new Segment3(segment.NegativeEnd, intersection.Value) : new Segment3(intersection.Value, segment.PositiveEnd);
            }

            return segment;
        }

        /// <summary>
        /// Classify whether a vector is inside the plane, outside, or somewhere in between.
        /// </summary>
        /// <param name="plane">This plane</param>
        /// <param name="point">Point to classify</param>
        /// <returns>Classification result</returns>
        public static PlaneSideClassification SideClassification(this Plane3 plane, Vector3 point)
        {
            // Figure out if the vertex point lies on the plane
            // Get a perpendicular line through the point with the given properties
            Vector3 footNormal = plane.ClosestPointTo(point);

            // Figure out the direction of this new line
            Vector3 vertexLine = point - footNormal;
            // A point within model distance tolerance of its foot on the plane counts as on the
            // plane. This has to be decided first, because a near-zero vector cannot be normalized
            // reliably.
            if (GeometryTolerance.Model.TolerableDistance(vertexLine.Length, GeometryTolerance.ExactDistanceZero))
            {
                // Vertex is on plane
                return PlaneSideClassification.OnPlane;
            }

            // Find if the vertex line is parallel to the plane normal or facing away
            Angle angle = vertexLine.GetNormalized().AngleTo(plane.Normal);
            // The vector from the foot to the point is perpendicular to the plane by construction,
            // so its angle to the normal is near 0 or near a half circle. Near 0 means the point
            // lies on the side the normal points to.
            if (GeometryTolerance.Model.TolerableAngle(angle, Angle.Zero))
            {
                // Vertex is "in front" of the plane, e.g. we are looking at the plane where normal is pointing
                return PlaneSideClassification.InFront;
            }

            // Near a half circle means the point lies on the opposite side from the one the normal
            // points to.
            if (GeometryTolerance.Model.TolerableAngle(angle, Angle.HalfCircle))
            {
                // Vertex is "behind" the plane, e.g. we are looking at the plane from the back
                return PlaneSideClassification.InBack;
            }

            // This is reached only if the computed angle is neither near 0 nor near a half circle,
            // which the construction above does not produce for a point off the plane.
            throw new System.ApplicationException("Direction of normal and projection vector should always be parallel.");
        }
    }
}
