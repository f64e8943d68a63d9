/*
 * Holds one side of a battle: its ID, name, type, characters and battleships. The same data goes
 * out in two shapes, getTeamData with only IDs and ToJson with full character and ship objects,
 * and FactoryFromJson rebuilds a team from the JSON shape. Characters added with setTeamType take
 * the team's type, so the type must be set before they are added.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Messages.hero;
using System.Text;
using Assets.Scripts.Game.Battleships;

public class Team
{
    public RxGukey teamID;
    private string _teamName;
    public bool dirty = false;
    public bool deleted = false;

    /// <summary>
    /// The name is kept privately and only given back by getName and getTeamData.
    /// </summary>
    public Team(RxGukey teamID = default(RxGukey), string teamName = "")
    {
        this.teamID = teamID;
        _teamName = teamName;
    }

    /// <summary>
    /// Defaults to Opponent; a team built without setting this makes its characters opponents.
    /// </summary>
    public TeamType teamType = TeamType.Opponent;

    protected List<Character> _characters = new List<Character>();

    protected List<Battleship> _battleships = new List<Battleship>();

    /// <summary>
    /// Sends the ID, name and member unique IDs only; the team type is not part of this data.
    /// </summary>
    public  RxTeam_TeamData getTeamData()
    {
        RxTeam_TeamData data = new RxTeam_TeamData();
        data.teamID = teamID;
        data.teamName = _teamName;
        foreach (Character c in _characters)
        {
            data.heroes.Add(c.uniqueID);
        }

        foreach (Battleship bs in _battleships)
        {
            data.ships.Add(bs.uniqueID);
        }

        return data;
    }

    public static Team FactoryFromJson(Engine.Network.JsonObject obj)
    {
        // The JSON shape has no name, so rebuilt teams always have an empty one.
        Team team = new Team(new RxGukey(obj.GetString("teamID")), string.Empty);
        // Set before the loop below, so addCharacter with true copies this type to every
        // character.
        team.teamType = GeneralUtils.convertToEnum<Team.TeamType>(obj.GetString("teamType"));
        
        Engine.Network.JsonArray charArray = obj.GetJsonArray("chars");
        for (int i = 0; i < charArray.Count; i++)
        {
            Engine.Network.JsonObject charObject = charArray.GetJsonObject(i);
            Character character = Character.FactoryFromJson(charObject);
            team.addCharacter(character, true);
        }

        Engine.Network.JsonArray shipArray = obj.GetJsonArray("ships");
        for (int i = 0; i < shipArray.Count; i++)
        {
            Engine.Network.JsonObject charObject = shipArray.GetJsonObject(i);
            Battleship ship = Battleship.FactoryFromJson(charObject);
            team.addBattleship(ship);
        }
        
        return team;
    }

    public Engine.Network.JsonObject ToJson()
    {
        Engine.Network.JsonObject team = new Engine.Network.JsonObject();
        team.PutString("teamID", this.teamID.ToString());
        team.PutString("teamType", this.teamType.ToString());

        var characterArray = new Engine.Network.JsonArray();
        foreach (Character character in _characters)
        {
            characterArray.AddJsonObject(character.ToJson());
        }
        team.PutJsonArray("chars", characterArray);

        var shipArray = new Engine.Network.JsonArray();
        foreach (Battleship ship in _battleships)
        {
            shipArray.AddJsonObject(ship.ToJson());
        }
        team.PutJsonArray("ships", shipArray);

        return team;
    }

    /// <summary>
    /// Null characters are skipped without an error.
    /// </summary>
    public void addCharacter(Character c, bool setTeamType = true)
    {
        if(c != null)
        {
            _characters.Add (c);
            if(setTeamType)
            {
                c.teamType = teamType;
            }
        }
    }

	public void addBattleship(Battleship bs)
	{
		if(bs != null)
		{
			_battleships.Add(bs);
		}
	}

    /// <summary>
    /// Removes only the first character with that ID. The break is required: changing a List during
    /// foreach makes the next step of the loop throw.
    /// </summary>
    public void removeCharacter(RxGukey charID)
    {
        foreach(Character c in _characters)
        {
            if (c.uniqueID == charID)
            {
                _characters.Remove (c);
                break;
            }
        }
    }

    public void removeBattleship(RxGukey shipId)
    {
        foreach (Battleship ship in _battleships)
        {
            if (ship.uniqueID == shipId)
            {
                _battleships.Remove(ship);
                break;
            }
        }
        
    }

    /// <summary>
    /// Returns a new list, so changing it does not change the team.
    /// </summary>
    public List<Character> getAllCharacterLeaders()
    {
        List<Character> leaders = new List<Character>();
        foreach (Character c in _characters)
        {
            if(c.leader)
            {
                leaders.Add(c);
            }
        }
        return leaders;
    }

    /// <summary>
    /// Counts characters whose hp is above zero; an empty team gives 0.
    /// </summary>
    public int livingCharacters
    {
        get
        {
            int numAlive = 0;
            foreach (Character c in _characters)
            {
                if (c.hp > 0)
                {
                    numAlive += 1;
                }
            }

            return numAlive;
        }
    }

    /// <summary>
    /// Joins character XML names, then battleship names, with commas. A comma goes before every
    /// ship except the first one when there are no characters; with characters a, b and ship s the
    /// result is "a,b,s". A null entry leaves an empty slot between commas.
    /// </summary>
    public string ToDebugString()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < _characters.Count; i++)
        {
            if (i != 0)
            {
                builder.Append(",");
            }

            var character = _characters[i];
            if (character != null)
            {
                builder.Append(character.xmlName);
            }
        }

        for (int i = 0; i < _battleships.Count; i++)
        {
            if (i != 0 || _characters.Count > 0)
            {
                builder.Append(",");
            }
            var battleship = _battleships[i];
            if (battleship != null)
            {
                builder.Append(battleship.BaseXMLName);
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Returns the team's own list, so callers that change it change the team.
    /// </summary>
    public List<Character> getCharacters()
    {
        return _characters;
    }

    public List<Battleship> getBattleships()
    {
        return _battleships;
    }

    public string getName()
    {
        return _teamName;
    }

    public enum TeamType
    {
        /// <summary>
        /// These names are used when the enum goes through XML serialization; ToJson writes the C#
        /// names instead.
        /// </summary>
        [XmlEnum(Name = "player")]
        Player,
        [XmlEnum(Name = "opponent")]
        Opponent,
        [XmlEnum(Name = "none")]
        None,
        [XmlEnum(Name = "ally")]
        Ally,
    }
}
