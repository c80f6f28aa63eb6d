/*
 * Maps the public material type onto the native one by casting its underlying integer value.
 */
namespace Tekla.Structures.Dialog.Data
{
    using global::Tekla.Structures.Dialog.Data.Native;

    internal static class MaterialTypeExtensions
    {
        public static dotMaterialType Convert(this MaterialType materialType)
        {
            return (dotMaterialType)materialType;
        }
    }
}
