/*
 * Declares an empty internal class with no members.
 */
namespace CommonWpfLib.utils
{
    class PropertyPanel
    {
    }
}
