/*
 * Toggles a character's FX adapters for a span of time: fire switches on every adapter whose ident
 * matches, and setComplete looks the character up again and switches the same set off.
 */
using Engine.Network;

/// <summary>
/// Switches on a character's FX adapters with the given ident, and off again after duration.
/// </summary>
public class EffectSequence_Component : EffectSequence
{
	RxGukey uniqueID;
	string ident;

	public EffectSequence_Component(RxGukey uniqueID, string ident, float offset, float duration)
		: base(offset, duration)
	{
		this.uniqueID = uniqueID;
		this.ident = ident;
	}

	protected EffectSequence_Component(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		ident = obj.GetString("ident", string.Empty);
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutString("ident", ident);
		return ret;
	}

	public static EffectSequence_Component FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_Component(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner == null)
		{
			return;
		}
		foreach (FXAdapter adapter in spawner.fxAdapters)
		{
			// Every matching adapter is affected, not just the first; a JSON entry without ident
			// reads as empty and matches only adapters whose ident is empty.
			if (adapter != null && adapter.ident == ident)
			{
				adapter.activate();
			}
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		base.setComplete(controller);
		// With a zero duration the base tick calls this in the same tick as fire, so the adapters
		// turn on and off at once.
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner == null)
		{
			return;
		}
		foreach (FXAdapter adapter in spawner.fxAdapters)
		{
			if (adapter != null && adapter.ident == ident)
			{
				adapter.deactivate();
			}
		}
	}
}
