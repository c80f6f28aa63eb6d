using System.Collections.Generic;
using System.Linq;
using Tekla.BIM.Collections;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Class of extensions for verifying collinearity of <see cref="Segment3"/> instances.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class CollinearSegment3
    {
        /// <summary>
        /// Determines whether a vector is collinear with a segment, with a specified tolerance for error.
        /// </summary>
        /// <param name="segment">
        /// The segment to compare the vector against.
        /// </param>
        /// <param name="vector">
        /// The vector to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the vector is within the given tolerance of being collinear with the segment; otherwise,
        /// <c>false</c>.
        /// </returns>
        public static bool Collinear(this Segment3 segment, Vector3 vector, GeometryTolerance? tolerance = null)
        {
            // The vector is tested as a point against the infinite line through Origin along
            // Direction. Points beyond the segment ends still count as collinear.
            return vector.Collinear(segment.Direction, segment.Origin, tolerance);
        }

        /// <summary>
        /// Determines whether another segment is collinear with a segment, with a specified tolerance for error.
        /// </summary>
        /// <param name="segment">
        /// The segment to compare another segment against.
        /// </param>
        /// <param name="otherSegment">
        /// The other segment to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the other segment is within the given tolerance of being collinear with the segment;
        /// otherwise, <c>false</c>.
        /// </returns>
        public static bool Collinear(this Segment3 segment, Segment3 otherSegment, GeometryTolerance? tolerance = null)
        {
            // Both ends of the other segment must lie on this segment's line. A parallel segment
            // on a separate line fails, and the two segments need not overlap.
            return segment.Collinear(otherSegment.NegativeEnd, tolerance) &&
                   segment.Collinear(otherSegment.PositiveEnd, tolerance);
        }

        /// <summary>
        /// Determines whether a sequence of segments are all collinear with each other, with a specified tolerance for
        /// error.
        /// </summary>
        /// <param name="segments">
        /// The segment sequence to evaluate.
        /// </param>
        /// <param name="tolerance">
        /// The maximum tolerance that the method considers a reliable distance.
        /// </param>
        /// <returns>
        /// <c>true</c> if all segments in the given sequence are within the given tolerance of being collinear with each
        /// other; otherwise, <c>false</c>.
        /// </returns>
        public static bool Collinear(this IEnumerable<Segment3> segments, GeometryTolerance? tolerance = null)
        {
            // An empty sequence counts as collinear. Every segment, the first included, is tested
            // against the first segment's line. The sequence is enumerated again by All, so a lazy
            // source runs twice.
            Segment3 firstSegment;
            return
                segments.Any(out firstSegment) == false
                || segments.All(segment => firstSegment.Collinear(segment, tolerance));
        }
    }
}
