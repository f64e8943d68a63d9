using UnityEngine;
using UnityEngine.UI;


using TMPro;
using Messages.raid;

/// <summary>
/// Billboard objects on the World Map to indicate raids occuring over a region
/// </summary>
public class CoopRegionBillboard : SimpleRegionBillboard
{
}
