using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    using System;

    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Angle"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class AngleExtensions
    {
        /// <summary>
        /// Gets a method that rotates any <see cref="Vector3"/> around the given axis by this angle.
        /// </summary>
        /// <param name="angle"> The angle to use in the rotation. </param>
        /// <param name="rotationAxis"> The axis to rotate around. </param>
        /// <returns>
        /// A method that take a <see cref="Vector3"/> and gives back a new <see cref="Vector3"/> where the vector is
        /// rotated around the <paramref name="rotationAxis"/> by the given <paramref name="angle"/>.
        /// </returns>

        public static Func<Vector3, Vector3> GetRotationMethod(this Angle angle, UnitVector3 rotationAxis)
        {
            // The matrix is built once and captured by the returned delegate. Each call then only
            // transforms, which is why Box3.Rotate can reuse one delegate for three axes.
            var rotationMatrix = GetRotationMatrix(angle, rotationAxis);
            return vector => rotationMatrix.Transform(vector);
        }
        /// <summary>
        /// Gets the matrix which will rotate around the specified <paramref name="rotationAxis"/> with the given
        /// <paramref name="rotationAngle"/>.
        /// </summary>
        /// <param name="rotationAngle"> The angle to use when getting the matrix. </param>
        /// <param name="rotationAxis"> The axis to rotate around. </param>
        /// <returns> The matrix which will rotate something around a given axis with the given angle. </returns>
        private static Matrix4 GetRotationMatrix(this Angle rotationAngle, UnitVector3 rotationAxis)
        {
            // This is the axis-angle rotation matrix. The formula assumes rotationAxis has unit
            // length; a longer axis would scale as well as rotate.
            var result = new Matrix4();

            // Cache other variables
            var xy = rotationAxis.X * rotationAxis.Y;
            var xz = rotationAxis.X * rotationAxis.Z;
            var yz = rotationAxis.Y * rotationAxis.Z;
            var cosA = Math.Cos(rotationAngle.Radians);
            var sinA = Math.Sin(rotationAngle.Radians);

            // Set values
            result[0, 0] = rotationAxis.X * rotationAxis.X * (1 - cosA) + cosA;
            // Off-diagonal terms pair as shared*(1 - cosA) plus or minus axis*sinA, and flipping
            // those signs rotates by the opposite angle. For axis Z at 90 degrees, cosA is 0 and
            // sinA is 1, so [1,0] is 1, [0,1] is -1 and [0,0], [1,1] are 0.
            result[1, 0] = xy * (1 - cosA) + rotationAxis.Z * sinA;
            result[2, 0] = xz * (1 - cosA) - rotationAxis.Y * sinA;
            result[0, 1] = xy * (1 - cosA) - rotationAxis.Z * sinA;
            result[1, 1] = rotationAxis.Y * rotationAxis.Y * (1 - cosA) + cosA;
            result[2, 1] = yz * (1 - cosA) + rotationAxis.X * sinA;
            result[0, 2] = xz * (1 - cosA) + rotationAxis.Y * sinA;
            result[1, 2] = yz * (1 - cosA) - rotationAxis.X * sinA;
            result[2, 2] = rotationAxis.Z * rotationAxis.Z * (1 - cosA) + cosA;

            return result;
        }
        /// <summary>
        /// Gets the perpendicular.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="tolerance">The tolerance.</param>
        public static bool Perpendicular(this Angle angle, GeometryTolerance? tolerance = null)
        {
            // Don't consider 180-degree-angles perpendicular
            if (angle.Straight(tolerance))
            {
                // A straight angle is also a whole number of quadrants, so it would pass the
                // quadrant test below without this exit. Straight covers every multiple of 180
                // degrees, including 0 and 360, so those are never perpendicular.
                return false;
            }

            // Get the angles within one quadrant (meaning a quarter circle)
            angle %= Angle.Quadrant;

            // If the total angle is 90 degrees, the angle is perpendicular, so return true if the angle in the quarter
            // quadrant is 0-degree but false if it is not 0-degree
            return angle.Zero(tolerance);
        }

        /// <summary>
        /// Gets the straight.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="tolerance">The tolerance.</param>
        public static bool Straight(this Angle angle, GeometryTolerance? tolerance = null)
        {
            // Get the angles within one half-circle (meaning a 180-degree circle)
            angle %= Angle.HalfCircle;

            // If the angle is 0 after that removal of half-circles, then it's straight
            return angle.Zero(tolerance);
        }

        /// <summary>
        /// Gets the zero.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="tolerance">The tolerance.</param>
        public static bool Zero(this Angle angle, GeometryTolerance? tolerance = null)
        {
            // The tolerance may be null and is passed on unchanged to TolerableAngle.
            return tolerance.TolerableAngle(angle, Angle.Zero);
        }
    }
}
