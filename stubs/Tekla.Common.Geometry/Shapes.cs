// Stand-in: part of a small working replacement of the outside geometry library; only the members
// that this project calls, written from those callers.
namespace Tekla.Common.Geometry
{
    using System;

    /// <summary>
    /// An oriented box: a center, three axes and the half sizes along them.
    /// </summary>
    public struct Box3
    {
        public Box3(Vector3 center, UnitVector3 axis0, UnitVector3 axis1, UnitVector3 axis2, double extent0, double extent1, double extent2)
        {
            this.Center = center;
            this.Axis0 = axis0;
            this.Axis1 = axis1;
            this.Axis2 = axis2;
            this.Extent0 = extent0;
            this.Extent1 = extent1;
            this.Extent2 = extent2;
        }

        public Vector3 Center { get; private set; }

        public UnitVector3 Axis0 { get; private set; }

        public UnitVector3 Axis1 { get; private set; }

        public UnitVector3 Axis2 { get; private set; }

        public double Extent0 { get; private set; }

        public double Extent1 { get; private set; }

        public double Extent2 { get; private set; }
    }

    /// <summary>
    /// A 2D box along the axes, from its smallest to its largest corner.
    /// </summary>
    public struct AxisAlignedBox2
    {
        public AxisAlignedBox2(Vector2 min, Vector2 max)
        {
            this.MinX = min.X;
            this.MinY = min.Y;
            this.MaxX = max.X;
            this.MaxY = max.Y;
        }

        public double MinX { get; private set; }

        public double MinY { get; private set; }

        public double MaxX { get; private set; }

        public double MaxY { get; private set; }
    }

    /// <summary>
    /// A 3D box along the axes, from its smallest to its largest corner.
    /// </summary>
    public struct AxisAlignedBox3
    {
        private readonly Vector3 min;
        private readonly Vector3 max;

        public AxisAlignedBox3(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }

        public Vector3 Center
        {
            get { return (this.min + this.max) * 0.5; }
        }

        public double ExtentX
        {
            get { return (this.max.X - this.min.X) / 2d; }
        }

        public double ExtentY
        {
            get { return (this.max.Y - this.min.Y) / 2d; }
        }

        public double ExtentZ
        {
            get { return (this.max.Z - this.min.Z) / 2d; }
        }
    }

    /// <summary>
    /// A 2D circle; its angles are measured from +X towards +Y.
    /// </summary>
    public struct Circle2
    {
        public Circle2(Vector2 center, double radius)
        {
            this.Center = center;
            this.Radius = radius;
        }

        public Vector2 Center { get; private set; }

        public double Radius { get; private set; }

        public Vector2 GetEdgePoint(Angle angle)
        {
            return this.Center + new Vector2(Math.Cos(angle.Radians) * this.Radius, Math.Sin(angle.Radians) * this.Radius);
        }
    }

    /// <summary>
    /// A 3D circle in the plane of UnitU and UnitV, with the given Normal.
    /// </summary>
    public struct Circle3
    {
        public Circle3(Vector3 center, UnitVector3 unitU, UnitVector3 unitV, UnitVector3 normal, double radius)
        {
            this.Center = center;
            this.UnitU = unitU;
            this.UnitV = unitV;
            this.Normal = normal;
            this.Radius = radius;
        }

        public Vector3 Center { get; private set; }

        public UnitVector3 UnitU { get; private set; }

        public UnitVector3 UnitV { get; private set; }

        public UnitVector3 Normal { get; private set; }

        public double Radius { get; private set; }
    }

    /// <summary>
    /// A cylinder around an axis line, with its radius and height.
    /// </summary>
    public struct Cylinder3
    {
        public Cylinder3(Line3 axis, double radius, double height)
        {
            this.Axis = axis;
            this.Radius = radius;
            this.Height = height;
        }

        public Line3 Axis { get; private set; }

        public double Radius { get; private set; }

        public double Height { get; private set; }
    }

    /// <summary>
    /// The part of a circle from StartAngle over DeltaAngle.
    /// </summary>
    public struct Arc2
    {
        public Arc2(Circle2 circle, Angle startAngle, Angle deltaAngle)
        {
            this.Circle = circle;
            this.StartAngle = startAngle;
            this.DeltaAngle = deltaAngle;
        }

        public Circle2 Circle { get; private set; }

        public Angle StartAngle { get; private set; }

        public Angle DeltaAngle { get; private set; }
    }

    /// <summary>
    /// The part of a circle from StartAngle over DeltaAngle.
    /// </summary>
    public struct Arc3
    {
        public Arc3(Circle3 circle, Angle startAngle, Angle deltaAngle)
        {
            this.Circle = circle;
            this.StartAngle = startAngle;
            this.DeltaAngle = deltaAngle;
        }

        public Circle3 Circle { get; private set; }

        public Angle StartAngle { get; private set; }

        public Angle DeltaAngle { get; private set; }
    }
}
