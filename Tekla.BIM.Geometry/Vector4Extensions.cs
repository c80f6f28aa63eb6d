/*
 * Converts between Vector3 and Vector4 by dropping or appending the fourth (W) component.
 */
namespace Tekla.BIM.Geometry {
	using Tekla.Common.Geometry;

	public static class Vector4Extensions
	{
		public static Vector3 ToVector3(this Vector4 vector)
		{
			return new Vector3(vector.X, vector.Y, vector.Z);
		}

		/// <summary>
		/// W defaults to 0.0; ToVector3 discards W, so a round trip keeps only X, Y and Z.
		/// </summary>
		public static Vector4 ToVector4(this Vector3 vector, double componentW = 0.0)
		{
			return new Vector4(vector.X, vector.Y, vector.Z, componentW);
		}
	}
}
