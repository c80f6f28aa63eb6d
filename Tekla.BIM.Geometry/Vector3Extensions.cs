namespace Tekla.BIM.Geometry {
	using Tekla.Common.Geometry;
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	public static class Vector3Extensions
	{
		public static List<Segment3> ToLinkedSegmentList(this IEnumerable<Vector3> points, bool asClosedLoop = false, bool filterDuplicates = true, GeometryTolerance? tolerance = null)
		{
			var list = new List<Segment3>();
			using (IEnumerator<Vector3> enumerator = points.GetEnumerator())
			{
				if (!enumerator.MoveNext())
				{
					return list;
				}
				// The first point is kept so a closed loop can link the last point back to it.
				Vector3 firstPoint = enumerator.Current;
				Vector3 previousPoint = firstPoint;
				while (enumerator.MoveNext())
				{
					if (!filterDuplicates || !previousPoint.Equivalent(enumerator.Current, tolerance))
					{
						list.Add(new Segment3(previousPoint, enumerator.Current));
					}
					// The previous point advances even when a segment is skipped, so duplicate
					// runs collapse to one point.
					previousPoint = enumerator.Current;
				}
				if (asClosedLoop)
				{
					// Closing segment is skipped when the loop already ends on its start point.
					if (!filterDuplicates || !firstPoint.Equivalent(previousPoint, tolerance))
					{
						list.Add(new Segment3(previousPoint, firstPoint));
					}
				}
				return list;
			}
		}

		public static bool HasDuplicates(this IList<Vector3> points, GeometryTolerance? tolerance = null)
		{
			bool result = false;
			if (points.Count > 1)
			{
				for (int i = 0; i < points.Count - 1; i++)
				{
					for (int j = i + 1; j < points.Count; j++)
					{
						if (points[i].Equivalent(points[j], tolerance))
						{
							result = true;
							// This break leaves only the inner loop; the outer scan continues to
							// the end.
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps the first of each group of equivalent points; returns how many were removed.
		/// </summary>
		public static int RemoveDuplicates(this IList<Vector3> points, GeometryTolerance? tolerance = null)
		{
			int removedCount = 0;
			for (int i = 0; i < points.Count; i++)
			{
				for (int j = i + 1; j < points.Count; j++)
				{
					if (points[i].Equivalent(points[j], tolerance))
					{
						points.RemoveAt(j);
						// Stepping back keeps the index on the element that shifted into the
						// removed slot.
						j--;
						removedCount++;
					}
				}
			}
			return removedCount;
		}

		public static Vector3 Rotate(this Vector3 vector, Angle angle, UnitVector3 rotationAxis)
		{
			Func<Vector3, Vector3> rotationMethod = angle.GetRotationMethod(rotationAxis);
			return rotationMethod(vector);
		}

		public static Vector3 Rotate(this Vector3 vector, Angle angle, Line3 rotationAxis)
		{
			// Moves the axis to the origin, rotates, then moves back, so the rotation is about the
			// line, not the origin.
			vector -= rotationAxis.Origin;
			vector = vector.Rotate(angle, rotationAxis.Direction);
			return vector + rotationAxis.Origin;
		}

		public static double CalculateLength(this IList<Vector3> polygon)
		{
			double length = 0.0;
			// Open polyline: no segment from last point back to first.
			for (int i = 0; i < polygon.Count - 1; i++)
			{
				length += (polygon[i + 1] - polygon[i]).Length;
			}
			return length;
		}

		public static Vector3 GetCentroid(this IList<Vector3> points)
		{
			// An empty list throws from Aggregate.
			return points.Aggregate((a, b) => a + b) / points.Count;
		}

		/// <summary>
		/// Converts vector from polar coordinate system to cartesian coordinate system
		/// </summary>
		/// <param name="polarCoordinates">A vector that has spherical polar coordinates [R,Θ,Φ], where R is the distance to the origin, Θ is the horizontal angle, and Φ is the vertical angle.</param>
		/// <returns>Returns a vector with the converted cartesian coordinates [X,Y,Z].</returns>
		public static Vector3 ConvertPolarToCartesian(this Vector3 polarCoordinates)
		{
			// Angles are in degrees; for example [1, 90, 0] gives roughly (0, 1, 0).
			double radianAngleY = polarCoordinates.Y * Math.PI / 180.0;
			double radianAngleZ = polarCoordinates.Z * Math.PI / 180.0;

			return new Vector3(
				polarCoordinates.X * Math.Cos(radianAngleY) * Math.Cos(radianAngleZ),
				polarCoordinates.X * Math.Sin(radianAngleY) * Math.Cos(radianAngleZ),
				polarCoordinates.X * Math.Sin(radianAngleZ));
		}

		/// <summary>
		/// Projects the vector in to the vectors direction
		/// </summary>
		/// <param name="vector">Comparison vector.</param>
		/// <param name="projectionDirection">Direction where the vector is projected</param>
		/// <returns>Returns a signed projection distance from Origo point.</returns>
		public static double Project(this Vector3 vector, UnitVector3 projectionDirection)
		{
			UnitVector3 dir;
			if (vector.TryGetNormalized(out dir))
			{
				return dir.Dot(projectionDirection) * vector.Length;
			}
			// A vector that cannot be normalized has no direction, so its projection is zero.
			return 0;
		}
	}
}
