/*
 * Lets callers pass a nullable GeometryTolerance. A null value resolves to
 * GeometryTolerance.Model, with angle 1E-05 and distance 0.001, and the call is forwarded to the
 * matching instance check on the resolved tolerance.
 */
namespace Tekla.BIM.Geometry
{
    using Tekla.Common.Geometry;

    internal static class GeometryToleranceExtensions
    {
        internal static GeometryTolerance ThisOrDefault(this GeometryTolerance? tolerance)
        {
            return tolerance ?? GeometryTolerance.Model;
        }

        internal static bool TolerableAngle(this GeometryTolerance? tolerance, Tekla.Common.Geometry.Angle actual, Tekla.Common.Geometry.Angle expected)
        {
            return tolerance.ThisOrDefault().TolerableAngle(actual, expected);
        }

        internal static bool TolerableAngle(this GeometryTolerance? tolerance, double actual, double expected)
        {
            return tolerance.ThisOrDefault().TolerableAngle(actual, expected);
        }

        /// <summary>
        /// The ExactDistanceZero default compares the actual distance against zero.
        /// </summary>
        internal static bool TolerableDistance(this GeometryTolerance? tolerance, double actual, double expected = GeometryTolerance.ExactDistanceZero)
        {
            return tolerance.ThisOrDefault().TolerableDistance(actual, expected);
        }
    }
}
