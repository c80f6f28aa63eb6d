// Stand-in: plain stand-ins of the host's structs that cross into its native library; their layouts
// agree with stubs/teklastructures_application/teklastructures_application.c.
namespace Tekla.Structures.ModelInternal
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct dotPart_t
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Name;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Profile;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Material;

        public int Class;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct dotRebarGroup_t
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Grade;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Size;

        public int Class;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dotSingleRebar_t
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dotRebarMesh_t
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dotIdentifier_t
    {
        public int ID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct dotPoint_t
    {
        public double X;

        public double Y;

        public double Z;
    }
}
