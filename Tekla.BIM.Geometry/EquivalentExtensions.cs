namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Compares numbers and angles within a tolerance; a null tolerance means <see cref="GeometryTolerance.Model"/>.
    /// </summary>
    public static class EquivalentExtensions
    {
        /// <summary>
        /// Determines whether two distances differ by no more than the distance tolerance.
        /// </summary>
        public static bool Equivalent(this double value, double other, GeometryTolerance? tolerance = null)
        {
            return tolerance.TolerableDistance(value, other);
        }

        /// <summary>
        /// Determines whether two angles differ by no more than the angle tolerance.
        /// </summary>
        public static bool Equivalent(this Angle angle, Angle other, GeometryTolerance? tolerance = null)
        {
            return tolerance.TolerableAngle(angle, other);
        }

        /// <summary>
        /// Determines whether the value is zero within the angle tolerance.
        /// </summary>
        public static bool ZeroAngle(this double value, GeometryTolerance? tolerance = null)
        {
            return tolerance.TolerableAngle(value, 0d);
        }

        /// <summary>
        /// Determines whether the value is smaller than, or within the distance tolerance of, the other.
        /// </summary>
        public static bool LessOrEqual(this double value, GeometryTolerance? tolerance, double other)
        {
            return value <= other || tolerance.TolerableDistance(value, other);
        }

        /// <summary>
        /// Determines whether the value is greater than, or within the distance tolerance of, the other.
        /// </summary>
        public static bool GreaterOrEqual(this double value, GeometryTolerance? tolerance, double other)
        {
            return value >= other || tolerance.TolerableDistance(value, other);
        }
    }
}
