namespace Tekla.BIM.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Tekla.BIM.Collections;
    using Tekla.Common.Geometry;

    /// <summary>
    /// A planar contour with optional inner cut faces. Points and cuts are held in read-only
    /// copies, so a built face never changes.
    /// </summary>
    [DebuggerDisplay("Points={Points.Count}, Cuts={Cuts.Count}")]
    public sealed class Face3 : IEquatable<Face3>
    {
        private readonly Tekla.Common.Geometry.Plane3 plane;
        private readonly IList<Vector3> contourPoints;
        private readonly IList<Face3> innerCuts;

        /// <summary>
        /// Initializes a new instance of the <see cref="Face3"/> class.
        /// </summary>
        /// <param name="points">Points of the face.</param>
        public Face3(IEnumerable<Vector3> points) :
            this(points, new Face3[0])
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face3"/> class.
        /// </summary>
        /// <param name="points">Points of the face.</param>
        /// <param name="cuts">Cutting faces in the face.</param>
        public Face3(IEnumerable<Vector3> points, IEnumerable<Face3> cuts)
        {
            // The input is copied once, so later changes to the caller's sequence do not reach the
            // face.
            this.contourPoints = new List<Vector3>(points).AsReadOnly();
            if (this.contourPoints.Count < 3)
            {
                throw new ArgumentException("A face requires three or more points.", "points");
            }
            // The plane and normal are derived from the points. The constructor throws when no
            // plane can be derived from them.
            if (!PlaneWithVector3.TryGetPlane(this.contourPoints, out this.plane))
            {
                throw new ArgumentException("The normal of the face could not be defined using the given points.", "points");
            }
            this.innerCuts = new List<Face3>(cuts).AsReadOnly();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face3"/> class.
        /// </summary>
        /// <param name="points">Points of the face.</param>
        /// <param name="normal">The normal of the face.</param>
        public Face3(IEnumerable<Vector3> points, UnitVector3 normal) :
            this(points, new Face3[0], normal)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face3"/> class.
        /// </summary>
        /// <param name="points">Points of the face.</param>
        /// <param name="cuts">Cutting faces in the face.</param>
        /// <param name="normal">The normal of the face.</param>
        public Face3(IEnumerable<Vector3> points, IEnumerable<Face3> cuts, UnitVector3 normal)
        {
            // The supplied normal is used as given and the plane passes through the first point.
            // The other points are not checked against that plane.
            this.contourPoints = new List<Vector3>(points).AsReadOnly();
            if (this.contourPoints.Count < 3)
            {
                throw new ArgumentException("A face requires three or more points.", "points");
            }

            this.innerCuts = new List<Face3>(cuts).AsReadOnly();
            this.plane = new Tekla.Common.Geometry.Plane3(normal, this.contourPoints[0]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face3"/> class.
        /// </summary>
        /// <param name="face">The face that provides information for new face.</param>
        public Face3(Face3 face)
        {
            // The read-only lists are shared with the source face rather than copied.
            this.innerCuts = face.Cuts;
            this.contourPoints = face.Points;
            this.plane = face.plane;
        }

        /// <summary>
        /// Gets the points.
        /// </summary>
        public IList<Vector3> Points
        {
            get { return this.contourPoints; }
        }

        /// <summary>
        /// Gets the inner cuts.
        /// </summary>
        public IList<Face3> Cuts
        {
            get { return this.innerCuts; }
        }

        /// <summary>
        /// Gets the normal.
        /// </summary>
        public UnitVector3 Normal
        {
            get
            {
                return this.plane.Normal;
            }
        }

        /// <summary>
        /// Gets the plane.
        /// </summary>
        public Tekla.Common.Geometry.Plane3 Plane
        {
            get
            {
                return this.plane;
            }
        }

        /// <inheritdoc/>
        public bool Equals(Face3 other)
        {
            // Equality uses the Exact tolerance (1E-09 for both angle and distance).
            return this.Equivalent(other, GeometryTolerance.Exact);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return other is Face3 && this.Equals((Face3)other);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return Hashing.GetHashCode(this.Points, this.Cuts, this.Normal, this.Plane);
        }
    }
}
