namespace Tekla.Structures.Dialog.Data
{
    using global::Tekla.Common.Geometry;
    using global::Tekla.Structures.Model;

    /// <summary>
    /// Provides functions to query the applied attributes of TeklaStructures Parts.
    /// </summary>
    public interface IAppliedAttributesSelector
    {
        /// <summary>
        /// Selects the applied attributes to the provided part, with the provided material type.
        /// </summary>
        /// <param name="part"></param>
        /// <param name="materialType"></param>
        void SelectAppliedAttributes(Part part, MaterialType materialType);

        /// <summary>
        /// Gets the default end points for a provided column, given the reference position and the material type.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="materialType"></param>
        /// <param name="referencePosition"></param>
        void SelectDefaultEndPoints(Beam column, MaterialType materialType, Vector3 referencePosition);
    }
}
