namespace Assets.Scripts.Core_Library.Screen_Management
{
    /// <summary>
    /// What a screen prefab export hands to each of its IScreenControllerExportItem components.
    /// </summary>
    public interface IScreenControllerExportData
    {
    }
}
