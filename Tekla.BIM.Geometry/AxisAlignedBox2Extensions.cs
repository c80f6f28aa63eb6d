using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Contains miscellaneous extensions for <see cref="AxisAlignedBox2"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class AxisAlignedBox2Extensions
    {
        /// <summary>
        /// Determines whether this instance intersects the other AxisAlignedBox2 with the specified tolerance.
        /// </summary>
        /// <param name="axisAlignedBox">The axisAlignedBox.</param>
        /// <param name="other">The other.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>True if intersection else false.</returns>
        public static bool Intersects(
            this AxisAlignedBox2 axisAlignedBox,
            AxisAlignedBox2 other,
            GeometryTolerance tolerance)
        {
            // Boxes intersect only when their ranges overlap on both X and Y. The comparisons are
            // inclusive within tolerance, so boxes that only touch along an edge or at a corner
            // count as intersecting.
            return axisAlignedBox.MaxX.GreaterOrEqual(tolerance, other.MinX) &&
                   axisAlignedBox.MinX.LessOrEqual(tolerance, other.MaxX) &&
                   axisAlignedBox.MaxY.GreaterOrEqual(tolerance, other.MinY) &&
                   axisAlignedBox.MinY.LessOrEqual(tolerance, other.MaxY);
        }
    }
}
