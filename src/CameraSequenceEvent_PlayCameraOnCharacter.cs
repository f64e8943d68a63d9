using UnityEngine;

/// <summary>
/// Switches to the action camera with the given ident, placed on a character's model; with flip
/// it looks back across the character, as from the attacker's side of a melee blow.
/// </summary>
public class CameraSequenceEvent_PlayCameraOnCharacter : CameraSequenceEvent
{
	string ident;
	RxGukey characterID;
	bool flip;

	public CameraSequenceEvent_PlayCameraOnCharacter(string ident, RxGukey characterID, bool flip = false)
	{
		this.ident = ident;
		this.characterID = characterID;
		this.flip = flip;
	}

	public override bool tick(float amt, ActionCameraManager manager)
	{
		ActionCameraAdapter adapter = manager.getAdapter(ident);
		if (adapter != null && VisualScriptController.instance != null)
		{
			foreach (CharacterSpawnController spawner in VisualScriptController.instance.spawners)
			{
				if (spawner != null && spawner.character != null && spawner.character.uniqueID == characterID)
				{
					adapter.transform.position = spawner.transform.position;
					adapter.transform.rotation = spawner.transform.rotation;
					if (flip)
					{
						adapter.transform.rotation = spawner.transform.rotation * Quaternion.Euler(0f, 180f, 0f);
					}
					break;
				}
			}
		}
		manager.activateCamera(ident);
		return true;
	}
}
