/*
 * Decides whether two geometric values of the same kind match within a GeometryTolerance, with one
 * overload family per type. Compound shapes are compared field by field with &&, so evaluation
 * stops at the first field that differs. Unit-vector fields end in a dot-product test, and point
 * or vector fields end in a distance test. A null tolerance is passed down unchanged and only
 * resolved to GeometryTolerance.Model by GeometryToleranceExtensions, so each short overload
 * behaves like passing Model.
 */
namespace Tekla.BIM.Geometry
{
    using System;

    public static class EquivalentExtensions3
    {
        public static bool Equivalent(this Tekla.Common.Geometry.UnitVector3 direction, Tekla.Common.Geometry.UnitVector3 otherDirection)
        {
            // Passing null here ends up as the Model tolerance once the nullable tolerance is
            // resolved.
            return direction.Equivalent(otherDirection, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.UnitVector3 direction, Tekla.Common.Geometry.UnitVector3 otherDirection, GeometryTolerance? tolerance)
        {
            // acceptCollinear is fixed to false, so opposite directions are rejected by this
            // overload.
            return direction.Equivalent(otherDirection, false, tolerance);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.UnitVector3 direction, Tekla.Common.Geometry.UnitVector3 otherDirection, bool acceptCollinear)
        {
            return direction.Equivalent(otherDirection, acceptCollinear, null);
        }

        /// <summary>
        /// The tolerance bounds |dot - 1|, a gap in cosine rather than an angle in radians, so with
        /// the Model angle tolerance of 1E-05 the dot product must be at least 0.99999. With
        /// acceptCollinear the absolute value is taken first: opposite vectors give dot -1, which
        /// becomes 1 and passes, while without it the gap is 2 and the test fails.
        /// </summary>
        public static bool Equivalent(this Tekla.Common.Geometry.UnitVector3 direction, Tekla.Common.Geometry.UnitVector3 otherDirection, bool acceptCollinear, GeometryTolerance? tolerance)
        {
            double dot = direction.Dot(otherDirection);
            return tolerance.TolerableAngle(acceptCollinear ? Math.Abs(dot) : dot, GeometryTolerance.ExactDotStraight);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Vector3 vector, Tekla.Common.Geometry.Vector3 otherVector)
        {
            return vector.Equivalent(otherVector, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Vector3 vector, Tekla.Common.Geometry.Vector3 otherVector, GeometryTolerance? tolerance)
        {
            // The distance between the two vectors must not exceed the distance tolerance; under
            // Model that is 0.001, so (0,0,0) and (0,0,0.0005) match.
            return tolerance.TolerableDistance(Tekla.Common.Geometry.DistanceVector3.DistanceTo(vector, otherVector), GeometryTolerance.ExactDistanceZero);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Line3 line, Tekla.Common.Geometry.Line3 otherLine)
        {
            return line.Equivalent(otherLine, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Line3 line, Tekla.Common.Geometry.Line3 otherLine, GeometryTolerance? tolerance)
        {
            // Origin and direction must both match, so the same infinite line described from
            // another origin point, or with the opposite direction, is not equivalent.
            return (line.Origin.Equivalent(otherLine.Origin, tolerance) && line.Direction.Equivalent(otherLine.Direction, tolerance));
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Segment3 segment, Tekla.Common.Geometry.Segment3 otherSegment)
        {
            return segment.Equivalent(otherSegment, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Segment3 segment, Tekla.Common.Geometry.Segment3 otherSegment, GeometryTolerance? tolerance)
        {
            // Direction is compared strictly here; use the overload with ignoreDirection to accept
            // opposite directions.
            return segment.Equivalent(otherSegment, false, tolerance);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Segment3 segment, Tekla.Common.Geometry.Segment3 otherSegment, bool ignoreDirection, GeometryTolerance? tolerance)
        {
            // ignoreDirection only relaxes the direction test by being passed on as
            // acceptCollinear; extent and origin must still match within tolerance.
            return ((segment.Extent.Equivalent(otherSegment.Extent, tolerance) && segment.Origin.Equivalent(otherSegment.Origin, tolerance)) && segment.Direction.Equivalent(otherSegment.Direction, ignoreDirection, tolerance));
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Plane3 plane, Tekla.Common.Geometry.Plane3 otherPlane)
        {
            return plane.Equivalent(otherPlane, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Plane3 plane, Tekla.Common.Geometry.Plane3 otherPlane, GeometryTolerance? tolerance)
        {
            // The normal test does not accept collinear vectors, so a plane written with the
            // opposite normal is not equivalent.
            return (plane.Constant.Equivalent(otherPlane.Constant, tolerance) && plane.Normal.Equivalent(otherPlane.Normal, tolerance));
        }

        public static bool Equivalent(this Face3 face, Face3 otherFace)
        {
            return face.Equivalent(otherFace, null);
        }

        public static bool Equivalent(this Face3 face, Face3 otherFace, GeometryTolerance? tolerance)
        {
            // Counts are checked first so the index loops below never read past either list. Plane
            // and normal are compared before any point.
            if (((face.Points.Count != otherFace.Points.Count) || (face.Cuts.Count != otherFace.Cuts.Count)) || (!face.Plane.Equivalent(otherFace.Plane, tolerance) || !face.Normal.Equivalent(otherFace.Normal, tolerance)))
            {
                return false;
            }
            // Points are matched pairwise by index, so the same outline started at another vertex
            // or listed in reverse order is not equivalent.
            for (int i = 0; i < face.Points.Count; i++)
            {
                if (!face.Points[i].Equivalent(otherFace.Points[i], tolerance))
                {
                    return false;
                }
            }
            for (int j = 0; j < face.Cuts.Count; j++)
            {
                // Cuts are compared by recursing into this same method, in list order.
                if (!face.Cuts[j].Equivalent(otherFace.Cuts[j], tolerance))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool Equivalent(this PolySegment3 polySegment, PolySegment3 otherPolySegment)
        {
            return polySegment.Equivalent(otherPolySegment, null);
        }

        public static bool Equivalent(this PolySegment3 polySegment, PolySegment3 otherPolySegment, GeometryTolerance? tolerance)
        {
            // Unequal point counts fail at once; this also keeps the index loop inside both lists.
            if (polySegment.Points.Count != otherPolySegment.Points.Count)
            {
                return false;
            }
            for (int i = 0; i < polySegment.Points.Count; i++)
            {
                if (!polySegment.Points[i].Equivalent(otherPolySegment.Points[i], tolerance))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool Equivalent(this Tekla.Common.Geometry.AxisAlignedBox3 axisAlignedBox, Tekla.Common.Geometry.AxisAlignedBox3 otherAxisAlignedBox, GeometryTolerance? tolerance = null)
        {
            // Here the tolerance is an optional parameter rather than a separate overload. The
            // centre and all three extents must match.
            return ((axisAlignedBox.Center.Equivalent(otherAxisAlignedBox.Center, tolerance) && axisAlignedBox.ExtentX.Equivalent(otherAxisAlignedBox.ExtentX, tolerance)) && (axisAlignedBox.ExtentY.Equivalent(otherAxisAlignedBox.ExtentY, tolerance) && axisAlignedBox.ExtentZ.Equivalent(otherAxisAlignedBox.ExtentZ, tolerance)));
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Circle3 circle, Tekla.Common.Geometry.Circle3 otherCircle)
        {
            return circle.Equivalent(otherCircle, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Circle3 circle, Tekla.Common.Geometry.Circle3 otherCircle, GeometryTolerance? tolerance)
        {
            // UnitU and UnitV are compared as well, so two circles covering the same points but
            // with rotated in-plane axes are not equivalent.
            return ((((circle.Center.Equivalent(otherCircle.Center, tolerance) && circle.Normal.Equivalent(otherCircle.Normal, tolerance)) && circle.Radius.Equivalent(otherCircle.Radius, tolerance)) && circle.UnitU.Equivalent(otherCircle.UnitU, tolerance)) && circle.UnitV.Equivalent(otherCircle.UnitV, tolerance));
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Cylinder3 cylinder, Tekla.Common.Geometry.Cylinder3 otherCylinder)
        {
            return cylinder.Equivalent(otherCylinder, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Cylinder3 cylinder, Tekla.Common.Geometry.Cylinder3 otherCylinder, GeometryTolerance? tolerance)
        {
            return ((cylinder.Axis.Equivalent(otherCylinder.Axis, tolerance) && cylinder.Height.Equivalent(otherCylinder.Height, tolerance)) && cylinder.Radius.Equivalent(otherCylinder.Radius, tolerance));
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Arc3 arc, Tekla.Common.Geometry.Arc3 otherArc)
        {
            return arc.Equivalent(otherArc, null);
        }

        public static bool Equivalent(this Tekla.Common.Geometry.Arc3 arc, Tekla.Common.Geometry.Arc3 otherArc, GeometryTolerance? tolerance)
        {
            // The whole circle, including its in-plane axes, must match before the start and delta
            // angles are compared.
            return ((arc.Circle.Equivalent(otherArc.Circle, tolerance) && arc.StartAngle.Equivalent(otherArc.StartAngle, tolerance)) && arc.DeltaAngle.Equivalent(otherArc.DeltaAngle, tolerance));
        }

        public static bool Equivalent(this CoordinateSystem3 coordSys, CoordinateSystem3 otherCoordSys)
        {
            return coordSys.Equivalent(otherCoordSys, null);
        }

        public static bool Equivalent(this CoordinateSystem3 coordSys, CoordinateSystem3 otherCoordSys, GeometryTolerance? tolerance)
        {
            // Each axis uses the strict direction test, so a system with a single flipped axis is
            // not equivalent.
            return (((coordSys.Origin.Equivalent(otherCoordSys.Origin, tolerance) && coordSys.UnitX.Equivalent(otherCoordSys.UnitX, tolerance)) && coordSys.UnitY.Equivalent(otherCoordSys.UnitY, tolerance)) && coordSys.UnitZ.Equivalent(otherCoordSys.UnitZ, tolerance));
        }

        public static bool ZeroVector(this Tekla.Common.Geometry.Vector3 vector, GeometryTolerance? tolerance = default(GeometryTolerance?))
        {
            // A vector counts as zero when its distance to Vector3.Zero is within the distance
            // tolerance, which is 0.001 under Model.
            return vector.Equivalent(Tekla.Common.Geometry.Vector3.Zero, tolerance);
        }

        public static bool ZeroVector(this Tekla.Common.Geometry.UnitVector3 unitVector, GeometryTolerance? tolerance = null)
        {
            // Each component is tested on its own with ZeroAngle under the same tolerance, and all
            // three must pass.
            return (((unitVector.X.ZeroAngle(tolerance) && unitVector.Y.ZeroAngle(tolerance)) && unitVector.Z.ZeroAngle(tolerance)));
        }
    }
}
