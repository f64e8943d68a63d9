/// <summary>
/// An item cell that opens a context menu; the menu asks it to close the menu again.
/// </summary>
public interface IItemInfoViewCellWithContextMenu
{
    void DismissContextMenu();
}
