// Stand-in: a plain stand-in of the host's model objects, holding their values and nothing more.
// ToStruct and FromStruct copy those values to and from the structs that the host's native library fills.
namespace Tekla.Structures.Model
{
    using System.Collections.Generic;
    using Tekla.Structures.Geometry3d;
    using Tekla.Structures.ModelInternal;

    public class Identifier
    {
        public int ID { get; set; }
    }

    /// <summary>
    /// Holds only an identifier: the host's ModelObject declares Insert, Select, Modify and Delete,
    /// but this stub has none of them, so nothing here reaches a model.
    /// </summary>
    public abstract class ModelObject
    {
        protected ModelObject()
        {
            this.Identifier = new Identifier();
        }

        public Identifier Identifier { get; set; }
    }

    public abstract class Part : ModelObject
    {
        public string Name { get; set; }

        public string Profile { get; set; }

        public string Material { get; set; }

        public int Class { get; set; }

        private void ToStruct(ref dotPart_t part)
        {
            part.Name = this.Name;
            part.Profile = this.Profile;
            part.Material = this.Material;
            part.Class = this.Class;
        }

        private void FromStruct(ref dotPart_t part)
        {
            this.Name = part.Name;
            this.Profile = part.Profile;
            this.Material = part.Material;
            this.Class = part.Class;
        }
    }

    public class Beam : Part
    {
        public enum BeamTypeEnum
        {
            BEAM = 0,
            PANEL = 1,
            SLAB = 2,
            COLUMN = 3,
            PAD_FOOTING = 4,
            STRIP_FOOTING = 5
        }

        public Beam(BeamTypeEnum type)
        {
            this.Type = type;
        }

        public BeamTypeEnum Type { get; private set; }

        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; }
    }

    public class RebarGroup : ModelObject
    {
        public string Grade { get; set; }

        public string Size { get; set; }

        public int Class { get; set; }

        private void ToStruct(ref dotRebarGroup_t rebarGroup)
        {
            rebarGroup.Grade = this.Grade;
            rebarGroup.Size = this.Size;
            rebarGroup.Class = this.Class;
        }

        private void FromStruct(ref dotRebarGroup_t rebarGroup)
        {
            this.Grade = rebarGroup.Grade;
            this.Size = rebarGroup.Size;
            this.Class = rebarGroup.Class;
        }
    }

    /// <summary>
    /// Empty, unlike the host's SingleRebar, which carries rebar data such as its polygon, grade
    /// and size.
    /// </summary>
    public class SingleRebar : ModelObject
    {
    }

    public class RebarMesh : ModelObject
    {
    }

    public class BaseComponent : ModelObject
    {
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public string Name { get; set; }

        public bool SetAttribute(string attributeName, int value)
        {
            return this.Store(attributeName, value);
        }

        public bool SetAttribute(string attributeName, double value)
        {
            return this.Store(attributeName, value);
        }

        public bool SetAttribute(string attributeName, string value)
        {
            return this.Store(attributeName, value);
        }

        /// <summary>
        /// Gives the value last set under the name, as the host shows it.
        /// </summary>
        public bool GetAttribute<T>(string attributeName, ref T value)
        {
            object stored;
            if (!this.attributes.TryGetValue(attributeName, out stored) || !(stored is T))
            {
                return false;
            }

            value = (T)stored;
            return true;
        }

        private bool Store(string attributeName, object value)
        {
            this.attributes[attributeName] = value;
            return true;
        }
    }

    public class CustomPart : BaseComponent
    {
        public CustomPart()
        {
            this.Position = new Position();
        }

        public Position Position { get; set; }
    }

    public class Position
    {
        public enum DepthEnum
        {
            MIDDLE = 0,
            FRONT = 1,
            BEHIND = 2
        }

        public enum PlaneEnum
        {
            MIDDLE = 0,
            LEFT = 1,
            RIGHT = 2
        }

        public enum RotationEnum
        {
            FRONT = 0,
            TOP = 1,
            BACK = 2,
            BELOW = 3
        }

        public DepthEnum Depth { get; set; }

        public PlaneEnum Plane { get; set; }

        public RotationEnum Rotation { get; set; }

        public double DepthOffset { get; set; }

        public double PlaneOffset { get; set; }

        public double RotationOffset { get; set; }
    }
}
