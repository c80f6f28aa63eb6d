using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Arc3"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class Arc3Extensions
    {
        /// <summary>
        /// Gets the curve length.
        /// </summary>
        /// <param name="arc">The arc.</param>
        public static double GetCurveLength(this Arc3 arc)
        {
            // This is the circumference scaled by the share of the full circle the arc spans. For
            // radius 1 and DeltaAngle 90 degrees it is 2π / 360 * 90, about 1.571. A negative
            // DeltaAngle gives a negative length.
            return arc.Circle.GetCircumreference() / Angle.FullCircle.Degrees * arc.DeltaAngle.Degrees;
        }

        /// <summary>
        /// Sets the radius.
        /// </summary>
        /// <param name="arc">The arc.</param>
        /// <param name="radius">The radius.</param>
        public static Arc3 SetRadius(this Arc3 arc, double radius)
        {
            // StartAngle and DeltaAngle are kept, so the arc spans the same angles on the resized
            // circle.
            return new Arc3(arc.Circle.SetRadius(radius), arc.StartAngle, arc.DeltaAngle);
        }

        /// <summary>
        /// Sets the the center location.
        /// </summary>
        /// <param name="arc">The arc.</param>
        /// <param name="location">The location.</param>
        public static Arc3 SetCenterLocation(this Arc3 arc, Vector3 location)
        {
            // Only the center moves, to an absolute location; the axes, radius and angles are
            // kept.
            return new Arc3(arc.Circle.SetCenterLocation(location), arc.StartAngle, arc.DeltaAngle);
        }

        /// <summary>
        /// Translates the arc to the specified offset.
        /// </summary>
        /// <param name="arc">The arc.</param>
        /// <param name="offset">The offset.</param>
        public static Arc3 Translate(this Arc3 arc, Vector3 offset)
        {
            // Unlike SetCenterLocation, the offset is added to the current center instead of
            // replacing it.
            return new Arc3(arc.Circle.SetCenterLocation(arc.Circle.Center + offset), arc.StartAngle, arc.DeltaAngle);
        }
    }
}
