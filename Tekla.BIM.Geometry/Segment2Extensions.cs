namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    /// <summary>
    /// Extension methods for <see cref="Segment2"/>
    /// </summary>
    public static class Segment2Extensions
    {
        /// <summary>
        /// Converts segment to line
        /// </summary>
        /// <param name="segment">Segment to convert</param>
        /// <returns>Line</returns>
        public static Line2 AsLine2(this Segment2 segment)
        {
            // The line passes through the segment's origin in the segment's direction, without
            // bounds.
            return new Line2(segment.Origin, segment.Direction);
        }

        /// <summary>
        /// Returns length of segment. <see cref="Segment2Extensions.Length"/> of two dimensional vector where the Z-component is equal to zero.
        /// </summary>
        /// <param name="segment">This segment</param>
        /// <returns>The length of this segment in two dimensions</returns>
        public static double Length(this Segment2 segment)
        {
            // Extent is half the segment's length, so it is doubled. For example, an extent of 2.5
            // gives a length of 5.
            return segment.Extent * 2d;
        }
    }
}
