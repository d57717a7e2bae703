/*
 * A delegate type taking one bool, IsClick.
 */
namespace FenneTra.Views.Menu
{
    public delegate void GlobalMenunDelegate(bool IsClick);
}
