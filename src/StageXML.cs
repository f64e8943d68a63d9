using System.Xml.Serialization;

/// <summary>
/// One stage of a mission file: the arena it is fought in, the enemies, towers and airships of
/// the opposing team, and what carries over from the stage before.
/// </summary>
public class StageXML
{
	/// <summary>
	/// Names both the arena's asset bundle and the asset inside it.
	/// </summary>
	[XmlAttribute("arena")]
	public string Arena { get; set; }

	/// <summary>
	/// Any value but 0 removes the party's effects when the stage starts.
	/// </summary>
	[XmlAttribute("clear_effects")]
	public int clearEffects = 1;

	/// <summary>
	/// Fraction of the party's health restored when the stage starts.
	/// </summary>
	[XmlAttribute("heal_percent")]
	public float healPercent = 0.2f;

	[XmlAttribute("disable_action_cameras")]
	public bool DisableActionCameras = false;

	[XmlElement("enemy")]
	public EnemyEntry[] Enemies { get; set; }

	[XmlElement("tower")]
	public TowerEntry[] Towers { get; set; }

	[XmlElement("airship")]
	public TowerEntry[] Airships { get; set; }

	/// <summary>
	/// pool="1" draws the enemy from the mission's pool and ignores the rest. Otherwise the hero
	/// is character + "_" + factor at the given stars, level and rank, or at those the node
	/// level table gives for the tag.
	/// </summary>
	public class EnemyEntry
	{
		[XmlAttribute("pool")]
		public int Pool = 0;

		[XmlAttribute("character")]
		public string Character { get; set; }

		[XmlAttribute("factor")]
		public global::Character.Element Factor = global::Character.Element.Fire;

		[XmlAttribute("stars")]
		public int Stars = 1;

		[XmlAttribute("level")]
		public int Level = 1;

		[XmlAttribute("rank")]
		public int Rank = 1;

		[XmlAttribute("tag")]
		public string Tag { get; set; }

		[XmlAttribute("ascended")]
		public bool Ascended = false;

		/// <summary>
		/// A fixed 32-digit hero ID; empty gives the enemy a random one.
		/// </summary>
		[XmlAttribute("hero_gukey")]
		public string HeroGukey { get; set; }

		[XmlAttribute("ai")]
		public string AIName { get; set; }

		/// <summary>
		/// Zero or less keeps the character's own scale; the same holds for approach_mod.
		/// </summary>
		[XmlAttribute("scale")]
		public float Scale = 0f;

		[XmlAttribute("approach_mod")]
		public float ApproachMod = 0f;

		[XmlAttribute("boss")]
		public bool Boss = false;

		/// <summary>
		/// The player whose hero this enemy is, for PvP stages.
		/// </summary>
		[XmlAttribute("owner_gukey")]
		public string OwnerGukey { get; set; }

		// Set by code when a stage is built from another player's heroes, never read from a file.
		[XmlIgnore]
		public bool ArtifactEquippedOnBackingCharacter;
	}

	public class TowerEntry
	{
		[XmlAttribute("character")]
		public string Character { get; set; }

		[XmlAttribute("factor")]
		public global::Character.Element Factor = global::Character.Element.Fire;

		[XmlAttribute("stars")]
		public int Stars = 1;

		[XmlAttribute("level")]
		public int Level = 1;

		[XmlAttribute("rank")]
		public int Rank = 1;

		[XmlAttribute("ascended")]
		public bool Ascended = false;
	}
}
