// Stand-in: a plain stand-in of the host's macro interface that it hands to a macro's Run; the macro
// calls none of its members, so it has none.
namespace Tekla.Technology.Akit
{
    public interface IScript
    {
    }
}
