using UnityEngine;

/// <summary>
/// The panel of an airship taking part in a battle. The visualizer keeps the battle's panels and
/// drops them when the battle is reset.
/// </summary>
public class AirshipPanel : MonoBehaviour
{
}
