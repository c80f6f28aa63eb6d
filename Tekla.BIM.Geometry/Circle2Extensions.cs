using System;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Contains miscellaneous extensions for <see cref="Circle2"/>.
    /// </summary>
    /// <remarks>
    /// "-Extensions" classes are meant to aggregate extensions into logical groups regardless of where they are located
    /// in the class structure. This makes them easier to find if files are organized per entity and also makes it
    /// easier to find all extensions regardless of what class they are for.
    /// </remarks>
    public static class Circle2Extensions
    {
        /// <summary>
        /// Represents Circle from three points.
        /// </summary>
        /// <param name="circle">Circle primitive.</param>
        /// <param name="startPoint">Circle start point.</param>
        /// <param name="endPoint">Circle end point.</param>
        /// <param name="arcPoint">Circle arc point.</param>
        /// <returns>Parameterized circle.</returns>
        public static Circle2 FromThreePoints(
            this Circle2 circle,
            Vector2 startPoint,
            Vector2 endPoint,
            Vector2 arcPoint)
        {
            var limit = false;
            var center = new Vector2();

            // When a center is found, limit picks the radius. With limit set, the center is the
            // chord's middle and the radius is half the start-end distance; otherwise the radius is
            // the distance from startPoint to the computed center.
            if (CircumCentreOf3Points(startPoint, endPoint, arcPoint, ref center, ref limit))
            {
                return limit
                    ? new Circle2(center, new Segment2(endPoint, startPoint).Length() / 2)
                    : new Circle2(center, new Segment2(startPoint, center).Length());
            }

            // Equal start and end points, or a zero determinant, give a default Circle2 instead of
            // an exception.
            return new Circle2();
        }

        /// <summary>
        /// Gets the angle.
        /// </summary>
        /// <param name="circle">The circle.</param>
        /// <param name="point">The point.</param>
        public static Angle GetAngle(this Circle2 circle, Vector2 point)
        {
            // Angles are measured from the circle's own zero direction. unitX has the radius as
            // its length, but both dot products scale by it equally, so Atan2 is unaffected.
            var unitX = circle.GetEdgePoint(Angle.Zero) - circle.Center;
            // Negating the perpendicular fixes which way angles grow; dropping the minus would
            // mirror every angle.
            var unitY = -unitX.Perpendicular();
            var v = point - circle.Center;

            var angle = Angle.FromRadians(Math.Atan2(v.Dot(unitY), v.Dot(unitX)));
            // Atan2 gives values in (-π, π]. Shifting negatives by a full circle puts the result
            // in [0, 360) degrees, so -90 becomes 270.
            if (angle < Angle.Zero)
            {
                angle += Angle.FullCircle;
            }

            return angle;
        }

        /// <summary>
        /// To the arc2.
        /// </summary>
        /// <param name="circle">The circle.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        public static Arc2 ToArc2(this Circle2 circle, Vector2 startPoint, Vector2 endPoint)
        {
            var startAngle = circle.GetAngle(startPoint);
            // Both angles are in [0, 360), so this difference lies in (-360, 360).
            var deltaAngle = circle.GetAngle(endPoint) - startAngle;

            // Fold the delta into [-180, 180] so the arc takes the shorter way round. Start 350
            // and end 10 give -340, which becomes 20; exactly 180 is kept.
            if (deltaAngle > Angle.HalfCircle)
            {
                deltaAngle -= Angle.FullCircle;
            }
            else if (deltaAngle < Angle.Zero - Angle.HalfCircle)
            {
                deltaAngle += Angle.FullCircle;
            }

            return new Arc2(circle, startAngle, deltaAngle);
        }

        /// <summary>
        /// Circumcentres the of3 points.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="arcPoint">The arc point.</param>
        /// <param name="circumCentre">The circum centre.</param>
        /// <param name="limit">if set to <c>true</c> [limit].</param>
        private static bool CircumCentreOf3Points(
            Vector2 startPoint,
            Vector2 endPoint,
            Vector2 arcPoint,
            ref Vector2 circumCentre,
            ref bool limit)
        {
            var success = false;
            // Equal start and end give no chord, so the method reports failure and leaves the
            // center untouched.
            if (startPoint.Equals(endPoint) == false)
            {
                var line = new Segment2(startPoint, endPoint);
                var halfLength = line.Length() / 2;
                var chordMiddle = line.Origin;

                // The general circumcenter formula runs unless arcPoint is about halfLength from the
                // chord's middle, on the circle with the chord as diameter. Then chordMiddle itself
                // becomes the center and limit is set.
                if (Math.Abs(new Segment2(chordMiddle, arcPoint).Length() - halfLength) >= GeometryTolerance.Model.Distance)
                {
                    Vector2 zeroPt = startPoint; // Local zero point is needed to increase precision.

                    var sp = arcPoint - zeroPt;
                    var ep = endPoint - zeroPt;

                    // d is twice the 2D cross product of sp and ep, and is zero when they are
                    // parallel. The two lines below give the center of the circle through the zero
                    // point, sp and ep relative to the zero point, and adding the zero point moves
                    // it back. For sp (2,0) and ep (0,2), d is 8 and the relative center is (1,1).
                    var d = 2 * ((sp.X * ep.Y) - (sp.Y * ep.X));
                    // double.Epsilon is the smallest positive double, so only a d of exactly zero
                    // is rejected. Nearly parallel vectors still divide and can give a very
                    // distant center.
                    if (Math.Abs(d) > double.Epsilon)
                    {
                        circumCentre.X = zeroPt.X + (((ep.Y * sp.SquaredLength) - (sp.Y * ep.SquaredLength)) / d);
                        circumCentre.Y = zeroPt.Y + (((sp.X * ep.SquaredLength) - (ep.X * sp.SquaredLength)) / d);
                        success = true;
                    }
                }
                else
                {
                    circumCentre.X = chordMiddle.X;
                    circumCentre.Y = chordMiddle.Y;
                    limit = true;
                    success = true;
                }
            }

            return success;
        }
    }
}
