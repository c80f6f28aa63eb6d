namespace Tekla.BIM.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Tekla.Common.Geometry;

    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Vector2"/>.
    /// </summary>
    public static class Vector2Extensions
    {
        /// <summary>
        /// Gets a projection of 3D points onto the coordinate plane that the normal is most aligned with.
        /// </summary>
        /// <param name="normal">The normal of the plane the points lie on.</param>
        public static Func<Vector3, Vector2> GetVector3ToVector2Convertor(this UnitVector3 normal)
        {
            Func<Vector3, double> getDivider;
            return normal.GetVector3ToVector2Convertor(out getDivider);
        }

        /// <summary>
        /// Gets a projection of 3D points onto the coordinate plane that the normal is most aligned with,
        /// dropping that plane's axis.
        /// </summary>
        /// <param name="normal">The normal of the plane the points lie on.</param>
        /// <param name="getDivider">
        /// Gives the dropped axis component of a vector; for the normal it is the factor by which projected
        /// areas shrink.
        /// </param>
        public static Func<Vector3, Vector2> GetVector3ToVector2Convertor(this UnitVector3 normal, out Func<Vector3, double> getDivider)
        {
            double x = Math.Abs(normal.X), y = Math.Abs(normal.Y), z = Math.Abs(normal.Z);
            if (z >= x && z >= y)
            {
                getDivider = v => v.Z;
                return v => new Vector2(v.X, v.Y);
            }

            if (y >= x)
            {
                getDivider = v => v.Y;
                return v => new Vector2(v.Z, v.X);
            }

            getDivider = v => v.X;
            return v => new Vector2(v.Y, v.Z);
        }

        /// <summary>
        /// Determines whether the point lies inside the closed polygon; a point on an edge counts as inside
        /// only when acceptOnEdge is set.
        /// </summary>
        public static bool InsidePolygon(this IEnumerable<Vector2> polygon, Vector2 point, bool acceptOnEdge, GeometryTolerance? tolerance = null)
        {
            var corners = polygon.ToList();
            bool inside = false;
            for (int i = 0, j = corners.Count - 1; i < corners.Count; j = i++)
            {
                Vector2 a = corners[j], b = corners[i];
                if (new Segment2(a, b).Contains(point, tolerance))
                {
                    return acceptOnEdge;
                }

                // Counts the edges that a ray from the point towards +X crosses.
                if ((a.Y > point.Y) != (b.Y > point.Y) &&
                    point.X < a.X + ((point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y)))
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }
}
