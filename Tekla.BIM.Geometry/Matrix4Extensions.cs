namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    public static class Matrix4Extensions
    {
        /// <summary>
        /// Transforms the specified vector by the specified transformation matrix.
        /// </summary>
        /// <param name="matrix">The transformation matrix.</param>
        /// <param name="vector">The vector.</param>
        /// <returns>Resulting vector.</returns>
        /// <remarks>Could throw if the matrix is invalid.</remarks>
        public static Vector3 Transform(this Matrix4 matrix, Vector3 vector)
        {
            // w is set to 1 so the matrix's translation is applied to the point.
            return (matrix * vector.ToVector4(1.0)).ToVector3();
        }
    }
}
