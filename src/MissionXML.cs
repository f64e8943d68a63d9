using System.Xml.Serialization;

/// <summary>
/// Root type for one mission file read by XmlSerializer: its stages in play order, the team
/// sizes, the hero filters of the launch screen, and an optional pool from which stage entries
/// marked pool="1" draw random enemies. Arrays stay null when their element is absent.
/// </summary>
[XmlRoot("mission")]
public class MissionXML
{
	[XmlElement("team_size")]
	public int TeamSize = 4;

	/// <summary>
	/// Friend heroes that may join; 0 hides the friend chooser.
	/// </summary>
	[XmlElement("ally_size")]
	public int AllySize = 0;

	[XmlArray(ElementName = "filters")]
	[XmlArrayItem("ascension", typeof(CharacterFilter_MissionLaunch_Ascension))]
	[XmlArrayItem("factor", typeof(CharacterFilter_MissionLaunch_Factor))]
	[XmlArrayItem("archetype", typeof(CharacterFilter_MissionLaunch_HeroArchetype))]
	[XmlArrayItem("herotype", typeof(CharacterFilter_MissionLaunch_HeroType))]
	[XmlArrayItem("natstar", typeof(CharacterFilter_MissionLaunch_NatStar))]
	[XmlArrayItem("hero", typeof(CharacterFilter_MissionLaunch_SpecificHeroByXMLName))]
	public CharacterFilter_MissionLaunch[] Filters { get; set; }

	[XmlElement("pool")]
	public EnemyPool Pool { get; set; }

	[XmlArray(ElementName = "stages")]
	[XmlArrayItem("stage", typeof(StageXML))]
	public StageXML[] Stages { get; set; }

	/// <summary>
	/// A tag reads stars, level and rank from the node level table (tag + "Stars", ...);
	/// without a tag the fixed stars, level and rank below are used. Factors and enemies are
	/// weighted picks; the enemy's base character gets the picked factor as its element suffix.
	/// </summary>
	public class EnemyPool
	{
		[XmlAttribute("tag")]
		public string Tag { get; set; }

		[XmlAttribute("stars")]
		public int Stars = 1;

		[XmlAttribute("level")]
		public int Level = 1;

		[XmlAttribute("rank")]
		public int Rank = 1;

		[XmlElement("factor")]
		public FactorWeight[] Factors { get; set; }

		[XmlElement("enemy")]
		public EnemyWeight[] Enemies { get; set; }
	}

	public class FactorWeight
	{
		[XmlAttribute("factor")]
		public Character.Element Factor = Character.Element.Nature;

		[XmlAttribute("weight")]
		public int Weight = 1;
	}

	public class EnemyWeight
	{
		/// <summary>
		/// The hero's XML name without its element suffix, such as "knight" for "knight_fire".
		/// </summary>
		[XmlAttribute("character")]
		public string BaseCharacter { get; set; }

		[XmlAttribute("weight")]
		public int Weight = 1;

		[XmlAttribute("tag")]
		public string Tag { get; set; }

		[XmlAttribute("ascended")]
		public bool Ascended = false;
	}
}
