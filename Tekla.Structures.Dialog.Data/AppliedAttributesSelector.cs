using Tekla.BIM.Internal.Reflection;

namespace Tekla.Structures.Dialog.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Tekla.BIM;
    using global::Tekla.Common.Geometry;
    using global::Tekla.Structures.Dialog.Data.Native;
    using global::Tekla.Structures.Geometry3d;
    using global::Tekla.Structures.Internal;
    using global::Tekla.Structures.Model;
    using global::Tekla.Structures.ModelInternal;

    /// <summary>
    /// Provides the applied attributes of <see cref="Part"/> and <see cref="RebarGroup"/> types.
    /// </summary>
    /// <remarks>It should be used mainly for querying the default values of the created objects.
    /// These functionalities should be used in plug-ins and extensions of the application.</remarks>
    public static class AppliedAttributesSelector
    {
        /// <summary>
        /// Selects the applied attributes with <see cref="DefaultAppliedAttributesSelector"/>.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="materialType"></param>
        public static void SelectAppliedAttributes(this Part part, MaterialType materialType)
        {
            // A new default selector is created per call, so no state is shared between calls.
            part.SelectAppliedAttributes(materialType, new DefaultAppliedAttributesSelector());
        }

        /// <summary>
        /// Selects the applied attributes, with the provided <see cref="IAppliedAttributesSelector"/>.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="materialType"></param>
        /// <param name="appliedAttributesSelector"></param>
        public static void SelectAppliedAttributes(this Part part, MaterialType materialType, IAppliedAttributesSelector appliedAttributesSelector)
        {
            // A null selector falls back to the default one rather than throwing, so callers may
            // pass null to get host defaults.
            if (appliedAttributesSelector != null)
                appliedAttributesSelector.SelectAppliedAttributes(part, materialType);
            else
                new DefaultAppliedAttributesSelector().SelectAppliedAttributes(part, materialType);
        }

        /// <summary>
        /// Selects the default, appliedAttributes end points for the input column, with <see cref="DefaultAppliedAttributesSelector"/>.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="materialType"></param>
        /// <param name="referencePosition"></param>
        public static void SelectDefaultEndPoints(this Beam column, MaterialType materialType, Vector3 referencePosition)
        {
            // The default selector accepts only COLUMN or PAD_FOOTING beams and throws
            // ArgumentException for any other type.
            column.SelectDefaultEndPoints(materialType, referencePosition, new DefaultAppliedAttributesSelector());
        }

        /// <summary>
        /// Selects the default, appliedAttributes end points for the input column, with the provided <see cref="IAppliedAttributesSelector"/>.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="materialType"></param>
        /// <param name="referencePosition"></param>
        /// <param name="appliedAttributesSelector"></param>
        public static void SelectDefaultEndPoints(this Beam column, MaterialType materialType, Vector3 referencePosition, IAppliedAttributesSelector appliedAttributesSelector)
        {
            // As with parts, a null selector means the default host lookup is used.
            if (appliedAttributesSelector != null)
                appliedAttributesSelector.SelectDefaultEndPoints(column, materialType, referencePosition);
            else
                new DefaultAppliedAttributesSelector().SelectDefaultEndPoints(column, materialType, referencePosition);
        }

        /// <summary>
        /// Selects the applied attributes of the rebar group, or increments it in case it's already a copy.
        /// </summary>
        /// <param name="rebarGroup"></param>
        public static void SelectAppliedAttributes(this RebarGroup rebarGroup)
        {
            // The native call works on a struct copy of the rebar group; the object is refreshed
            // from that struct only if the call reports success.
            rebarGroup.SelectAppliedAttributes<dotRebarGroup_t>(DotExportSelectRebarGroupAppliedAttributes);
        }

        /// <summary>
        /// Selects the applied attributes of the single rebar, or increments it in case it's already a copy.
        /// </summary>
        /// <param name="singleRebar"></param>
        internal static void SelectAppliedAttributes(this SingleRebar singleRebar)
        {
            // The native entry point name is spelled "Aplied"; it must match the exported symbol
            // exactly, so it cannot be renamed here.
            singleRebar.SelectAppliedAttributes<dotSingleRebar_t>(DotExportSelectSingleRebarApliedAttributes);
        }

        /// <summary>
        /// Creates a rebar mesh using the given father part and the input points, without creating the flat planes.
        /// </summary>
        /// <param name="fatherPart"></param>
        /// <param name="inputPoints"></param>
        /// <returns></returns>
        internal static RebarMesh Construct(Part fatherPart, IEnumerable<Vector3> inputPoints)
        {
            // The native call fills this struct, which is then copied into a new managed
            // RebarMesh.
            var dotRebarMesh = new dotRebarMesh_t();

            var fatherDotIdentifier = new dotIdentifier_t { ID = fatherPart.Identifier.ID };
            // The query is lazy; ToArray below runs it once so the array and its length passed to
            // native code agree.
            var dotInputPoints = inputPoints.Select(vector => new dotPoint_t() { X = vector.X, Y = vector.Y, Z = vector.Z });

            var pointsArray = dotInputPoints.ToArray();
            // The return code is not checked here, so a failed call still yields a RebarMesh built
            // from whatever the struct holds.
            DotExportCreateRebarMeshFromInputValues(ref fatherDotIdentifier, pointsArray, pointsArray.Length, ref dotRebarMesh);

            var rebarMesh = new RebarMesh();
            rebarMesh.FromStruct(ref dotRebarMesh);

            return rebarMesh;
        }

        #region Utility methods

        /// <summary>
        /// All selection paths call this first so a null target fails before any native call is
        /// made.
        /// </summary>
        internal static void AssertNotNull(ModelObject modelObject)
        {
            if (modelObject == null)
            {
                throw new ArgumentNullException("modelObject", @"The target object cannot be null.");
            }
        }

        /// <summary>
        /// FromStruct is found by name through reflection, so the target type must have an instance
        /// method FromStruct taking TValue by reference.
        /// </summary>
        internal static void FromStruct<TObject, TValue>(this TObject target, ref TValue source) where TObject : class
                                                                                                 where TValue : struct
        {
            target
                .GetInstanceMethod<ActionByRef<TValue>>("FromStruct")
                .Invoke(ref source);
        }

        /// <summary>
        /// Same reflection rule as FromStruct: the source type must declare ToStruct taking TValue
        /// by reference.
        /// </summary>
        internal static void ToStruct<TObject, TValue>(this TObject source, ref TValue target) where TObject : class
                                                                                               where TValue : struct
        {
            source
                .GetInstanceMethod<ActionByRef<TValue>>("ToStruct")
                .Invoke(ref target);
        }

        /// <summary>
        /// Order matters: copy the object to a struct, let the host fill it, then copy back.
        /// Skipping ToStruct would send a blank struct and lose the object's own values.
        /// </summary>
        internal static void SelectAppliedAttributes<TValue>(this ModelObject modelObject, FuncByRef<TValue, int> dotSelectAppliedAttributes) where TValue : struct
        {
            AssertNotNull(modelObject);

            var value = new TValue();

            modelObject.ToStruct(ref value);

            // The native functions return zero on failure; the object is then left unchanged
            // because FromStruct is not reached.
            if (dotSelectAppliedAttributes(ref value) == 0)
                throw new ApplicationException("Unable to select the current applied values for the object of type " + typeof(TValue));

            modelObject.FromStruct(ref value);
        }

        #endregion

        #region Imports for AppliedAttributes

        /// <summary>
        /// These wrappers give the rest of the class one place to reach the native imports.
        /// </summary>
        internal static int DotExportSelectPartAppliedAttributes(ref dotPart_t part, Native.dotMaterialType dotMaterialType)
        {
            return AppliedAttributesSelectorImports.DotExportSelectPartAppliedAttributes(ref part, dotMaterialType);
        }

        internal static int DotExportSelectColumnAppliedLevels(Beam.BeamTypeEnum beamType, Native.dotMaterialType dotMaterialType, ref double bottomLevel, ref double topLevel)
        {
            return AppliedAttributesSelectorImports.DotExportSelectColumnAppliedLevels(beamType, dotMaterialType, ref bottomLevel, ref topLevel);
        }

        internal static int DotExportCreateRebarMeshFromInputValues(ref dotIdentifier_t fatherIdentifier, dotPoint_t[] inputPoints, int amountOfInputPoints, ref dotRebarMesh_t dotRebarMesh)
        {
            return AppliedAttributesSelectorImports.DotExportCreateRebarMeshFromInputValues(ref fatherIdentifier, inputPoints, amountOfInputPoints, ref dotRebarMesh);
        }

        internal static int DotExportSelectSingleRebarApliedAttributes(ref dotSingleRebar_t singleRebar)
        {
            return AppliedAttributesSelectorImports.DotExportSelectSingleRebarApliedAttributes(ref singleRebar);
        }

        internal static int DotExportSelectRebarGroupAppliedAttributes(ref dotRebarGroup_t rebarGroup)
        {
            return AppliedAttributesSelectorImports.DotExportSelectRebarGroupAppliedAttributes(ref rebarGroup);
        }

        #endregion
    }
}
