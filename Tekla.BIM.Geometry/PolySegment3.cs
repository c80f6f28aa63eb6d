namespace Tekla.BIM.Geometry
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Tekla.Common.Geometry;

    /// <summary>
    /// <para>Represents "Poly-segment" - the curve created by joining any number of segments end-to-end</para>
    /// 
    /// <para>Poly-segments must have at least two points</para>
    /// </summary>
    public sealed class PolySegment3 : IEnumerable<Segment3>
    {
        /// <summary>
        /// All points orderly along the poly-segment
        /// </summary>
        private readonly IList<Vector3> points;

        /// <summary>
        /// Initializes a new instance of the PolySegment3 class
        /// </summary>
        /// <param name="points">Points to create the poly-segment from</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="points"/> has fewer than two items</exception>
        public PolySegment3(IEnumerable<Vector3> points)
        {
            // The points are copied and wrapped read-only, so changing the caller's collection
            // later does not affect this poly-segment.
            this.points = new List<Vector3>(points).AsReadOnly();

            // Two points are the minimum for one segment. Every other member relies on this, for
            // example the first MoveNext in ClosestSegmentTo.
            if (this.points.Count < 2)
            {
                throw new ArgumentException("A polysegment requires two or more points.", "points");
            }
        }

        /// <summary>
        /// Gets all (connected) segments
        /// </summary>
        public IList<Segment3> Segments
        {
            get
            {
                // The segment list is rebuilt on every access, so callers should cache it if they
                // read it repeatedly.
                return this.Points.ToLinkedSegmentList(false, true).AsReadOnly();
            }
        }
        
        /// <summary>
        /// Gets all points of the poly-segment
        /// </summary>
        public IList<Vector3> Points
        {
            get
            {
                return this.points;
            }
        }

        /// <summary>
        /// Gets the segment in this poly-segment which is closest to the given point
        /// </summary>
        /// <param name="point">Any point</param>
        /// <returns>The closest segment from the point</returns>
        public Segment3 ClosestSegmentTo(Vector3 point)
        {
            double distance;
            return this.ClosestSegmentTo(point, out distance);
        }

        /// <summary>
        /// Gets the segment in this poly-segment which is closest to the given point
        /// </summary>
        /// <param name="point">Any point</param>
        /// <param name="distance">Get the distance from the <paramref name="point"/> to the closest point</param>
        /// <returns>The closest segment from the point</returns>
        public Segment3 ClosestSegmentTo(Vector3 point, out double distance)
        {
            Segment3 closestSegment = default(Segment3);
            // Starts at the largest double so that the first segment always replaces it.
            distance = double.MaxValue;

            IEnumerator<Vector3> enumerator = this.Points.GetEnumerator();
            // The constructor guarantees at least two points, so this first MoveNext always
            // succeeds.
            enumerator.MoveNext();
            Vector3 lastPoint = enumerator.Current;
            while (enumerator.MoveNext())
            {
                var currentSegment = new Segment3(lastPoint, enumerator.Current);
                var currentDistance = currentSegment.DistanceTo(point);
                // The strict less-than keeps the earliest segment when distances are equal.
                if (currentDistance < distance)
                {
                    closestSegment = currentSegment;
                    distance = currentDistance;
                }

                lastPoint = enumerator.Current;
            }

            return closestSegment;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection
        /// </summary>
        /// <returns>An enumerator that iterates through the collection</returns>
        public IEnumerator<Segment3> GetEnumerator()
        {
            // Each enumeration builds a fresh segment list.
            return this.Segments.GetEnumerator();
        }
        
        /// <summary>
        /// Returns an enumerator that iterates through a collection
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
