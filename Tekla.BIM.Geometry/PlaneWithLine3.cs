namespace Tekla.BIM.Geometry
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Tekla.Common.Geometry;

    /// <summary>
    /// Has method "PlaneWith" for <see cref="Line3"/>
    /// </summary>
    public static class PlaneWithLine3
    {
        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains the given line and other line
        /// </summary>
        /// <param name="line">This line</param>
        /// <param name="otherLine">Other line to assess</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Line3 line, Line3 otherLine, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // Coincident lines span no single plane, so they are rejected before any plane is
            // built.
            if (line.Contains(otherLine.Origin, tolerance) && line.ParallelTo(otherLine, tolerance))
            {
                plane = default(Plane3);
                return false;
            }

            // Builds the plane from a point of the other line and two points of this line. If the
            // other line's origin lies on this line, a point 100 units along the other line is
            // used instead. The result is accepted below only if the whole other line lies in it,
            // so skew lines return false.
            Vector3 point = line.Contains(otherLine.Origin, tolerance) ? otherLine.Origin + (otherLine.Direction * 100d) : otherLine.Origin;
            plane = point.PlaneWith(line);
            return plane.Contains(otherLine, tolerance);
        }

        /// <summary>
        /// Returns false if a plane cannot be get, true otherwise. 
        /// In case of true, it assigns the plane which contains the given line and segment
        /// </summary>
        /// <param name="line">This line</param>
        /// <param name="segment">Segment to assess</param>
        /// <param name="plane">Output plane</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <returns>False if a plane cannot be get, true otherwise</returns>
        public static bool TryGetPlaneWith(this Line3 line, Segment3 segment, out Plane3 plane, GeometryTolerance? tolerance = null)
        {
            // A segment lying on the line spans no single plane, so the pair is rejected.
            if (line.Contains(segment, tolerance))
            {
                plane = default(Plane3);
                return false;
            }

            // If the line's origin lies on the segment's line, it would be collinear with the
            // segment's ends. In that case a point 100 units along the line is used instead, so
            // that three non-collinear points can define the plane.
            Vector3 point = line.Origin.Collinear(segment, tolerance) ? line.Origin + (line.Direction * 100d) : line.Origin;
            plane = point.PlaneWith(segment);
            // True only if the whole line lies in the plane built from the chosen point and the
            // segment. Skew inputs therefore give false.
            return plane.Contains(line, tolerance);
        }

        /// <summary>
        /// Returns plane constructed from this line and given point.
        /// </summary>
        /// <param name="line">This line</param>
        /// <param name="point">Any point</param>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Line3 line, Vector3 point)
        {
            // Delegates to the point-based builder, which throws InvalidOperationException when
            // the point lies on the line.
            return point.PlaneWith(line);
        }

        /// <summary>
        /// Returns plane constructed from this line and other line.
        /// </summary>
        /// <param name="line">This line</param>
        /// <param name="otherLine">Other line</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <exception cref="InvalidOperationException">Thrown when no plane can be derived from the input values</exception>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Line3 line, Line3 otherLine, GeometryTolerance? tolerance = null)
        {
            Plane3 plane;
            // This is the throwing form of TryGetPlaneWith; the failure cases are the same.
            if (!line.TryGetPlaneWith(otherLine, out plane, tolerance))
            {
                throw new InvalidOperationException("The given values do not exist on the same plane");
            }

            return plane;
        }

        /// <summary>
        /// Returns plane constructed from this line and given segment.
        /// </summary>
        /// <param name="line">This line</param>
        /// <param name="segment">Segment to clip by plane constructed by line and segment</param>
        /// <param name="tolerance">The geometry tolerance used for the compare, <see cref="GeometryTolerance.Model"/> will be used if not set</param>
        /// <exception cref="InvalidOperationException">Thrown when no plane can be derived from the input values</exception>
        /// <returns>Plane</returns>
        public static Plane3 PlaneWith(this Line3 line, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            Plane3 plane;
            // This is the throwing form of TryGetPlaneWith; the failure cases are the same.
            if (!line.TryGetPlaneWith(segment, out plane, tolerance))
            {
                throw new InvalidOperationException("The given values do not exist on the same plane");
            }

            return plane;
        }
    }
}
