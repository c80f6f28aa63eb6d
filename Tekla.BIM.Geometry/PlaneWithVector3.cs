namespace Tekla.BIM.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Tekla.BIM.Collections;
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PlaneWith" & "TryGetPlane" for <see cref="Vector3"/>
    /// </summary>
    public static class PlaneWithVector3
    {
        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains two vectors
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="firstPoint">First other point</param>
        /// <param name="otherPoint">Second other point</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Vector3 point, Vector3 firstPoint, Vector3 otherPoint, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Three points define a plane only if they remain three distinct, non-collinear points
            // after duplicates are removed.
            return new[] { point, firstPoint, otherPoint }.TryGetPlane(out plane, tolerance);
        }

        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains the given point and other points
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="otherPoints">Other points</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Vector3 point, IEnumerable<Vector3> otherPoints, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Puts this point first, so it becomes polygon[0] in TryGetPlane and thus the anchor
            // point of the resulting plane.
            var list = new List<Vector3> { point };
            list.AddRange(otherPoints);
            return list.TryGetPlane(out plane, tolerance);
        }

        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains given point and segment
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Vector3 point, Segment3 segment, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            return point.TryGetPlaneWith(segment.NegativeEnd, segment.PositiveEnd, out plane, tolerance);
        }

        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains given point and line
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="line">Line to assess</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Vector3 point, Line3 line, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Two points 100 units apart stand in for the infinite line, since any two distinct
            // points of a line define it.
            var segment = new Segment3(line.Origin, line.Origin + (line.Direction * 100d));
            return point.TryGetPlaneWith(segment, out plane, tolerance);
        }

        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane constructed from the given vectors
        /// </summary>
        /// <param name="points">Vectors</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlane(this IEnumerable<Vector3> points, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // The input is copied so that removing duplicates never changes the caller's sequence.
            var polygon = new List<Vector3>(points);
            polygon.RemoveDuplicates(tolerance);

            // Needs at least three distinct points that are not all collinear. Fewer points, or
            // points on one line, leave the normal undefined.
            if (polygon.Count >= 3 && !CollinearVector3.Collinear(polygon, tolerance))
            {
                UnitVector3 normal;
                // Newell's method is tried first, since it sums over every point in the polygon.
                // The cross product of the first usable triple is the fallback when the Newell sum
                // cannot be normalized.
                if (polygon.TryGetPlaneNormalByNewellMethod(out normal) || polygon.TryGetPlaneNormalByCrossProduct(out normal))
                {
                    plane = new Plane3(normal, polygon[0]);
                    // Points that are not coplanar within tolerance make this return false, even
                    // though the plane has been assigned.
                    return plane.Contains(polygon, tolerance);
                }
            }

            plane = default(Plane3);
            return false;
        }

        /// <summary>
        /// Returns plane constructed from this vector and the given two vectors.
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="firstPoint">First other vector</param>
        /// <param name="otherPoint">Second other vector</param>
        /// <exception cref="InvalidOperationException">Thrown when no plane can be derived from the input values</exception>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Vector3 point, Vector3 firstPoint, Vector3 otherPoint)
        {
            Plane3 plane;
            if (!point.TryGetPlaneWith(firstPoint, otherPoint, out plane))
            {
                throw new InvalidOperationException("No plane can be constructed from the given points.");
            }

            return plane;
        }

        /// <summary>
        /// Returns plane constructed from this vector and the given segment.
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="segment">Given segment</param>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Vector3 point, Segment3 segment)
        {
            return point.PlaneWith(segment.NegativeEnd, segment.PositiveEnd);
        }

        /// <summary>
        /// Returns plane constructed from this vector and the given line.
        /// </summary>
        /// <param name="point">This vector</param>
        /// <param name="line">Given line</param>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Vector3 point, Line3 line)
        {
            return point.PlaneWith(line.Origin, line.Origin + (line.Direction * 100d));
        }

        /// <summary>
        /// Returns true if a normal could be created by Newell's method, false otherwise
        /// In case of true, it assigns the calculated normal
        /// </summary>
        /// <param name="points">Vectors</param>
        /// <param name="normal">Output normal</param>
        /// <returns>True if a normal could be created by Newell's method, false otherwise</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity.", Justification = "It is not complex")]
        private static bool TryGetPlaneNormalByNewellMethod(this IEnumerable<Vector3> points, out UnitVector3 normal)
        {
            Vector3 start;
            // This one-element array is appended after the points and later receives the first
            // point, so the loop also adds the closing edge from the last point back to the first.
            var list = new[] { new Vector3() };
            IEnumerator<Vector3> enumerator = new MultiCollectionEnumerable<Vector3>(new[] { points, list }).GetEnumerator();

            Vector3 current;
            if (!enumerator.MoveNext(out current))
            {
                normal = default(UnitVector3);
                return false;
            }

            var sum = Vector3.Zero;
            // Stores the first point into the appended slot before the loop, so the last edge the
            // enumerator visits ends at the first point.
            list[0] = start = current;

            while (enumerator.MoveNext(out current))
            {
                // Newell sums over all edges. Example with triangle (0,0,0), (1,0,0), (0,1,0):
                // only the edge from (1,0,0) to (0,1,0) adds to Z, giving (1-0)*(0+1) = 1. The sum
                // is (0,0,1): counter-clockwise order gives +Z.
                sum.X += (start.Y - current.Y) * (start.Z + current.Z);
                sum.Y += (start.Z - current.Z) * (start.X + current.X);
                sum.Z += (start.X - current.X) * (start.Y + current.Y);
                start = current;
            }

            // A zero sum fails to normalize, and then the cross-product fallback is used.
            return sum.TryGetNormalized(out normal);
        }

        /// <summary>
        /// Returns true if a normal could be created by cross product, false otherwise
        /// In case of true, it assigns the calculated normal
        /// </summary>
        /// <param name="points">Vectors</param>
        /// <param name="normal">Output normal</param>
        /// <returns>True if a normal could be created by cross product, false otherwise</returns>
        private static bool TryGetPlaneNormalByCrossProduct(this IEnumerable<Vector3> points, out UnitVector3 normal)
        {
            Vector3 start, second, third;
            var enumerator = points.GetEnumerator();
            // Fewer than three points cannot define a cross product.
            if (!enumerator.MoveNext(out start) || !enumerator.MoveNext(out second) || !enumerator.MoveNext(out third))
            {
                normal = default(UnitVector3);
                return false;
            }

            // Skips a second point that is exactly equal to the first, since it would give a zero
            // edge vector.
            while (start.Equivalent(second, GeometryTolerance.Exact))
            {
                second = third;
                if (!enumerator.MoveNext(out third))
                {
                    normal = default(UnitVector3);
                    return false;
                }
            }

            // Moves the third point forward until it is not collinear with the first two. If the
            // points run out, there is no normal.
            while (!(second - start).TryGetUnitCross(third - start, out normal))
            {
                if (!enumerator.MoveNext(out third))
                {
                    normal = default(UnitVector3);
                    return false;
                }
            }

            return true;
        }
    }
}
