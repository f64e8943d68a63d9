namespace Assets.Scripts.Core_Library.Screen_Management
{
    using UnityEngine;

    /// <summary>
    /// The hint the inspector shows for a field of the screen management components.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class ToolTipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public ToolTipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }
}
