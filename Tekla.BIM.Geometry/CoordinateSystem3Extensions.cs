namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Contains miscellaneous extensions for <see cref="CoordinateSystem3"/>.
    /// </summary>
    public static class CoordinateSystem3Extensions
    {
        /// <summary>
        /// Gets a right-handed coordinate system at the origin whose Z axis is this direction.
        /// </summary>
        /// <param name="unitZ">The Z axis of the system.</param>
        /// <param name="origin">The origin of the system.</param>
        public static CoordinateSystem3 GetLocalCoordinateSystem(this UnitVector3 unitZ, Vector3 origin)
        {
            // X is perpendicular to Z and to world Z, or to world Y when Z is near world Z, so the
            // system for world Z is the work plane.
            const double nearAxis = 1d / 64d;
            var helper = System.Math.Abs(unitZ.X) < nearAxis && System.Math.Abs(unitZ.Y) < nearAxis ? UnitVector3.UnitY : UnitVector3.UnitZ;
            var unitX = helper.UnitCross(unitZ);
            return new CoordinateSystem3(origin, unitX, unitZ.UnitCross(unitX), unitZ);
        }

        /// <summary>
        /// Converts a point given in this system to its coordinates in the other system.
        /// </summary>
        /// <param name="coordinateSystem">The system the point is given in.</param>
        /// <param name="point">The point.</param>
        /// <param name="otherSystem">The system to convert the point to.</param>
        public static Vector3 Transform(this CoordinateSystem3 coordinateSystem, Vector3 point, CoordinateSystem3 otherSystem)
        {
            var world = coordinateSystem.Origin + (coordinateSystem.UnitX * point.X) + (coordinateSystem.UnitY * point.Y) + (coordinateSystem.UnitZ * point.Z);
            var offset = world - otherSystem.Origin;
            return new Vector3(otherSystem.UnitX.Dot(offset), otherSystem.UnitY.Dot(offset), otherSystem.UnitZ.Dot(offset));
        }
    }
}
