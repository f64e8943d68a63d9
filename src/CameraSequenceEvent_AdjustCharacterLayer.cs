using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the models of the attacker, the target and the other characters hit onto a render
/// layer, to hide them from the main camera or show them again.
/// </summary>
public class CameraSequenceEvent_AdjustCharacterLayer : CameraSequenceEvent
{
	string layerName;
	List<RxGukey> characters = new List<RxGukey>();

	public CameraSequenceEvent_AdjustCharacterLayer(string layerName, RxGukey attackerID, RxGukey targetID, List<RxGukey> otherTargets)
	{
		this.layerName = layerName;
		characters.Add(attackerID);
		characters.Add(targetID);
		if (otherTargets != null)
		{
			characters.AddRange(otherTargets);
		}
	}

	public override bool tick(float amt, ActionCameraManager manager)
	{
		if (VisualScriptController.instance == null)
		{
			return true;
		}

		int layer = LayerMask.NameToLayer(layerName);
		foreach (CharacterSpawnController spawner in VisualScriptController.instance.spawners)
		{
			if (spawner != null && spawner.character != null && characters.Contains(spawner.character.uniqueID))
			{
				HeroViewer.SetLayerRecursively(spawner.transform, layer);
			}
		}
		return true;
	}
}
