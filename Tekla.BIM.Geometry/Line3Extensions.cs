namespace Tekla.BIM.Geometry
{
    using System.Diagnostics;
    using Tekla.Common.Geometry;

    public static class Line3Extensions
    {
        /// <summary>
        /// Gets intersection of two non-parallel instances of <see cref="Line3"/>.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="other">The other line to intersect with.</param>
        /// <returns>The intersection vector.</returns>
        public static Vector3? IntersectionWith(this Line3 line, Line3 other)
        {
            // validate lines are not parallel
            if (line.Direction.ParallelTo(other.Direction))
            {
                return null;
            }

            // find intersection
            Vector3 intersection = line.ClosestPointTo(other);

            // make sure intersection is on other line
            if (!other.Contains(intersection, GeometryTolerance.Exact))
            {
                return null;
            }

            return intersection;
        }

        /// <summary>
        /// Gets intersection of two non-parallel instances of <see cref="Line3"/>.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="other">The other line to intersect with.</param>
        /// <param name="tolerance">Tolerance to check if on the other line.</param>
        /// <returns>The intersection vector.</returns>
        public static Vector3? IntersectionWith(this Line3 line, Line3 other, GeometryTolerance tolerance)
        {
            // validate lines are not parallel
            if (line.Direction.ParallelTo(other.Direction))
            {
                return null;
            }

            // find intersection
            Vector3 intersection = line.ClosestPointTo(other);

            // make sure intersection is on other line
            if (!other.Contains(intersection, tolerance))
            {
                return null;
            }

            return intersection;
        }

        [DebuggerStepThrough]
        public static Line3 MoveTo(this Line3 line, Vector3 newOrigin)
        {
            return new Line3(newOrigin, line.Direction);
        }

        [DebuggerStepThrough]
        public static Line3 Translate(this Line3 line, UnitVector3 direction, double scalar)
        {
            // The line is shifted by direction times scalar, and its direction stays unchanged.
            return line.Translate(direction * scalar);
        }

        [DebuggerStepThrough]
        public static Line3 Translate(this Line3 line, Vector3 translationVector)
        {
            return new Line3(line.Origin + translationVector, line.Direction);
        }
    }
}
