namespace Tekla.BIM.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Tekla.Common.Geometry;

    public static class Face3Extensions
    {
        /// <summary>
        /// <para>Gets the area of a planar face.</para>
        /// <para>Uses a simple vector product method requiring iteration over all points.</para>
        /// </summary>
        /// <param name="face">The face for which to get the area.</param>
        /// <returns>The face area.</returns>
        public static double Area(this Face3 face)
        {
            const double deviationFactor = 2.0;
            UnitVector3 absNormal = face.Normal.AbsoluteComponents();
            double sum = 0.0;
            Func<Vector3, double> getDivider;
            Func<Vector3, Vector2> projectOn2d = Vector2Extensions.GetVector3ToVector2Convertor(absNormal, out getDivider);
            // Seeding with the last two points makes the first iteration use the last point as the
            // middle vertex, which closes the loop.
            Vector2 previousPoint2d = projectOn2d(face.Points[face.Points.Count - 2]);
            Vector2 currentPoint2d = projectOn2d(face.Points[face.Points.Count - 1]);
            foreach (Vector3 point3d in face.Points)
            {
                Vector2 lastlastPoint2d = previousPoint2d;
                previousPoint2d = currentPoint2d;
                currentPoint2d = projectOn2d(point3d);
                // Each term is x(i) * (y(i+1) - y(i-1)); together they sum to twice the signed
                // area.
                sum += previousPoint2d.X * (currentPoint2d.Y - lastlastPoint2d.Y);
            }

            double planeDivider = getDivider(absNormal);
            // Abs makes the result independent of winding direction.
            return Math.Abs(sum / deviationFactor / planeDivider);
        }

        /// <summary>
        /// Gets segments between the points of the face and segment end points forming a loop.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <returns>Segments between the points of the face.</returns>
        public static IList<Segment3> GetEdgeSegments(this Face3 face)
        {
            // The loop is closed: the last segment runs from the last point back to the first.
            return face.Points.ToLinkedSegmentList(asClosedLoop: true);
        }

        /// <summary>
        /// Gets segments, which form cut hits.
        /// </summary>
        /// <param name="face">A face with possible cuts.</param>
        /// <returns>Cut segments.</returns>
        public static IList<Segment3> GetCutEdgeSegments(this Face3 face)
        {
            List<Segment3> cutEdgeSegments = new List<Segment3>();
            foreach (Face3 cut in face.Cuts)
            {
                cutEdgeSegments.AddRange(cut.Points.ToLinkedSegmentList(asClosedLoop: true));
            }

            return cutEdgeSegments;
        }

        /// <summary>
        /// Inverts a face.
        /// </summary>
        /// <param name="face">The face, which will be inverted.</param>
        /// <returns>Inverted face.</returns>
        public static Face3 Invert(this Face3 face)
        {
            // The normal is passed in explicitly so it is negated rather than re-derived. Cuts are
            // inverted recursively so they keep matching the outer face.
            return new Face3(
                face.Points.Reverse(),
                face.Cuts.Select(cut => cut.Invert()),
                -face.Normal);
        }

        /// <summary>
        /// Gets translated face.
        /// </summary>
        /// <param name="face">Face to translate.</param>
        /// <param name="moveVector">Translation vector.</param>
        /// <returns>Face translated with the vector.</returns>
        public static Face3 Translate(this Face3 face, Vector3 moveVector)
        {
            List<Vector3> translatedPoints = face.Points
                .Select(point => point + moveVector)
                .ToList();

            List<Face3> translatedCuts = face.Cuts
                .Select(cuttingFace => cuttingFace.Translate(moveVector))
                .ToList();

            // Translation leaves the normal unchanged, so it is reused. Cuts are moved
            // recursively.
            return new Face3(translatedPoints, translatedCuts, face.Normal);
        }

        /// <summary>
        /// Checks if face intersects with one of its segment.
        /// </summary>
        /// <param name="face">Face.</param>
        /// <returns>True if intersects, otherwise false.</returns>
        /// <remarks>It is recognized only 3 times intersection.</remarks>
        public static bool IsSelfIntersecting(this Face3 face)
        {
            IList<Segment3> edges = GetEdgeSegments(face);
            // For every edge, counts the edges within model distance of it, including itself. In a
            // simple closed loop that count is 3: the edge and its two neighbours.
            return edges.Select(currentEdge => edges.Count(
                edge => EquivalentExtensions.Equivalent(DistanceSegment3.DistanceTo(currentEdge, edge), GeometryTolerance.ExactDistanceZero, GeometryTolerance.Model))).Any(count => count != 3);
        }

        /// <summary>
        /// Gets the closest edges to a point.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <param name="firstEdge">The closest edge.</param>
        /// <param name="otherEdge">The next closest edge.</param>
        public static void GetClosestEdges(this Face3 face, Vector3 referencePoint, out Segment3? firstEdge, out Segment3? otherEdge)
        {
            List<Segment3> closestEdges = face.GetEdgeSegments()
                .OrderBy(edge => DistanceSegment3.DistanceTo(edge, referencePoint))
                .ToList();
            // First does not fail on this path, because a face has at least three points and
            // therefore at least three edges.
            firstEdge = closestEdges.First();
            Segment3? firstSegment = firstEdge;
            // The closest edge is excluded by the 0.83 test, since its dot with itself is 1.
            // otherEdge is null when no edge qualifies.
            otherEdge = closestEdges.FirstOrDefault(segment => AreCompatibleEdges(firstSegment.Value, segment, face.Plane));
        }

        /// <summary>
        /// Gets the closest edges to a point.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <returns>The closest edges.</returns>
        public static Segment3[] GetClosestEdges(this Face3 face, Vector3 referencePoint)
        {
            Segment3? edge, otherEdge;
            face.GetClosestEdges(referencePoint, out edge, out otherEdge);
            // An empty array is returned when no second compatible edge exists.
            if (edge.HasValue && otherEdge.HasValue)
            {
                return new[] { edge.Value, otherEdge.Value };
            }

            return new Segment3[0];
        }

        /// <summary>
        /// Gets segments / edges of the face containing the given locations.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <param name="locations">The locations.</param>
        /// <returns>Segments / edges containing the locations.</returns>
        public static Segment3?[] GetContainingSegments(this Face3 face, params Vector3[] locations)
        {
            // A null or empty locations argument gives an empty result.
            if (locations == null || locations.Length == 0)
            {
                return new Segment3?[0];
            }

            Segment3?[] containingSegments = new Segment3?[locations.Length];
            foreach (Segment3 edge in face.GetEdgeSegments())
            {
                for (int i = 0; i < locations.Length; i++)
                {
                    if (ContainsSegment3.Contains(edge, locations[i]))
                    {
                        // A later edge overwrites an earlier match, so a vertex shared by two
                        // edges gets the later edge in loop order. Locations on no edge stay null.
                        containingSegments[i] = edge;
                    }
                }
            }

            return containingSegments;
        }

        private static bool AreCompatibleEdges(Segment3 firstEdge, Segment3 otherEdge, Tekla.Common.Geometry.Plane3 plane)
        {
            // The edges must lie in the plane and not be near parallel. An absolute cosine below
            // 0.83 means an angle of roughly 34 to 146 degrees.
            const double angleTolerance = 0.83;
            if (!ContainsPlane3.Contains(plane, firstEdge, GeometryTolerance.Model) || !ContainsPlane3.Contains(plane, otherEdge, GeometryTolerance.Model))
            {
                return false;
            }

            return Math.Abs(firstEdge.Direction.Dot(otherEdge.Direction)) < angleTolerance;
        }
    }
}
