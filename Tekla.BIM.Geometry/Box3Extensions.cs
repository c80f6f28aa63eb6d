using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Box3"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class Box3Extensions
    {
        /// <summary>
        /// Gets the coordinate system.
        /// </summary>
        /// <param name="box">The box.</param>
        public static CoordinateSystem3 GetCoordinateSystem(this Box3 box)
        {
            // With no origin given, the box center is used, placing the box axes at the middle of
            // the box.
            return box.GetCoordinateSystem(box.Center);
        }

        /// <summary>
        /// Gets the coordinate system.
        /// </summary>
        /// <param name="box">The box.</param>
        /// <param name="origin">The origin.</param>
        public static CoordinateSystem3 GetCoordinateSystem(this Box3 box, Vector3 origin)
        {
            // Axis0, Axis1 and Axis2 become X, Y and Z in that order. The axes are used as given,
            // with no orthogonality or handedness check.
            return new CoordinateSystem3(origin, box.Axis0, box.Axis1, box.Axis2);
        }

        /// <summary>
        /// Rotates this box the given angle around the given rotation axis.
        /// </summary>
        /// <param name="box">The box to rotate.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="rotationAxis">The rotation axis.</param>
        public static Box3 Rotate(this Box3 box, Angle angle, UnitVector3 rotationAxis)
        {
            // One delegate serves all three axes, so the matrix is computed once. The center and
            // extents are kept, so the box turns about its own center, not the world origin.
            // GetNormalized turns each rotated vector back into a unit axis.
            var rotationMethod = angle.GetRotationMethod(rotationAxis);
            return new Box3(
                box.Center,
                rotationMethod(box.Axis0).GetNormalized(),
                rotationMethod(box.Axis1).GetNormalized(),
                rotationMethod(box.Axis2).GetNormalized(),
                box.Extent0,
                box.Extent1,
                box.Extent2);
        }
    }
}
