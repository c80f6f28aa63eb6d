/*
 * Exercises the geometry value types and their extension methods through xUnit facts. The areas
 * covered are tolerance-based equivalence, parallel and perpendicular relations, containment,
 * plane construction, face measures, intersections, convex hulls, transforms, circles, arcs and
 * point lists. Small private helpers build the fixtures: V makes a vector whose z defaults to 0,
 * Deg turns degrees into an Angle, Square and SquareWithCut build square faces in the z = 0 plane,
 * and Near asserts equivalence under the exact tolerance, element by element for sequences. Apart
 * from the read-only axis aliases, each fact builds its own values, and the one fact that changes
 * the thread culture restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Tekla.BIM.Geometry;
using Tekla.Common.Geometry;
using Xunit;

namespace Tekla.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Short aliases for the three world axes, used as directions, plane normals and box or
        /// circle axes throughout.
        /// </summary>
        private static readonly UnitVector3 X = UnitVector3.UnitX, Y = UnitVector3.UnitY, Z = UnitVector3.UnitZ;

        /// <summary>
        /// Builds a point or vector with z defaulting to 0, so most fixtures lie in the XY plane.
        /// </summary>
        private static Vector3 V(double x, double y, double z = 0)
        {
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Converts degrees to an Angle through radians, so Deg(90) holds π/2 radians.
        /// </summary>
        private static Angle Deg(double degrees)
        {
            return Angle.FromRadians(degrees * Math.PI / 180);
        }

        /// <summary>
        /// Builds a square in the z = 0 plane with corners (at, at) to (at + size, at + size),
        /// listed counter-clockwise when seen from +Z; any faces passed in cuts become its holes.
        /// With this corner order the face normal is +Z, as FacesGiveAreaEdgesAndTransforms
        /// asserts.
        /// </summary>
        private static Face3 Square(double size, double at = 0, params Face3[] cuts)
        {
            return new Face3(new[] { V(at, at), V(at + size, at), V(at + size, at + size), V(at, at + size) }, cuts);
        }

        /// <summary>
        /// A 10 by 10 square from the origin with a 2 by 2 hole from (4,4) to (6,6), so a point
        /// such as (5,5) lies in the hole and therefore outside the face.
        /// </summary>
        private static Face3 SquareWithCut()
        {
            return Square(10, 0, Square(2, 4));
        }

        /// <summary>
        /// Compares under GeometryTolerance.Exact rather than the default, so a 0.0005 difference
        /// that the default accepts still fails here; the message shows both values.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(expected.Equivalent(actual, GeometryTolerance.Exact), expected + " != " + actual);
        }

        /// <summary>
        /// Checks the counts first because Zip stops at the shorter sequence, which would otherwise
        /// let a missing or extra point pass; the pairs are then compared in order.
        /// </summary>
        private static void Near(Vector3[] expected, IEnumerable<Vector3> actual)
        {
            Assert.Equal(expected.Length, actual.Count());
            foreach (var pair in expected.Zip(actual, (e, a) => new[] { e, a }))
            {
                Near(pair[0], pair[1]);
            }
        }

        [Fact]
        public void ComparisonsHoldWithinTheTolerance()
        {
            // The default tolerance absorbs a 0.0005 gap that Exact rejects, and Dimension is
            // loose enough to accept 0.005; ZeroVector treats 0.0005 as zero but not 0.01.
            Assert.True(V(1, 2, 3).Equivalent(V(1, 2, 3.0005)));
            Assert.False(V(1, 2, 3).Equivalent(V(1, 2, 3.0005), GeometryTolerance.Exact));
            Assert.True(V(1, 2, 3).Equivalent(V(1, 2, 3.005), GeometryTolerance.Dimension));
            Assert.True(V(0, 0, 0.0005).ZeroVector());
            Assert.False(V(0, 0, 0.01).ZeroVector());
            // default(UnitVector3) counts as a zero vector, so code must not assume that every
            // UnitVector3 has length one.
            Assert.True(default(UnitVector3).ZeroVector());
            Assert.False(X.ZeroVector());

            // Unit vectors compare by direction: a 1e-6 tilt passes and a 0.01 tilt fails, while
            // opposite directions match only when the second argument allows reversal.
            Assert.True(X.Equivalent(new UnitVector3(1, 1e-6, 0)));
            Assert.False(X.Equivalent(new UnitVector3(1, 0.01, 0)));
            Assert.False(X.Equivalent(-X));
            Assert.True(X.Equivalent(-X, true));
            // Line equivalence compares the origin point too: moving it by 1 along its own
            // direction makes the lines non-equivalent, even though they cover the same points.
            Assert.True(new Line3(V(0, 0), X).Equivalent(new Line3(V(0, 0, 0.0001), X)));
            Assert.False(new Line3(V(0, 0), X).Equivalent(new Line3(V(1, 0), X)));
            // Segments are ordered, so reversed endpoints match only when the reversal flag is
            // set.
            Assert.False(new Segment3(V(0, 0), V(1, 0)).Equivalent(new Segment3(V(1, 0), V(0, 0))));
            Assert.True(new Segment3(V(0, 0), V(1, 0)).Equivalent(new Segment3(V(1, 0), V(0, 0)), true, null));
            // Plane equivalence ignores which point defines the plane, so any point on z = 1 gives
            // the same plane, but a flipped normal makes a different one.
            Assert.True(new Plane3(Z, V(0, 0, 1)).Equivalent(new Plane3(Z, V(5, 5, 1))));
            Assert.False(new Plane3(Z, V(0, 0, 1)).Equivalent(new Plane3(-Z, V(0, 0, 1))));

            // Faces must match point by point from the same starting corner: rotating the point
            // list by one, adding a hole or shifting the square by 1 each break equivalence.
            // Equals and GetHashCode agree for equal faces.
            Assert.True(SquareWithCut().Equivalent(SquareWithCut()));
            Assert.True(SquareWithCut().Equals(SquareWithCut()));
            Assert.Equal(SquareWithCut().GetHashCode(), SquareWithCut().GetHashCode());
            Assert.False(Square(10).Equivalent(SquareWithCut()));
            Assert.False(Square(10).Equivalent(Square(10, 1)));
            Assert.False(Square(10).Equivalent(new Face3(Square(10).Points.Skip(1).Concat(Square(10).Points.Take(1)))));
            Assert.True(new PolySegment3(new[] { V(0, 0), V(1, 0) }).Equivalent(new PolySegment3(new[] { V(0, 0), V(1, 0) })));
            Assert.False(new PolySegment3(new[] { V(0, 0), V(1, 0) }).Equivalent(new PolySegment3(new[] { V(0, 0), V(1, 0), V(2, 0) })));
            Assert.True(new AxisAlignedBox3(V(0, 0), V(2, 2, 2)).Equivalent(new AxisAlignedBox3(V(0, 0), V(2, 2, 2))));
            Assert.False(new AxisAlignedBox3(V(0, 0), V(2, 2, 2)).Equivalent(new AxisAlignedBox3(V(0, 0), V(2, 2, 3))));

            // The circle radius is compared with the default tolerance too, so a radius of 1.0005
            // matches 1.
            var circle = new Circle3(V(0, 0), X, Y, Z, 1);
            Assert.True(circle.Equivalent(circle.SetRadius(1.0005)));
            Assert.False(circle.Equivalent(circle.SetRadius(2)));
            var cylinder = new Cylinder3(new Line3(V(0, 0), Z), 1, 5);
            Assert.True(cylinder.Equivalent(new Cylinder3(new Line3(V(0, 0), Z), 1, 5)));
            Assert.False(cylinder.Equivalent(new Cylinder3(new Line3(V(0, 0), Z), 1, 6)));
            var arc = new Arc3(circle, Deg(0), Deg(90));
            Assert.True(arc.Equivalent(new Arc3(circle, Deg(0), Deg(90))));
            Assert.False(arc.Equivalent(new Arc3(circle, Deg(0), Deg(91))));
            // Coordinate systems compare axis by axis, so swapping X and Y gives a different
            // system even at the same origin.
            Assert.True(CoordinateSystem3.WorkPlane.Equivalent(new CoordinateSystem3(Vector3.Zero, X, Y)));
            Assert.False(CoordinateSystem3.WorkPlane.Equivalent(new CoordinateSystem3(Vector3.Zero, Y, X)));

            // Straight holds at both 180 and 360 degrees, and Perpendicular holds at 90 and 270;
            // 90.0001 degrees is still perpendicular under the default tolerance but not under
            // Exact.
            Assert.True(Deg(0).Zero());
            Assert.False(Deg(1).Zero());
            Assert.True(Deg(180).Straight() && Deg(360).Straight());
            Assert.False(Deg(90).Straight());
            Assert.True(Deg(90).Perpendicular() && Deg(270).Perpendicular());
            Assert.False(Deg(180).Perpendicular() || Deg(0).Perpendicular() || Deg(45).Perpendicular());
            Assert.True(Deg(90.0001).Perpendicular());
            Assert.False(Deg(90.0001).Perpendicular(GeometryTolerance.Exact));
        }

        [Fact]
        public void RelationsCompareDirectionsOfEveryKind()
        {
            var xLine = new Line3(V(0, 0), X);
            var xSegment = new Segment3(V(0, 5), V(3, 5));
            var xyPlane = new Plane3(Z, V(0, 0));
            var xzPlane = new Plane3(Y, V(0, 0));

            // ParallelTo ignores sense, so X is parallel to -X.
            Assert.True(X.ParallelTo(-X));
            Assert.False(X.ParallelTo(Y));
            Assert.True(X.PerpendicularTo(Y));
            Assert.False(X.PerpendicularTo(new UnitVector3(1, 1, 0)));
            // Lines, segments, planes, unit vectors and faces can all be mixed in ParallelTo and
            // PerpendicularTo, in either argument order.
            Assert.True(xLine.ParallelTo(xSegment) && xSegment.ParallelTo(xLine));
            Assert.True(xLine.PerpendicularTo(new Line3(V(0, 0), Y)));
            // A plane is parallel to a direction lying in it and perpendicular to its own normal,
            // which is the reverse of the relation between two vectors.
            Assert.True(xyPlane.ParallelTo(X) && xyPlane.ParallelTo(new Plane3(Z, V(0, 0, 5))));
            Assert.True(xyPlane.PerpendicularTo(xzPlane) && xyPlane.PerpendicularTo(Z));
            Assert.False(xyPlane.ParallelTo(xzPlane));
            // A face behaves like its plane: Square(1) has normal Z, so it is parallel to in-plane
            // lines and segments and perpendicular to Z.
            Assert.True(Square(1).ParallelTo(xyPlane) && Square(1).ParallelTo(xSegment));
            Assert.True(Square(1).PerpendicularTo(Z) && new Segment3(V(0, 0), V(0, 0, 1)).PerpendicularTo(Square(1)));
            Assert.True(xLine.ParallelTo(Square(1)) && Z.PerpendicularTo(Square(1)));

            // Collinear tolerates repeated points such as the (1,1) pair, and two identical points
            // still count as collinear.
            Assert.True(V(0, 0).Collinear(V(1, 1, 1), V(2, 2, 2)));
            Assert.False(V(0, 0).Collinear(V(1, 1, 1), V(2, 2, 2.1)));
            Assert.True(new[] { V(1, 1), V(1, 1), V(2, 2), V(5, 5) }.Collinear());
            Assert.True(new[] { V(1, 1), V(1, 1) }.Collinear());
            // Segments are collinear when they lie on one line even if they do not overlap, such
            // as 0..1 and 3..5 on the x axis; an empty segment array is collinear.
            Assert.True(new Segment3(V(0, 0), V(1, 0)).Collinear(new Segment3(V(3, 0), V(5, 0))));
            Assert.False(new Segment3(V(0, 0), V(1, 0)).Collinear(new Segment3(V(3, 1), V(5, 1))));
            Assert.True(V(7, 0).Collinear(new Segment3(V(0, 0), V(1, 0))));
            Assert.True(new[] { new Segment3(V(0, 0), V(1, 0)), new Segment3(V(2, 0), V(4, 0)) }.Collinear());
            Assert.True(new Segment3[0].Collinear());
            Assert.False(new[] { new Segment3(V(0, 0), V(1, 0)), new Segment3(V(2, 1), V(4, 1)) }.Collinear());
        }

        [Fact]
        public void ContainmentOfPointsAndSegments()
        {
            // Plane containment uses the default tolerance, so a point 0.0005 off the plane is
            // inside and one 0.01 off is not. An empty point list throws ArgumentException instead
            // of returning true.
            var xyPlane = new Plane3(Z, V(0, 0));
            Assert.True(xyPlane.Contains(V(5, 5, 0.0005)));
            Assert.False(xyPlane.Contains(V(5, 5, 0.01)));
            Assert.True(xyPlane.Contains(new List<Vector3> { V(1, 1), V(2, 3) }));
            Assert.Throws<ArgumentException>(() => xyPlane.Contains(new List<Vector3>()));
            Assert.True(xyPlane.Contains(new Line3(V(1, 1), X)));
            Assert.False(xyPlane.Contains(new Line3(V(1, 1), Z)));
            Assert.True(xyPlane.Contains(new Segment3(V(1, 1), V(4, 2))));
            Assert.False(xyPlane.Contains(new Segment3(V(1, 1), V(4, 2, 1))));
            Assert.True(xyPlane.Contains(Square(3)));

            var xLine = new Line3(V(0, 0), X);
            // A Line3 is unbounded, so x = 1000 is on it, and the direction of a contained segment
            // does not matter.
            Assert.True(xLine.Contains(V(1000, 0)));
            Assert.False(xLine.Contains(V(5, 0.01)));
            Assert.True(xLine.Contains(new Segment3(V(3, 0), V(-2, 0))));
            Assert.False(xLine.Contains(new Segment3(V(3, 1), V(-2, 1))));

            // A Segment3 is bounded, so x = 12 lies on its line but beyond the end at 10.
            var segment = new Segment3(V(0, 0), V(10, 0));
            Assert.True(segment.Contains(V(4, 0)));
            Assert.False(segment.Contains(V(12, 0)));
            Assert.True(segment.Contains(new Segment3(V(2, 0), V(5, 0))));
            Assert.False(segment.Contains(new Segment3(V(8, 0), V(12, 0))));

            // Segment2 also allows the tolerance past an endpoint, so 10.0005 counts while 12 does
            // not, and a contained segment may run in either direction.
            var flat = new Segment2(new Vector2(0, 0), new Vector2(10, 0));
            Assert.True(flat.Contains(new Vector2(4, 0)));
            Assert.True(flat.Contains(new Vector2(10.0005, 0)));
            Assert.False(flat.Contains(new Vector2(12, 0)));
            Assert.False(flat.Contains(new Vector2(4, 1)));
            Assert.True(flat.Contains(new Segment2(new Vector2(6, 0), new Vector2(1, 0))));
            Assert.False(flat.Contains(new Segment2(new Vector2(6, 0), new Vector2(11, 0))));
            Assert.False(flat.Contains(new Segment2(new Vector2(1, 0), new Vector2(6, 1))));

            // Points in the hole, outside the square or off its plane are not in the face.
            // Boundary points, whether on the outer edge at (0,5) or on the hole edge at (4,5),
            // are excluded by default and included when the second argument is true.
            var face = SquareWithCut();
            Assert.True(face.Contains(V(2, 2)));
            Assert.False(face.Contains(V(5, 5)));
            Assert.False(face.Contains(V(12, 5)));
            Assert.False(face.Contains(V(2, 2, 1)));
            Assert.False(face.Contains(V(0, 5)));
            Assert.True(face.Contains(V(0, 5), true));
            Assert.True(face.Contains(V(4, 5), true));
            Assert.False(face.Contains(V(4, 5), false));
        }

        [Fact]
        public void PlanesComeFromPointsSegmentsAndLines()
        {
            // TryGetPlane takes its normal from the point order: (0,0),(1,0),(0,1) turn
            // counter-clockwise seen from above and give +Z, and swapping the last two gives -Z.
            // It fails for collinear points, for a repeated point that leaves only two distinct
            // ones, and for four points not on one plane.
            Plane3 plane;
            Assert.True(new[] { V(0, 0, 2), V(1, 0, 2), V(0, 1, 2) }.TryGetPlane(out plane));
            Assert.True(plane.Equivalent(new Plane3(Z, V(0, 0, 2))));
            Assert.True(new[] { V(0, 0), V(0, 1), V(1, 0) }.TryGetPlane(out plane));
            Assert.True(plane.Normal.Equivalent(-Z));
            Assert.False(new[] { V(0, 0), V(1, 1), V(2, 2) }.TryGetPlane(out plane));
            Assert.False(new[] { V(0, 0), V(0, 0), V(1, 0) }.TryGetPlane(out plane));
            Assert.False(new[] { V(0, 0), V(1, 0), V(0, 1), V(0, 0, 1) }.TryGetPlane(out plane));
            Assert.True(V(0, 0).TryGetPlaneWith(new[] { V(1, 0), V(0, 1) }, out plane));

            // For a point with a line or segment, the plane holds both, so the point (0,0,1) with
            // an x-axis segment gives a normal along Y. A point on the line, or three collinear
            // points, give no plane and make PlaneWith throw InvalidOperationException.
            Assert.True(V(0, 1).PlaneWith(new Segment3(V(0, 0), V(1, 0))).Normal.ParallelTo(Z));
            Assert.True(new Segment3(V(0, 0), V(1, 0)).PlaneWith(V(0, 0, 1)).Normal.ParallelTo(Y));
            Assert.True(new Line3(V(0, 0), X).PlaneWith(V(0, 0, 1)).Normal.ParallelTo(Y));
            Assert.Throws<InvalidOperationException>(() => V(5, 0).PlaneWith(new Line3(V(0, 0), X)));
            Assert.Throws<InvalidOperationException>(() => V(0, 0).PlaneWith(V(1, 1), V(2, 2)));

            // Two lines give a plane when they are parallel and distinct or when they cross. Skew
            // lines fail, and so does the x axis against itself with its direction reversed and
            // its origin moved.
            var xLine = new Line3(V(0, 0), X);
            Assert.True(xLine.PlaneWith(new Line3(V(0, 1), X)).Normal.ParallelTo(Z));
            Assert.True(xLine.PlaneWith(new Line3(V(3, -2), Y)).Normal.ParallelTo(Z));
            Assert.False(xLine.TryGetPlaneWith(new Line3(V(0, 0, 1), Y), out plane));
            Assert.False(xLine.TryGetPlaneWith(new Line3(V(5, 0), -X), out plane));
            Assert.Throws<InvalidOperationException>(() => xLine.PlaneWith(new Line3(V(0, 0, 1), Y)));
            // This tilted line crosses the x axis at (3,0,0), so the plane holds X and (0,1,1),
            // and X × (0,1,1) = (0,-1,1) is its normal.
            Assert.True(xLine.TryGetPlaneWith(new Line3(V(3, 0), new UnitVector3(0, 1, 1)), out plane));
            Assert.True(plane.Normal.ParallelTo(new UnitVector3(0, -1, 1)));
            Assert.True(xLine.PlaneWith(new Line3(V(0, 0), Y)).Normal.ParallelTo(Z));

            // Segment pairs and mixed line and segment pairs follow the same rules. An x segment
            // at z = 0 and a y segment at z = 3 are skew, so the Try form fails and PlaneWith
            // throws; a segment on the line itself gives no plane.
            var ySegment = new Segment3(V(0, 0, 3), V(0, 1, 3));
            Assert.True(new Segment3(V(0, 0, 3), V(1, 0, 3)).PlaneWith(ySegment).Normal.ParallelTo(Z));
            Assert.False(new Segment3(V(0, 0), V(1, 0)).TryGetPlaneWith(ySegment, out plane));
            Assert.Throws<InvalidOperationException>(() => new Segment3(V(0, 0), V(1, 0)).PlaneWith(ySegment));
            Assert.True(xLine.PlaneWith(new Segment3(V(0, 0, 1), V(1, 0, 1))).Normal.ParallelTo(Y));
            Assert.True(new Segment3(V(0, 0), V(0, 1)).PlaneWith(xLine).Normal.ParallelTo(Z));
            Assert.False(xLine.TryGetPlaneWith(new Segment3(V(2, 0), V(4, 0)), out plane));
            // The vertical line at x = 5 passes the segment's end at x = 2, yet both lie in z = 0,
            // so the plane still forms with normal Z.
            Assert.True(new Line3(V(5, 0), Y).TryGetPlaneWith(new Segment3(V(0, 0), V(2, 0)), out plane));
            Assert.True(plane.Normal.ParallelTo(Z));
            Assert.Throws<InvalidOperationException>(() => xLine.PlaneWith(new Segment3(V(0, 1, 1), V(0, 2, 1))));
        }

        [Fact]
        public void FacesGiveAreaEdgesAndTransforms()
        {
            // The area comes out as 100 for SquareWithCut, so Area does not subtract the 2 by 2
            // hole. The tilted face rises to z = 1 and has area √2, a width of 1 times a slanted
            // side of √2.
            var face = SquareWithCut();
            Assert.True(face.Normal.Equivalent(Z));
            Assert.Equal(100, face.Area(), 9);
            Assert.Equal(Math.Sqrt(2), new Face3(new[] { V(0, 0), V(1, 0, 1), V(1, 1, 1), V(0, 1) }).Area(), 9);

            // Edges follow the point order and close the loop, so the fourth edge runs from (0,10)
            // back to (0,0); the hole's edges come separately, starting at its first corner (4,4).
            var edges = face.GetEdgeSegments();
            Assert.Equal(4, edges.Count);
            Assert.True(edges[3].Equivalent(new Segment3(V(0, 10), V(0, 0))));
            Assert.Equal(4, face.GetCutEdgeSegments().Count);
            Assert.True(face.GetCutEdgeSegments()[0].Equivalent(new Segment3(V(4, 4), V(6, 4))));

            // Invert flips the normal of the face and of its hole, and reorders the points so that
            // (0,10) comes first.
            var inverted = face.Invert();
            Assert.True(inverted.Normal.Equivalent(-Z));
            Assert.True(inverted.Points[0].Equivalent(V(0, 10)));
            Assert.True(inverted.Cuts[0].Normal.Equivalent(-Z));
            // Translate moves the hole and the plane as well, so hole corner (4,4,0) goes to
            // (5,6,3).
            var moved = face.Translate(V(1, 2, 3));
            Assert.True(moved.Points[0].Equivalent(V(1, 2, 3)) && moved.Cuts[0].Points[0].Equivalent(V(5, 6, 3)));
            Assert.True(moved.Plane.Equivalent(new Plane3(Z, V(0, 0, 3))));

            // The bow-tie order of the same four square corners makes the outline cross itself.
            Assert.False(face.IsSelfIntersecting());
            Assert.True(new Face3(new[] { V(0, 0), V(10, 10), V(10, 0), V(0, 10) }).IsSelfIntersecting());

            // GetClosestEdges lists the nearest edge first: (1,0.5) is 0.5 from the bottom edge
            // and 1 from the left one, giving edges[0] and then edges[3]. For a 0.1-high strip,
            // the point at mid height is equally close to the top and the bottom, and no more than
            // two edges come back.
            var closest = face.GetClosestEdges(V(1, 0.5));
            Assert.True(closest[0].Equivalent(edges[0]) && closest[1].Equivalent(edges[3]));
            Assert.Empty(new Face3(new[] { V(0, 0), V(10, 0), V(10, 0.1), V(0, 0.1) }).GetClosestEdges(V(5, 0.05)).Skip(2));

            // One result is returned per input point, in order: the edge holding the point, or
            // null. (5,0) lies on the bottom edge and (5,5) on no edge, while the corner (0,0)
            // resolves to the left edge edges[3]. Passing no points gives an empty result.
            var containing = face.GetContainingSegments(V(5, 0), V(5, 5), V(0, 0));
            Assert.True(containing[0].Value.Equivalent(edges[0]));
            Assert.Null(containing[1]);
            Assert.True(containing[2].Value.Equivalent(edges[3]));
            Assert.Empty(face.GetContainingSegments());

            // A face needs three or more non-collinear points; two points, or three on one line,
            // throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new Face3(new[] { V(0, 0), V(1, 0) }));
            Assert.Throws<ArgumentException>(() => new Face3(new[] { V(0, 0), V(1, 0), V(2, 0) }));
        }

        [Fact]
        public void IntersectionsHitInsideTheFaceOnly()
        {
            // Two lines intersect only where they meet within tolerance. A 0.0001 z gap still
            // gives a point, while parallel lines or a unit z gap give null.
            var xLine = new Line3(V(0, 0), X);
            Near(V(5, 0), xLine.IntersectionWith(new Line3(V(5, -5), Y)).Value);
            Near(V(5, 0), xLine.IntersectionWith(new Line3(V(5, -5, 0.0001), Y), GeometryTolerance.Model).Value);
            Assert.Null(xLine.IntersectionWith(new Line3(V(0, 1), X)));
            Assert.Null(xLine.IntersectionWith(new Line3(V(5, -5, 1), Y)));

            // Only the filled area of the face counts: (2,2) is hit, while the hole at (5,5),
            // points outside the square and a segment ending above the face all miss. A segment
            // through the edge point (0,5) misses unless the boundary flag is true.
            var face = SquareWithCut();
            Near(V(2, 2), face.IntersectionWith(new Segment3(V(2, 2, -1), V(2, 2, 1))).Value);
            Assert.Null(face.IntersectionWith(new Segment3(V(20, 2, -1), V(20, 2, 1))));
            Assert.False(face.Intersects(new Segment3(V(5, 5, -1), V(5, 5, 1))));
            Assert.False(face.Intersects(new Segment3(V(2, 2, 1), V(2, 2, 2))));
            Assert.True(face.Intersects(new Segment3(V(0, 5, -1), V(0, 5, 1))) == false);
            Assert.True(face.IntersectionWith(new Segment3(V(0, 5, -1), V(0, 5, 1)), true).HasValue);
            // Rays are one-sided: from z = 5 pointing down they reach the face, and pointing up
            // they do not. An unbounded line along Z hits, but a line parallel to the face plane
            // misses.
            Near(V(2, 2), face.IntersectionWith(new Ray3(V(2, 2, 5), -Z)).Value);
            Assert.False(face.Intersects(new Ray3(V(2, 2, 5), Z)));
            Assert.True(face.Intersects(new Line3(V(2, 2, 5), Z)));
            Assert.False(face.Intersects(new Line3(V(5, 5, 5), Z)));
            Assert.False(face.Intersects(new Line3(V(2, 2, 5), X)));

            // Clip keeps the part of a segment on the side the normal points to and keeps its
            // direction, so a downward segment keeps its upper half; a segment wholly in front or
            // lying in the plane comes back unchanged.
            var plane = new Plane3(Z, V(0, 0));
            Assert.True(plane.Clip(new Segment3(V(0, 0, 2), V(0, 0, -2))).Equivalent(new Segment3(V(0, 0, 2), V(0, 0))));
            Assert.True(plane.Clip(new Segment3(V(0, 0, -2), V(0, 0, 2))).Equivalent(new Segment3(V(0, 0), V(0, 0, 2))));
            Assert.True(plane.Clip(new Segment3(V(0, 0, 1), V(0, 0, 2))).Equivalent(new Segment3(V(0, 0, 1), V(0, 0, 2))));
            Assert.True(plane.Clip(new Segment3(V(1, 0), V(2, 0))).Equivalent(new Segment3(V(1, 0), V(2, 0))));

            // Side classification follows the normal: +z is InFront and -z is InBack, and 0.0001
            // above counts as OnPlane within tolerance.
            Assert.Equal(PlaneSideClassification.InFront, plane.SideClassification(V(3, 3, 5)));
            Assert.Equal(PlaneSideClassification.InBack, plane.SideClassification(V(3, 3, -5)));
            Assert.Equal(PlaneSideClassification.OnPlane, plane.SideClassification(V(3, 3, 0.0001)));
        }

        [Fact]
        public void ConvexHullKeepsTheOuterCornersWithTheStartPointLast()
        {
            // The hull drops the interior point (0.5,0.5), the edge midpoint (0.5,0) and the
            // repeated (1,1). For these points the corners run (0,1),(1,1),(1,0) and end with the
            // first input point (0,0).
            var points = new List<Vector3> { V(0, 0), V(1, 0), V(1, 1), V(0, 1), V(0.5, 0.5), V(0.5, 0), V(1, 1) };
            Near(new[] { V(0, 1), V(1, 1), V(1, 0), V(0, 0) }, points.MakeConvexPolygon());

            var tilted = new List<Vector3> { V(0, 0, 5), V(2, 0, 5), V(2, 2, 5), V(0, 2, 5), V(1, 1, 5) };
            var hull = tilted.MakeConvexPolygon();
            Assert.Equal(4, hull.Count);
            Assert.DoesNotContain(hull, p => p.Equivalent(V(1, 1, 5)));
            Assert.True(hull.Last().Equivalent(V(0, 0, 5)));

            // MakeConvexProjectedPolygon first drops the points onto the plane, so their z values
            // may differ; (1,1,7) projects inside the triangle and is discarded.
            var plane = new Plane3(Z, V(0, 0));
            var lifted = new List<Vector3> { V(0, 0, 1), V(3, 0, -1), V(0, 3, 2), V(1, 1, 7) };
            Near(new[] { V(0, 3), V(3, 0), V(0, 0) }, lifted.MakeConvexProjectedPolygon(plane));

            // Fewer than three points give an empty hull, while points not on one plane, or not on
            // the given plane, throw ArgumentException.
            Assert.Empty(new List<Vector3> { V(0, 0), V(1, 0) }.MakeConvexPolygon());
            Assert.Throws<ArgumentException>(() => new List<Vector3> { V(0, 0), V(1, 0), V(0, 1), V(0, 0, 1) }.MakeConvexPolygon());
            Assert.Throws<ArgumentException>(() => lifted.MakeConvexPolygon(plane));
        }

        [Fact]
        public void RotationsAndTransforms()
        {
            // Rotating about a direction turns around an axis through the origin. Rotating about a
            // Line3 turns around that line, so (2,0) rotated about the vertical line through (1,0)
            // lands on (1,1).
            Near(V(0, 1), V(1, 0).Rotate(Deg(90), Z));
            Near(V(1, 1), V(2, 0).Rotate(Deg(90), new Line3(V(1, 0), Z)));

            // Rotating the box about Z keeps its center and extents but turns its axes, Axis0 from
            // X to Y and Axis1 from Y to -X. GetCoordinateSystem takes the center as origin unless
            // an origin is passed in.
            var box = new Box3(V(1, 2, 3), X, Y, Z, 1, 2, 3).Rotate(Deg(90), Z);
            Near(V(1, 2, 3), box.Center);
            Near(Y, box.Axis0);
            Near(-X, box.Axis1);
            Assert.Equal(2, box.Extent1);
            var system = box.GetCoordinateSystem();
            Near(V(1, 2, 3), system.Origin);
            Near(-X, system.UnitY);
            Near(V(0, 0), box.GetCoordinateSystem(V(0, 0)).Origin);

            // Circle rotation turns the in-plane U and V axes around the normal, which stays Z.
            var circle = new Circle3(V(1, 1), X, Y, Z, 2).Rotate(Deg(90));
            Near(Y, circle.UnitU);
            Near(-X, circle.UnitV);
            Near(Z, circle.Normal);

            // A new Matrix4 acts as the identity here, so setting [0,3] to 5 adds an x translation
            // of 5.
            var matrix = new Matrix4();
            matrix[0, 3] = 5;
            Near(V(6, 2, 3), matrix.Transform(V(1, 2, 3)));

            // Polar conversion gives (0,1,0) for (1,90,0) and (0,0,2) for (2,0,90), so the second
            // and third components act as angles in degrees.
            Near(V(0, 1), V(1, 90, 0).ConvertPolarToCartesian());
            Near(V(0, 0, 2), V(2, 0, 90).ConvertPolarToCartesian());
            // Project returns the signed length along the unit direction, 3 for (3,4) on X.
            // ToVector4 sets W to 0 unless a value is given, and ToVector3 gets back the original
            // xyz.
            Assert.Equal(3, V(3, 4).Project(X), 9);
            Assert.Equal(0, V(0, 0).Project(X));
            var v4 = V(1, 2, 3).ToVector4(1);
            Assert.Equal(1, v4.W);
            Near(V(1, 2, 3), v4.ToVector3());
            Assert.Equal(0, V(1, 2, 3).ToVector4().W);
        }

        [Fact]
        public void CirclesAndArcs()
        {
            // FromThreePoints returns the circle through all three points. For (0,0),(4,0),(2,1)
            // the center is (2,-1.5) with radius 2.5, since 2² + 1.5² = 6.25. Two identical points
            // give a radius of 0.
            var circle = new Circle2().FromThreePoints(new Vector2(1, 1), new Vector2(3, 1), new Vector2(2, 2));
            Assert.Equal(2, circle.Center.X, 9);
            Assert.Equal(1, circle.Center.Y, 9);
            Assert.Equal(1, circle.Radius, 9);
            circle = new Circle2().FromThreePoints(new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 1));
            Assert.Equal(2, circle.Center.X, 9);
            Assert.Equal(-1.5, circle.Center.Y, 9);
            Assert.Equal(2.5, circle.Radius, 9);
            circle = new Circle2().FromThreePoints(new Vector2(1, 1), new Vector2(3, 1), new Vector2(2, 6));
            Assert.Equal(2, circle.Center.X, 9);
            Assert.Equal(3.4, circle.Center.Y, 9);
            Assert.Equal(2.6, circle.Radius, 9);
            Assert.Equal(0, new Circle2().FromThreePoints(new Vector2(1, 1), new Vector2(1, 1), new Vector2(2, 6)).Radius);

            // GetEdgePoint and GetAngle invert each other over the full turn, measuring the angle
            // from +X around the center, so the point straight below the center is at 270 degrees.
            var round = new Circle2(new Vector2(1, 1), 2);
            foreach (var degrees in new[] { 0d, 90, 200, 359 })
            {
                Assert.Equal(degrees, round.GetAngle(round.GetEdgePoint(Deg(degrees))).Degrees, 6);
            }

            Assert.Equal(270, round.GetAngle(new Vector2(1, -1)).Degrees, 9);
            // ToArc2 takes the short way between the two points: going from 350 to 10 degrees
            // gives +20, and the reverse gives -20, with the start angle kept at 350. For opposite
            // points the half turn comes out as +180.
            var unit = new Circle2(new Vector2(0, 0), 1);
            var arc = unit.ToArc2(unit.GetEdgePoint(Deg(350)), unit.GetEdgePoint(Deg(10)));
            Assert.Equal(350, arc.StartAngle.Degrees, 6);
            Assert.Equal(20, arc.DeltaAngle.Degrees, 6);
            Assert.Equal(-20, unit.ToArc2(unit.GetEdgePoint(Deg(10)), unit.GetEdgePoint(Deg(350))).DeltaAngle.Degrees, 6);
            Assert.Equal(180, unit.ToArc2(new Vector2(1, 0), new Vector2(-1, 0)).DeltaAngle.Degrees, 6);

            // The circumference is 2πr, which is 3π for r = 1.5; SetCenterLocation moves the
            // circle's plane along with its center.
            var circle3 = new Circle3(V(0, 0), X, Y, Z, 1.5);
            Assert.Equal(3 * Math.PI, circle3.GetCircumreference(), 9);
            Assert.True(circle3.SetCenterLocation(V(0, 0, 4)).ToPlane3().Equivalent(new Plane3(Z, V(0, 0, 4))));
            Assert.Equal(2, circle3.SetRadius(2).Radius);

            // The third Arc3 argument is the delta angle, and the curve length is the radius times
            // the signed delta, so 90 degrees on a unit circle gives π/2 and -90 degrees gives
            // -π/2. SetRadius keeps the angles, and Translate moves only the center, leaving the
            // start angle at 30.
            var arc3 = new Arc3(new Circle3(V(0, 0), X, Y, Z, 1), Deg(30), Deg(90));
            Assert.Equal(Math.PI / 2, arc3.GetCurveLength(), 9);
            Assert.Equal(-Math.PI / 2, new Arc3(arc3.Circle, Deg(0), Deg(-90)).GetCurveLength(), 9);
            var resized = arc3.SetRadius(2);
            Assert.Equal(2, resized.Circle.Radius);
            Assert.Equal(90, resized.DeltaAngle.Degrees, 9);
            Near(V(6, 0), arc3.SetCenterLocation(V(5, 0)).Translate(V(1, 0)).Circle.Center);
            Assert.Equal(30, arc3.Translate(V(1, 0)).StartAngle.Degrees, 9);
        }

        [Fact]
        public void PointListsAndPolySegments()
        {
            // By default ToLinkedSegmentList skips the zero-length step from the repeated (0,0),
            // leaving 2 segments, while passing false for both flags keeps all 3 steps. Passing
            // true closes the path back to its first point, but a path already ending at its start
            // gains no extra segment, and an empty input gives an empty list.
            var points = new[] { V(0, 0), V(0, 0), V(3, 0), V(3, 4) };
            Assert.Equal(2, points.ToLinkedSegmentList().Count);
            Assert.Equal(3, points.ToLinkedSegmentList(false, false).Count);
            var loop = points.ToLinkedSegmentList(true);
            Assert.Equal(3, loop.Count);
            Assert.True(loop[2].Equivalent(new Segment3(V(3, 4), V(0, 0))));
            Assert.Equal(2, new[] { V(0, 0), V(3, 0), V(0, 0) }.ToLinkedSegmentList(true).Count);
            Assert.Empty(new Vector3[0].ToLinkedSegmentList(true));

            // RemoveDuplicates returns how many points it removed, 1 here. The remaining path
            // (0,0),(3,0),(3,4) has length 3 + 4 = 7, and its centroid is the average of the
            // points, (2, 4/3).
            var list = points.ToList();
            Assert.True(list.HasDuplicates());
            Assert.Equal(1, list.RemoveDuplicates());
            Assert.False(list.HasDuplicates());
            Assert.Equal(7, list.CalculateLength(), 9);
            Near(V(2, 4 / 3.0), list.GetCentroid());

            // ClosestSegmentTo can also report the distance: (4,2) is 1 from the vertical segment
            // at x = 3. A PolySegment3 needs two or more points.
            var poly = new PolySegment3(list);
            Assert.Equal(2, poly.Segments.Count);
            Assert.Equal(2, poly.Count());
            double distance;
            Assert.True(poly.ClosestSegmentTo(V(4, 2), out distance).Equivalent(new Segment3(V(3, 0), V(3, 4))));
            Assert.Equal(1, distance, 9);
            Assert.True(poly.ClosestSegmentTo(V(1, -1)).Equivalent(new Segment3(V(0, 0), V(3, 0))));
            Assert.Throws<ArgumentException>(() => new PolySegment3(new[] { V(0, 0) }));

            // MoveTo replaces the origin and Translate shifts it; both keep the direction.
            var line = new Line3(V(0, 0), X);
            Near(V(1, 2, 3), line.MoveTo(V(1, 2, 3)).Origin);
            Near(V(0, 0, 6), line.Translate(Z, 6).Origin);
            Assert.True(line.Translate(V(1, 1)).Direction.Equivalent(X));

            // This is a 3-4-5 segment; (7,9) lies on its extension beyond the end, so its distance
            // to the line form is 0.
            var flat = new Segment2(new Vector2(1, 1), new Vector2(4, 5));
            Assert.Equal(5, flat.Length(), 9);
            Assert.Equal(0, new Vector2(7, 9).DistanceTo(flat.AsLine2()), 9);

            // Boxes that touch along the shared side at x = 2 count as intersecting, while a 0.1
            // gap or a box wholly above do not.
            var box = new AxisAlignedBox2(new Vector2(0, 0), new Vector2(2, 2));
            Assert.True(box.Intersects(new AxisAlignedBox2(new Vector2(2, 1), new Vector2(3, 3)), GeometryTolerance.Model));
            Assert.True(box.Intersects(new AxisAlignedBox2(new Vector2(1, 1), new Vector2(3, 3)), GeometryTolerance.Model));
            Assert.False(box.Intersects(new AxisAlignedBox2(new Vector2(2.1, 1), new Vector2(3, 3)), GeometryTolerance.Model));
            Assert.False(box.Intersects(new AxisAlignedBox2(new Vector2(0, 3), new Vector2(1, 4)), GeometryTolerance.Model));

            // Equals is exact, unlike Equivalent, so a 1e-12 origin offset breaks it. A system
            // built from X and Y alone hashes the same as WorkPlane.
            Assert.True(CoordinateSystem3.WorkPlane.Equals((object)new CoordinateSystem3(Vector3.Zero, X, Y, Z)));
            Assert.False(CoordinateSystem3.WorkPlane.Equals(new CoordinateSystem3(V(0, 0, 1e-12), X, Y, Z)));
            Assert.Equal(CoordinateSystem3.WorkPlane.GetHashCode(), new CoordinateSystem3(Vector3.Zero, X, Y).GetHashCode());
            // ToString formats with the current culture, so the fact switches to the invariant
            // culture for a fixed decimal point and restores the previous culture in finally,
            // leaving later tests on the thread unaffected.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(
                    "O:(1.000, 2.000, 3.000) X:(1.000, 0.000, 0.000) Y:(0.000, 1.000, 0.000) Z:(0.000, 0.000, 1.000)",
                    new CoordinateSystem3(V(1, 2, 3), X, Y, Z).ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
