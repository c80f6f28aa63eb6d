/*
 * Fills a part or a column with the values the native application currently applies. For a part,
 * the part is copied into a native struct, the native call overwrites that struct, and the result
 * is copied back onto the part. For a column or pad footing, native code returns a bottom and a
 * top level, and both end points are placed straight above or below the reference position.
 */
namespace Tekla.Structures.Dialog.Data
{
    using System;
    using global::Tekla.Common.Geometry;
    using global::Tekla.Structures.Dialog.Data.Native;
    using global::Tekla.Structures.Geometry3d;
    using global::Tekla.Structures.Model;
    using global::Tekla.Structures.ModelInternal;

    /// <summary>
    /// Provides the <see cref="AppliedAttributesSelector"/> default implementation.
    /// </summary>
    internal class DefaultAppliedAttributesSelector : IAppliedAttributesSelector
    {
        #region IAppliedAttributesSelector Members

        /// <summary>
        /// Implements <see cref="IAppliedAttributesSelector.SelectAppliedAttributes"/>
        /// </summary>
        public void SelectAppliedAttributes(Part part, MaterialType materialType)
        {
            AppliedAttributesSelector.AssertNotNull(part);

            var dotPart = new dotPart_t();
            var dotMaterialType = materialType.Convert();

            // The struct must hold the part's current data before the native call, which reads it
            // and overwrites it.
            part.ToStruct(ref dotPart);

            // A zero return means failure. The exception stops the method before FromStruct, so
            // nothing from the native call is copied onto the part.
            if (AppliedAttributesSelector.DotExportSelectPartAppliedAttributes(ref dotPart, dotMaterialType) == 0)
                throw new ApplicationException(String.Format("Unable to select the current applied values for the object of type {0} with material type {1}", part.GetType(), dotMaterialType));

            part.FromStruct(ref dotPart);
        }

        /// <summary>
        /// Implements <see cref="IAppliedAttributesSelector.SelectDefaultEndPoints" />
        /// </summary>
        public void SelectDefaultEndPoints(Beam column, MaterialType materialType, Vector3 referencePosition)
        {
            AppliedAttributesSelector.AssertNotNull(column);

            // Only these two beam types have applied levels; any other type is rejected before
            // native code is called.
            if (column.Type != Beam.BeamTypeEnum.COLUMN && column.Type != Beam.BeamTypeEnum.PAD_FOOTING)
                throw new ArgumentException("Given beam must be either of type COLUMN or PAD_FOOTING.", "column");

            // Both levels start at zero and are filled by the native call through ref.
            double startLevel = 0d, endLevel = 0d;
            var dotMaterialType = materialType.Convert();
            if (AppliedAttributesSelector.DotExportSelectColumnAppliedLevels(column.Type, dotMaterialType, ref startLevel, ref endLevel) == 0)
                throw new ApplicationException(String.Format("Unable to select the current applied values for the Beam of type {0} with material type {1}", column.Type, dotMaterialType));

            // Each level is an offset along Z from the reference position. For example, reference
            // (1000, 2000, 0) with levels 0 and 3000 gives a start point of (1000, 2000, 0) and an
            // end point of (1000, 2000, 3000).
            column.StartPoint = (referencePosition + (startLevel * UnitVector3.UnitZ)).ToPoint();
            column.EndPoint = (referencePosition + (endLevel * UnitVector3.UnitZ)).ToPoint();
        }

        #endregion
    }
}
