using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Vector3"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class ConvexHullVector3
    {
        /// <summary>
        /// Converts a collection of coplanar points to a convex polygon on the plane.
        /// </summary>
        /// <param name="points">The points in the collection to be made convex.</param>
        /// <param name="plane">The plane upon which the points lie.</param>
        /// <returns>The set of points in the collection that make up the convex polygon on the plane.</returns>
        public static IList<Vector3> MakeConvexProjectedPolygon(this IList<Vector3> points, Plane3 plane)
        {
            // Points are projected onto the plane first, so slightly off-plane input passes the
            // on-plane check later. ToList gives a new list, so the caller's list is left alone.
            return
                points
                .Select(p => plane.ClosestPointTo(p))
                .ToList()
                .MakeConvexPolygon(plane);
        }

        /// <summary>
        /// Converts a collection of coplanar points to a convex polygon.
        /// </summary>
        /// <param name="points">The points in the collection to be made convex.</param>
        /// <returns>The set of points in the collection that make up the convex polygon.</returns>
        public static IList<Vector3> MakeConvexPolygon(this IList<Vector3> points)
        {
            // Fewer than three points cannot form a polygon, so an empty list is returned rather
            // than an exception.
            if (points.Count < 3)
            {
                return new List<Vector3>();
            }

            Plane3 plane;
            // Points with no common plane throw ArgumentException.
            if (points.TryGetPlane(out plane) == false)
            {
                throw new ArgumentException("Could not find a plane that all the points lie on.");
            }

            return MakeConvexPolygon(points, plane);
        }

        /// <summary>
        /// Converts a collection of coplanar points to a convex polygon on the plane.
        /// </summary>
        /// <param name="points">The points in the collection to be made convex.</param>
        /// <param name="plane">The plane upon which the points lie.</param>
        /// <returns>The set of points in the collection that make up the convex polygon on the plane.</returns>
        public static IList<Vector3> MakeConvexPolygon(this IList<Vector3> points, Plane3 plane)
        {
            // Duplicates are removed before the count check, so three points with a repeat give an
            // empty result.
            points.RemoveDuplicates();
            if (points.Count < 3)
            {
                return new List<Vector3>();
            }

            // The local origin is the plane point nearest the world origin, and local Z is the
            // plane normal. On-plane points therefore get a Z near zero.
            var originOnPlane = plane.ClosestPointTo(Vector3.Zero);
            CoordinateSystem3 planeCoordSys = plane.Normal.GetLocalCoordinateSystem(originOnPlane);
            List<Vector3> localPoints = new List<Vector3>();

            foreach (var point in points)
            {
                // Points farther from the plane than the model distance tolerance throw instead of
                // being projected.
                var transformed = CoordinateSystem3.WorkPlane.Transform(point, planeCoordSys);
                if (Math.Abs(transformed.Z) > GeometryTolerance.Model.Distance)
                {
                    throw new ArgumentException("All points must lie on the given plane.");
                }

                localPoints.Add(transformed);
            }

            // The start must be a hull vertex for the march to return to it; the smallest local X
            // guarantees that.
            var startPoint = FindStartPointForJarvisMarch(localPoints);
            if (startPoint == null)
            {
                return new List<Vector3>();
            }

            // Results go back to world coordinates through the same plane system used to flatten
            // them.
            return PerformJarvisMarch(localPoints, startPoint.Value)
                .Select(
                    v => planeCoordSys.Transform(v, CoordinateSystem3.WorkPlane))
                .ToList();
        }

        /// <summary>
        /// Finds the first point in convex hull by means of a leftmost topmost point. If there are several leftmost points
        /// then the one which is topmost is chosen.
        /// </summary>
        /// <param name="candidatePoints">
        /// The candidate points.
        /// </param>
        /// <returns>A Vector3 or nothing.</returns>
        private static Vector3? FindStartPointForJarvisMarch(IEnumerable<Vector3> candidatePoints)
        {
            // X values are tied only when they differ by less than double.Epsilon, which is
            // effectively exact equality. Ties go to the smaller Y.
            Vector3? resultPoint = null;
            foreach (var candidate in candidatePoints)
            {
                if (resultPoint == null)
                {
                    resultPoint = candidate;
                }
                else if (Math.Abs(candidate.X - resultPoint.Value.X) < double.Epsilon &&
                         candidate.Y < resultPoint.Value.Y)
                {
                    resultPoint = candidate;
                }
                else if (candidate.X < resultPoint.Value.X)
                {
                    resultPoint = candidate;
                }
            }

            return resultPoint;
        }

        /// <summary>
        /// Performs a Jarvis march through all candidate points, refining down the result to only the points of the convex
        /// polygon, eliminating any that lie on straight lines and make no difference.
        /// </summary>
        /// <param name="candidatePoints">
        /// The candidate points.
        /// </param>
        /// <param name="startPoint">
        /// The start point.
        /// </param>
        /// <returns>The list of vector3</returns>
        private static IEnumerable<Vector3> PerformJarvisMarch(ICollection<Vector3> candidatePoints, Vector3 startPoint)
        {
            var result = new List<Vector3>();
            // The march begins heading along local +Y. From the leftmost point, the first edge is
            // the one that turns least from that heading.
            var lastDirection = new UnitVector3(0, 1, 0);

            var currentPoint = startPoint;
            do
            {
                Vector3? nextPoint = null;
                // Each step takes the candidate whose direction turns least from the previous
                // edge. The strict < keeps the first one found on a tie.
                Angle smallestAngle = Angle.FullCircle;
                foreach (var candidate in candidatePoints)
                {
                    var v = candidate - currentPoint;
                    UnitVector3 candidateDir;
                    if (v.TryGetNormalized(out candidateDir))
                    {
                        var angle = lastDirection.AngleTo(candidateDir);
                        if (angle < smallestAngle)
                        {
                            smallestAngle = angle;
                            nextPoint = candidate;
                        }
                    }
                }

                // No candidate means every point coincides with the current one.
                if (nextPoint == null)
                {
                    throw new ApplicationException("Error finding next point in Jarvis march.");
                }

                var lastEdgeVector = nextPoint.Value - currentPoint;
                UnitVector3 edgeDirection;
                if (lastEdgeVector.TryGetNormalized(out edgeDirection))
                {
                    // A turn below the angle tolerance means the current point lies on a straight
                    // run between its neighbours, so it is dropped.
                    if (smallestAngle.Degrees < GeometryTolerance.Model.Angle)
                    {
                        result.Remove(currentPoint);
                    }

                    // The march ends when it reaches startPoint, which is added last. The result
                    // ends with the start point and never begins with it. For the square (0,0),
                    // (1,0), (1,1), (0,1) it yields (0,1), (1,1), (1,0), (0,0).
                    result.Add(nextPoint.Value);
                    currentPoint = nextPoint.Value;

                    lastDirection = edgeDirection;
                }
            }
            while (startPoint.Equals(currentPoint) == false);

            return result;
        }
    }
}
