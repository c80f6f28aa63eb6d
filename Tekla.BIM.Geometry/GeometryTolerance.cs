namespace Tekla.BIM.Geometry
{
    using System;
    using Tekla.Common.Geometry;

    /// <summary>
    /// Defines tolerances for geometric calculations.
    /// </summary>
    public struct GeometryTolerance
    {
        /// <summary>
        /// The exact distance zero.
        /// </summary>
        public const double ExactDistanceZero = 0d;

        /// <summary>
        /// The exact dot product of the unit vectors in case the angle is 90 degrees.
        /// </summary>
        public const double ExactDotPerpendicular = 0d;

        /// <summary>
        /// The exact dod/angle cosine product of the unit vectors in case the angle is 0 degrees.
        /// </summary>
        public const double ExactDotStraight = 1d;

        /// <summary>
        /// The exact tolerance.
        /// </summary>
        public static readonly GeometryTolerance Exact = new GeometryTolerance(1E-09, 1E-09);

        /// <summary>
        /// The model tolerance.
        /// </summary>
        public static readonly GeometryTolerance Model = new GeometryTolerance(1E-05, 0.001);

        /// <summary>
        /// The dimension tolerance.
        /// </summary>
        public static readonly GeometryTolerance Dimension = new GeometryTolerance(0.01, 0.01);

        /// <summary>
        /// default(GeometryTolerance) leaves both values at zero, so only exact matches pass. The
        /// angle value is compared directly with whatever quantity the caller passes.
        /// </summary>
        private readonly double angleTolerance;
        private readonly double distanceTolerance;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryTolerance"/> class.
        /// </summary>
        /// <param name="angle">The angle tolerance. Angle values should not be below <see cref="Constants.ANGLE_EPSILON"/>.</param>
        /// <param name="distance">The distance tolerance. Distance values should not be below <see cref="Constants.EPSILON"/>.</param>
        public GeometryTolerance(double angle, double distance)
        {
            this.angleTolerance = angle;
            this.distanceTolerance = distance;
        }

        /// <summary>
        /// Gets the angle tolerance.
        /// </summary>
        public double Angle
        {
            get { return this.angleTolerance; }
        }

        /// <summary>
        /// Gets the distance tolerance.
        /// </summary>
        public double Distance
        {
            get { return this.distanceTolerance; }
        }

        internal static bool Tolerable(double actual, double expectedExact, double tolerance)
        {
            // The bound is inclusive: a difference equal to the tolerance passes.
            return Math.Abs(actual - expectedExact) <= tolerance;
        }

        internal bool TolerableAngle(Tekla.Common.Geometry.Angle actual, Tekla.Common.Geometry.Angle expected)
        {
            // Angles are compared in radians.
            return this.TolerableAngle(actual.Radians, expected.Radians);
        }

        internal bool TolerableAngle(double actual, double expected = 0.0)
        {
            return Tolerable(actual, expected, this.angleTolerance);
        }

        internal bool TolerableDistance(double actual, double expected = 0.0)
        {
            return Tolerable(actual, expected, this.distanceTolerance);
        }
    }
}
