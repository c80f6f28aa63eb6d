namespace Tekla.BIM.Geometry
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PlaneWith" for <see cref="Segment3"/>
    /// </summary>
    public static class PlaneWithSegment3
    {
        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains the given segment and other segment
        /// </summary>
        /// <param name="segment">This segment</param>
        /// <param name="otherSegment">Other segment to assess</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Segment3 segment, Segment3 otherSegment, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Tries this segment's origin, then its negative end, then its positive end until one
            // of them forms a plane with the other segment. Each later call overwrites plane, so
            // plane holds the first plane that could be built.
            if ((!segment.Origin.TryGetPlaneWith(otherSegment, out plane, tolerance))
                && (!segment.NegativeEnd.TryGetPlaneWith(otherSegment, out plane, tolerance))
                && (!segment.PositiveEnd.TryGetPlaneWith(otherSegment, out plane, tolerance)))
            {
                return false;
            }

            // The plane is built from one point of this segment plus the other segment, so it is
            // accepted only if all of this segment lies in it.
            return plane.Contains(segment, tolerance);
        }

        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains the given segment and other line
        /// </summary>
        /// <param name="segment">This segment</param>
        /// <param name="line">Line to assess</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Segment3 segment, Line3 line, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Same rule as the Line3-with-Segment3 overload, with the arguments swapped.
            return line.TryGetPlaneWith(segment, out plane, tolerance);
        }

        /// <summary>
        /// Returns plane constructed from this segment and given point.
        /// </summary>
        /// <param name="segment">This segment</param>
        /// <param name="point">Any point</param>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Segment3 segment, Vector3 point)
        {
            // Throws InvalidOperationException when the point is collinear with the segment.
            return point.PlaneWith(segment);
        }

        /// <summary>
        /// Returns plane constructed from this segment and other segment.
        /// </summary>
        /// <param name="segment">This segment</param>
        /// <param name="otherSegment">Other segment</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <exception cref="InvalidOperationException">Thrown when no plane can be derived from the input values</exception>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Segment3 segment, Segment3 otherSegment, GeometryTolerance? tolerance = null)
        {
            Plane3 plane;
            // This is the throwing form of TryGetPlaneWith; the failure cases are the same.
            if (!segment.TryGetPlaneWith(otherSegment, out plane, tolerance))
            {
                throw new InvalidOperationException("The given values do not exist on the same plane");
            }

            return plane;
        }

        /// <summary>
        /// Returns plane constructed from this segment and given line.
        /// </summary>
        /// <param name="segment">This segment</param>
        /// <param name="line">Other line</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <exception cref="InvalidOperationException">Thrown when no plane can be derived from the input values</exception>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Segment3 segment, Line3 line, GeometryTolerance? tolerance = null)
        {
            Plane3 plane;
            // This is the throwing form of TryGetPlaneWith; the failure cases are the same.
            if (!segment.TryGetPlaneWith(line, out plane, tolerance))
            {
                throw new InvalidOperationException("The given values do not exist on the same plane");
            }

            return plane;
        }
    }
}
