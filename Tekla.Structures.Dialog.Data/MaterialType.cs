namespace Tekla.Structures.Dialog.Data
{
    /// <summary>
    /// Provides enumerated values for the possible <see cref="Part"/> material types.
    /// </summary>
    public enum MaterialType
    {
        /// <summary>
        /// Constant value for steel material type.
        /// </summary>
        Steel,

        /// <summary>
        /// Constant value for concrete material type.
        /// </summary>
        Concrete
    }
}
