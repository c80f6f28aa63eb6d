using System;
using System.Collections.Generic;
using Tekla.BIM.Collections;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Class of extensions for verifying collinearity of <see cref="Vector3"/> instances.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class CollinearVector3
    {
        /// <summary>
        /// Determines whether a vector is collinear with the defined direction and origin, within a specified tolerance for error.
        /// </summary>
        /// <param name="first">
        /// The origin point of the comparison.
        /// </param>
        /// <param name="direction">
        /// The direction of the comparison.
        /// </param>
        /// <param name="other">
        /// The vector to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the vector is within the given tolerance of being collinear with the defined origin and direction; otherwise,
        /// <c>false</c>.
        /// </returns>
        public static bool Collinear(
            this Vector3 first,
            UnitVector3 direction,
            Vector3 other,
            GeometryTolerance? tolerance = null)
        {
            // The direction from first to other is compared with direction. The absolute dot
            // product accepts both ways along the line. If the difference cannot be normalized, as
            // when the points coincide, the point counts as collinear. For direction X and an
            // offset of (1,1,0), the dot is about 0.707, far from 1.
            UnitVector3 otherDirection;

            // The test is on direction, not distance, so the sideways offset allowed from the line
            // grows with distance from first.
            return (first - other).TryGetNormalized(out otherDirection) == false ||
                   tolerance.TolerableAngle(Math.Abs(direction.Dot(otherDirection)), GeometryTolerance.ExactDotStraight);
        }

        /// <summary>
        /// Determines whether a vector is collinear with a given segment, within a specified tolerance for error.
        /// </summary>
        /// <param name="vector">
        /// The vector to evaluate.
        /// </param>
        /// <param name="segment">
        /// The segment to verify the collinearity against.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the vector is within the given tolerance of being collinear with the segment; otherwise,
        /// <c>false</c>.
        /// </returns>
        public static bool Collinear(this Vector3 vector, Segment3 segment, GeometryTolerance? tolerance = null)
        {
            // Same test as the segment-first overload. The point is checked against the infinite
            // line, so positions past the segment ends still pass.
            return vector.Collinear(segment.Direction, segment.Origin, tolerance);
        }

        /// <summary>
        /// Determines whether a vector is collinear with two other vectors, within a specified tolerance for error.
        /// </summary>
        /// <param name="value">
        /// The origin vector to evaluate the collinearity against.
        /// </param>
        /// <param name="first">
        /// The first vector to evaluate the collinearity against.
        /// </param>
        /// <param name="second">
        /// The second vector to evaluate the collinearity against.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the vector is within the given tolerance of being collinear with the other two vectors; otherwise,
        /// <c>false</c>.
        /// </returns>
        public static bool Collinear(
            this Vector3 value,
            Vector3 first,
            Vector3 second,
            GeometryTolerance? tolerance = null)
        {
            // In the sequence overload, value and first set the line unless they coincide, and
            // second is then tested against it.
            return new[] { value, first, second }.Collinear(tolerance);
        }

        /// <summary>
        /// Determines whether a sequence of vectors are all collinear with each other, within a specified tolerance for
        /// error.
        /// </summary>
        /// <param name="points">
        /// The vector sequence to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the vectors are all collinear with each other within the defined tolerance, otherwise
        /// <c>false</c>.
        /// </returns>
        public static bool Collinear(this IEnumerable<Vector3> points, GeometryTolerance? tolerance = null)
        {
            // Fewer than two points is collinear by definition, since any one point lies on some
            // line.
            Vector3 first, second;
            using var enumerator = points.GetEnumerator();

            /* first next + skip of 2 first points to start check */
            if (enumerator.MoveNext(out first) == false || enumerator.MoveNext(out second) == false)
            {
                /* Less than 2 points is considered collinear */
                return true;
            }

            UnitVector3 direction;
            // Points equal to first are skipped until one differs and fixes the direction. If
            // every point coincides, the result is true.
            while ((second - first).TryGetNormalized(out direction) == false)
            {
                /* Try to get another pair "second!=first" */
                if (enumerator.MoveNext(out second) == false)
                {
                    /* Less than 2 points is considered collinear */
                    return true;
                }
            }

            // Each remaining point is tested against the line through first along direction. The
            // point that fixed the direction is not retested, and the loop stops at the first
            // failure.
            while (enumerator.MoveNext(out second))
            {
                if (first.Collinear(direction, second, tolerance) == false)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
