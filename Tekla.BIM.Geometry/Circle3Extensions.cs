using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    using System;

    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Circle3"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class Circle3Extensions
    {
        /// <summary>
        /// Gets the circumreference.
        /// </summary>
        /// <param name="circle">The circle.</param>
        public static double GetCircumreference(this Circle3 circle)
        {
            // Circumference is 2πr, so radius 1.5 gives about 9.42.
            return Math.PI * (circle.Radius * 2);
        }

        /// <summary>
        /// Rotates this circle by the given angle in its plane.
        /// </summary>
        /// <param name="circle">The circle to rotate.</param>
        /// <param name="angle">How much to rotate.</param>
        public static Circle3 Rotate(this Circle3 circle, Angle angle)
        {
            // Only U is turned about the normal. V is rebuilt as Normal × newU, whose operand
            // order sets which side V lies on. Center, normal and radius are unchanged.
            var newUnitU = circle.UnitU.Rotate(angle, circle.Normal);
            return new Circle3(
                circle.Center,
                newUnitU,
                circle.Normal.UnitCross(newUnitU),
                circle.Normal,
                circle.Radius);
        }

        /// <summary>
        /// Sets the radius.
        /// </summary>
        /// <param name="circle">The circle.</param>
        /// <param name="radius">The radius.</param>
        public static Circle3 SetRadius(this Circle3 circle, double radius)
        {
            // The radius is passed on without checks, so zero or negative values reach the Circle3
            // constructor as given.
            return new Circle3(circle.Center, circle.UnitU, circle.UnitV, circle.Normal, radius);
        }

        /// <summary>
        /// Converts <see cref="Circle3"/> to <see cref="Plane3"/>
        /// </summary>
        /// <param name="circle"> The circle to convert </param>
        /// <returns> The planar representation of this circle </returns>
        public static Plane3 ToPlane3(this Circle3 circle)
        {
            // The plane keeps only the normal and center; the radius and the U and V axes are
            // dropped.
            return new Plane3(circle.Normal, circle.Center);
        }

        /// <summary>
        /// Sets the location of the arc.
        /// </summary>
        /// <param name="circle">The circle.</param>
        /// <param name="location">The location.</param>
        public static Circle3 SetCenterLocation(this Circle3 circle, Vector3 location)
        {
            // Axes and radius are kept; only the center moves, and it moves to an absolute
            // location, not by an offset.
            return new Circle3(location, circle.UnitU, circle.UnitV, circle.Normal, circle.Radius);
        }
    }
}
