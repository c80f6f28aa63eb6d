/*
 * Checks the extension methods that fill model objects from the host's applied dialog values, and
 * the store that passes open-dialog values on to components. SelectAppliedAttributes and
 * SelectDefaultEndPoints are run alone, then with a null selector, which the test expects to act
 * as no selector, then with an IAppliedAttributesSelector that takes the call instead. The last
 * test depends on order: StructuresDataStorage.SetVariables fills the static store,
 * DialogData.GetCurrentValuesFromTs reads it under a component name, and components with that name
 * then take the values through SetCurrentValues and ApplyCurrentPositionValues.
 */
using System;
using System.Collections;
using Tekla.Common.Geometry;
using Tekla.Structures.Dialog.Data;
using Tekla.Structures.Internal;
using Tekla.Structures.Model;
using Xunit;

namespace Tekla.Tests
{
    public class DialogDataTests
    {
        /// <summary>
        /// Records the material type of the last call and changes neither the part nor the column,
        /// so a value left unchanged after a call shows that the selector, not the built-in fill,
        /// handled it.
        /// </summary>
        private sealed class RecordingSelector : IAppliedAttributesSelector
        {
            public MaterialType? Selected { get; private set; }

            public void SelectAppliedAttributes(Part part, MaterialType materialType)
            {
                this.Selected = materialType;
            }

            public void SelectDefaultEndPoints(Beam column, MaterialType materialType, Vector3 referencePosition)
            {
                this.Selected = materialType;
            }
        }

        [Fact]
        public void SelectAppliedAttributesFillsThePartFromTheHost()
        {
            // Material starts as "old" so that the asserts below show the call overwrote it.
            var part = new Beam(Beam.BeamTypeEnum.BEAM) { Material = "old" };
            part.SelectAppliedAttributes(MaterialType.Steel);
            Assert.Equal("S355J2", part.Material);
            Assert.Equal("HEA300", part.Profile);
            Assert.Equal(3, part.Class);
            // A null selector is expected to behave as no selector: the concrete values replace
            // the steel ones.
            part.SelectAppliedAttributes(MaterialType.Concrete, null);
            Assert.Equal("C30/37", part.Material);

            var selector = new RecordingSelector();
            // With a selector given, Material keeps the concrete value from the previous call, so
            // the steel values were not written.
            part.SelectAppliedAttributes(MaterialType.Steel, selector);
            Assert.Equal(MaterialType.Steel, selector.Selected);
            Assert.Equal("C30/37", part.Material);

            var rebarGroup = new RebarGroup { Grade = "old" };
            rebarGroup.SelectAppliedAttributes();
            Assert.Equal("B500B", rebarGroup.Grade);
            Assert.Equal("16", rebarGroup.Size);

            Assert.Throws<ArgumentNullException>(() => ((Part)null).SelectAppliedAttributes(MaterialType.Steel));
            Assert.Throws<ArgumentNullException>(() => ((RebarGroup)null).SelectAppliedAttributes());
            // The cast value 7 throws ApplicationException, and Material still holds the concrete
            // value afterwards, so nothing was written before the throw.
            Assert.Throws<ApplicationException>(() => part.SelectAppliedAttributes((MaterialType)7));
            Assert.Equal("C30/37", part.Material);
        }

        [Fact]
        public void SelectDefaultEndPointsStandsColumnsAndFootingsAtTheAppliedLevels()
        {
            var column = new Beam(Beam.BeamTypeEnum.COLUMN);
            // The column starts at the reference point (1, 2, 1000) and ends 3000 higher at z =
            // 4000, with x and y kept.
            column.SelectDefaultEndPoints(MaterialType.Steel, new Vector3(1, 2, 1000));
            Assert.Equal(new[] { 1d, 2, 1000 }, new[] { column.StartPoint.X, column.StartPoint.Y, column.StartPoint.Z });
            Assert.Equal(new[] { 1d, 2, 4000 }, new[] { column.EndPoint.X, column.EndPoint.Y, column.EndPoint.Z });

            var footing = new Beam(Beam.BeamTypeEnum.PAD_FOOTING);
            // The concrete pad footing ends at the reference level 1000 and starts 800 below it,
            // at z = 200.
            footing.SelectDefaultEndPoints(MaterialType.Concrete, new Vector3(0, 0, 1000), null);
            Assert.Equal(200, footing.StartPoint.Z);
            Assert.Equal(1000, footing.EndPoint.Z);

            var selector = new RecordingSelector();
            // EndPoint.Z is still 4000 from the steel call even though the reference is now the
            // origin, so the selector took over and the points were not reset.
            column.SelectDefaultEndPoints(MaterialType.Concrete, new Vector3(), selector);
            Assert.Equal(MaterialType.Concrete, selector.Selected);
            Assert.Equal(4000, column.EndPoint.Z);

            // A plain BEAM type is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => new Beam(Beam.BeamTypeEnum.BEAM).SelectDefaultEndPoints(MaterialType.Steel, new Vector3()));
            Assert.Throws<ApplicationException>(() => column.SelectDefaultEndPoints((MaterialType)7, new Vector3()));
            Assert.Throws<ArgumentNullException>(() => ((Beam)null).SelectDefaultEndPoints(MaterialType.Steel, new Vector3()));
        }

        [Fact]
        public void StoredDialogValuesGoToComponentsOfThatName()
        {
            // Replaces the whole static store; the keys hold an int, a double, a string and a
            // bool, plus position keys whose integers are read as enum values.
            StructuresDataStorage.SetVariables(new Hashtable
            {
                { "count", 3 }, { "width", 2.5 }, { "label", "A" }, { "flag", true },
                { "AtDepth", 2 }, { "OnPlane", 1 }, { "Rotation", 3 },
                { "AtDepthValue", 10.0 }, { "OnPlaneValue", -5.0 }, { "RotationValue", 45.0 },
            });
            // Reads the store under the name stair; the components below named stair get these
            // values, while those named ramp get none and report false.
            DialogData.GetCurrentValuesFromTs("stair");

            var component = new BaseComponent { Name = "stair" };
            Assert.True(component.SetCurrentValues());
            int count = 0;
            double width = 0;
            string label = null;
            bool flag = false;
            Assert.True(component.GetAttribute("count", ref count) && component.GetAttribute("width", ref width) && component.GetAttribute("label", ref label));
            Assert.Equal(new object[] { 3, 2.5, "A" }, new object[] { count, width, label });
            // The bool is expected not to come back: GetAttribute gives false when no bool is
            // stored under the name, and BaseComponent has no bool overload of SetAttribute.
            Assert.False(component.GetAttribute("flag", ref flag));
            Assert.False(new BaseComponent { Name = "ramp" }.SetCurrentValues());

            var customPart = new CustomPart { Name = "stair" };
            // Integers become enum members by number: AtDepth 2 gives BEHIND, OnPlane 1 gives LEFT
            // and Rotation 3 gives BELOW, while the three Value keys become the offsets.
            Assert.True(customPart.ApplyCurrentPositionValues());
            Assert.Equal(Position.DepthEnum.BEHIND, customPart.Position.Depth);
            Assert.Equal(Position.PlaneEnum.LEFT, customPart.Position.Plane);
            Assert.Equal(Position.RotationEnum.BELOW, customPart.Position.Rotation);
            Assert.Equal(new[] { 10, -5, 45d }, new[] { customPart.Position.DepthOffset, customPart.Position.PlaneOffset, customPart.Position.RotationOffset });
            Assert.False(new CustomPart { Name = "ramp" }.ApplyCurrentPositionValues());
        }
    }
}
