/*
 * Declares the native entry points in teklastructures_application.dll that
 * AppliedAttributesSelector forwards to. Each one returns an int, which the selection wrappers
 * treat as failure when it is zero. Most of them exchange data through ref structs that the native
 * side reads and overwrites.
 */
namespace Tekla.Structures.Dialog.Data.Native
{
    using System.Runtime.InteropServices;
    using global::Tekla.Structures.Internal;
    using global::Tekla.Structures.Model;
    using global::Tekla.Structures.ModelInternal;

    /// <summary>
    /// Native import for the static class AppliedAttributesSelector.
    /// </summary>
    internal static class AppliedAttributesSelectorImports
    {
        #region TS_EXPORT functions

        [DllImport("teklastructures_application.dll", EntryPoint = "dotExportSelectPartAppliedAttributes")]
        internal static extern int DotExportSelectPartAppliedAttributes(ref dotPart_t part, dotMaterialType dotMaterialType);

        /// <summary>
        /// The beam type goes across as its enum value, and the native side writes both levels back
        /// through the ref doubles.
        /// </summary>
        [DllImport("teklastructures_application.dll", EntryPoint = "dotExportSelectColumnAppliedLevels")]
        internal static extern int DotExportSelectColumnAppliedLevels(Beam.BeamTypeEnum beamType, dotMaterialType dotMaterialType, ref double bottomLevel, ref double topLevel);

        /// <summary>
        /// The point array is passed together with its length, so the native side knows how many
        /// points to read.
        /// </summary>
        [DllImport("teklastructures_application.dll", EntryPoint = "dotExportCreateRebarMeshFromInputValues")]
        internal static extern int DotExportCreateRebarMeshFromInputValues(ref dotIdentifier_t fatherIdentifier, dotPoint_t[] inputPoints, int amountOfInputPoints, ref dotRebarMesh_t dotRebarMesh);

        #endregion

        #region TS_EXPORT_ functions

        [DllImport("teklastructures_application.dll", EntryPoint = "dotExportSelectSingleRebarApliedAttributes")]
        internal static extern int DotExportSelectSingleRebarApliedAttributes(ref dotSingleRebar_t singleRebar);

        [DllImport("teklastructures_application.dll", EntryPoint = "dotExportSelectRebarGroupAppliedAttributes")]
        internal static extern int DotExportSelectRebarGroupAppliedAttributes(ref dotRebarGroup_t rebarGroup);

        #endregion
    }

    /// <summary>
    /// The members must stay in the same order as MaterialType, because Convert casts between the
    /// two by value (Steel 0, Concrete 1).
    /// </summary>
    internal enum dotMaterialType
    {
        Steel,
        Concrete
    }
}
