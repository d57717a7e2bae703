/*
 * Callback types for game-table popups: closing, and a command with string results.
 */
namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public delegate void PopupCloseDelegate();
    public delegate void PopupCommandDelegate(string[] result);
}
