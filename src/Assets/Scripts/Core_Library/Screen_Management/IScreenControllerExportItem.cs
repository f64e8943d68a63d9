namespace Assets.Scripts.Core_Library.Screen_Management
{
    /// <summary>
    /// A component of a screen that is told when its screen is exported to a screen prefab.
    /// </summary>
    public interface IScreenControllerExportItem
    {
        void ItemWillBeExportedToScreenPrefab(IScreenControllerExportData exportData);
    }
}
