using Tekla.BIM.Collections;
using Tekla.Common.Geometry;

namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Represents a 3D coordinate system, with an origin and three axes which are unit vectors.
    /// </summary>
    public struct CoordinateSystem3 : System.IEquatable<CoordinateSystem3>
    {
        /// <summary>
        /// The work plane.
        /// </summary>
        public static CoordinateSystem3 WorkPlane = new CoordinateSystem3(
            Vector3.Zero,
            UnitVector3.UnitX,
            UnitVector3.UnitY,
            UnitVector3.UnitZ);

        /// <summary>
        /// The origin point of this instance.
        /// </summary>
        private readonly Vector3 origin;

        /// <summary>
        /// The unit X vector for this instance.
        /// </summary>
        private readonly UnitVector3 unitX;

        /// <summary>
        /// The unit Y vector for this instance.
        /// </summary>
        private readonly UnitVector3 unitY;

        /// <summary>
        /// The unit Z vector for this instance.
        /// </summary>
        private readonly UnitVector3 unitZ;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateSystem3" /> struct.
        /// </summary>
        /// <param name="origin">
        /// The origin point.
        /// </param>
        /// <param name="unitX">
        /// The unit X vector.
        /// </param>
        /// <param name="unitY">
        /// The unit Y vector.
        /// </param>
        public CoordinateSystem3(Vector3 origin, UnitVector3 unitX, UnitVector3 unitY)
            : this(origin, unitX, unitY, unitX.UnitCross(unitY))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateSystem3" /> struct.
        /// </summary>
        /// <param name="origin">
        /// The origin point.
        /// </param>
        /// <param name="unitX">
        /// The unit X vector.
        /// </param>
        /// <param name="unitY">
        /// The unit Y vector.
        /// </param>
        /// <param name="unitZ">
        /// The unit Z vector.
        /// </param>
        public CoordinateSystem3(Vector3 origin, UnitVector3 unitX, UnitVector3 unitY, UnitVector3 unitZ)
        {
            // Axes are stored as given, with no orthogonality or handedness check. The
            // three-argument constructor derives Z as X × Y.
            this.origin = origin;
            this.unitX = unitX;
            this.unitY = unitY;
            this.unitZ = unitZ;
        }

        /// <summary>
        /// Gets the origin point of this coordinate system.
        /// </summary>
        /// <value>
        /// The origin.
        /// </value>
        public Vector3 Origin
        {
            get { return this.origin; }
        }

        /// <summary>
        /// Gets the unit X vector of this coordinate system.
        /// </summary>
        /// <value>
        /// The unit X vector.
        /// </value>
        public UnitVector3 UnitX
        {
            get { return this.unitX; }
        }

        /// <summary>
        /// Gets the unit Y vector of this coordinate system.
        /// </summary>
        /// <value>
        /// The unit Y vector.
        /// </value>
        public UnitVector3 UnitY
        {
            get { return this.unitY; }
        }

        /// <summary>
        /// Gets the unit Z vector of this coordinate system.
        /// </summary>
        /// <value>
        /// The unit Z vector.
        /// </value>
        public UnitVector3 UnitZ
        {
            get { return this.unitZ; }
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">
        /// The <see cref="object" /> to compare with this instance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            // A null or any other type gives false, since the is check fails.
            return other is CoordinateSystem3 && this.Equals((CoordinateSystem3)other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="CoordinateSystem3" /> is equal to this instance.
        /// </summary>
        /// <param name="other">
        /// The <see cref="CoordinateSystem3" /> to compare with this instance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="CoordinateSystem3" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(CoordinateSystem3 other)
        {
            // Components are compared with plain Equals and no tolerance, so systems differing
            // only by rounding compare unequal.
            return
                this.Origin.Equals(other.Origin) &&
                this.UnitX.Equals(other.UnitX) &&
                this.UnitY.Equals(other.UnitY) &&
                this.UnitZ.Equals(other.UnitZ);
        }

        /// <summary>
        /// Returns a hash code for this system.
        /// </summary>
        /// <returns>
        /// A hash code for this system that is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same four members as Equals, so equal instances hash alike.
            return Hashing.GetHashCode(this.origin, this.unitX, this.unitY, this.unitZ);
        }

        /// <summary>
        /// Gets a string representation of this coordinate system.
        /// </summary>
        /// <returns>
        /// A string that represents this coordinate system.
        /// </returns>
        public override string ToString()
        {
            // F3 keeps three decimals and uses the current culture, so the decimal separator
            // varies by culture. An origin of (1,2,3) prints as (1.000, 2.000, 3.000) where the
            // separator is a dot.
            var formatVector = new System.Func<Vector3, string>(
                v => string.Format("({0}, {1}, {2})", v.X.ToString("F3"), v.Y.ToString("F3"), v.Z.ToString("F3")));

            // The output is for display only; systems differing below 0.0005 in every component
            // print the same.
            return string.Format(
                "O:{0} X:{1} Y:{2} Z:{3}",
                formatVector(this.origin),
                formatVector(this.UnitX),
                formatVector(this.UnitY),
                formatVector(this.UnitZ));
        }
    }
}
