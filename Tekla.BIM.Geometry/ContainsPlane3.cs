using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Class of extensions used to determine whether <see cref="Plane3"/> instances contain instances
    /// of other geometric entities.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class ContainsPlane3
    {
        /// <summary>
        /// Determines whether a plane contains a vector, with the specified tolerance for error.
        /// </summary>
        /// <param name="plane"> 
        /// The plane to evaluate against the vector.
        /// </param>
        /// <param name="point"> 
        /// The point to evaluate.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the plane contains the vector; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(this Plane3 plane, Vector3 point, GeometryTolerance? tolerance = null)
        {
            // A point is contained when its distance from the plane is within tolerance of zero.
            return tolerance.TolerableDistance(plane.DistanceTo(point), GeometryTolerance.ExactDistanceZero);
        }

        /// <summary>
        /// Determines whether a plane contains a sequence of vectors, with the specified tolerance for error.
        /// </summary>
        /// <param name="plane"> 
        /// The plane to evaluate against the vector.
        /// </param>
        /// <param name="points"> 
        /// The vectors to evaluate.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the plane contains the vectors; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// The <paramref name="points"/> collection parameter is uninitialized, or the collection is empty.
        /// </exception>
        public static bool Contains(
            this Plane3 plane,
            ICollection<Vector3> points,
            GeometryTolerance? tolerance = null)
        {
            // A null or empty collection throws ArgumentException in both cases, instead of the
            // true that All would give on an empty set.
            if (points == null || points.Count < 1)
            {
                throw new ArgumentException(
                    "The collection must be initialized and must have at least one item in it.",
                    "points");
            }

            // Checking stops at the first point off the plane.
            return points.All(point => plane.Contains(point, tolerance));
        }

        /// <summary>
        /// Determines whether a plane contains a line, with the specified tolerance for error.
        /// </summary>
        /// <param name="plane"> 
        /// The plane to evaluate against the vector.
        /// </param>
        /// <param name="line"> 
        /// The line to compare.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the plane contains the line;  otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(this Plane3 plane, Line3 line, GeometryTolerance? tolerance = null)
        {
            // The origin test rejects a parallel line lying beside the plane, and the parallel
            // test rejects a line that only crosses the plane at its origin.
            return
                plane.Contains(line.Origin, tolerance)
                && plane.ParallelTo(line, tolerance);
        }

        /// <summary>
        /// Determines whether a plane contains a segment, with the specified tolerance for error.
        /// </summary>
        /// <param name="plane"> 
        /// The plane to evaluate against the vector.
        /// </param>
        /// <param name="segment"> 
        /// The segment to compare.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the plane contains the segment;  otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(this Plane3 plane, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Two end points on the plane put the whole segment in it, so no separate parallel
            // test is needed.
            return
                plane.Contains(segment.NegativeEnd, tolerance)
                && plane.Contains(segment.PositiveEnd, tolerance);
        }

        /// <summary>
        /// Determines whether a plane contains a face, with the specified tolerance for error.
        /// </summary>
        /// <param name="plane"> 
        /// The plane to evaluate against the vector.
        /// </param>
        /// <param name="face"> 
        /// The face to compare.
        /// </param>
        /// <param name="tolerance"> 
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns> 
        /// <c>true</c> if the plane contains the face; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(
            this Plane3 plane,
            Face3 face,
            GeometryTolerance? tolerance = null)
        {
            // Only the first point is tested for distance, and the rest of the face is covered by
            // ParallelTo. First throws if the face has no points.
            return
                plane.Contains(face.Points.First(), tolerance)
                && plane.ParallelTo(face, tolerance);
        }
    }
}
