using Messages.item;
using System;
using System.Collections.Generic;
using Engine.Network;
using UnityEngine;
using Messages.battleship;

namespace Assets.Scripts.Game.Battleships
{
	// Represents a concrete battleship in the local player's fleet.
	public class Battleship : InventoryItem
	{
		public bool NotOwnedByLocalPlayer { get; private set; }

		// The "blueprint name" of the Battleship. This is the key into the battleship blueprint
		// dataset (battleships.xml)
		public string BaseXMLName { get; private set; }

		// Specifies whether or not the Battleship is ascendable.
		public bool IsAscended { get; private set; }

		// Specifies whether or not the Battleship is locked acccording to the server side.
		// Note that this value may not be the same as the user's current "Favorite" setting.
		public bool IsLocked { get; private set; }


		// Represents the Class of the Battleship (i.e. main ship, vs - whatever)
		public ShipType shipType { get; private set; }

		// The number of "blings" associated with the battleship. The blings are the "amount of bling"
		// associated with a given rarity.
		public int Stars { get; private set; }

		// Currently unused
		public int Level { get; private set; }

		// Unused at this time.
		public string Bundle { get; private set; }

		// Leader Skills do not exist currently for battleships.
		public bool HasLeaderSkill { get; }

		// The current XP value for this Battleship.
		public long XP { get; private set; }

		// The element of this Battleship.
		public Character.Element Element { get; private set; }
		// The faction of this Battleship.
		public Character.Faction Faction { get; private set; }
		// The battleship "Archetype". This is not used by game logic, but is useful for binning the
		// Battleships into groups for a number of purposes.
		public string Archetype { get; private set; }

		// Populates a new battleship from the serverside definition of an inventory item.
		// Assume that a battleship will never be Parts at the inventory level.
		public static Battleship fromInventoryItem(RxItem_InventoryItem item, bool notOwnedByLocalPlayer = false)
		{

			// The cast yields null for any other item type, and the field reads below then throw;
			// callers must pass a battleship item.
			RxItem_BattleshipItem shipItem = item as RxItem_BattleshipItem;

			Battleship bat = Battleship.factoryFullShip(
				shipItem.shipKey,
				shipItem.stars,
				shipItem.xp,
				shipItem.isAscended,
				shipItem.isLocked,
				item.uniqueID,
				notOwnedByLocalPlayer);

			// A null here means the blueprint lookup failed and was already logged by
			// factoryFullShip.
			if (bat == null)
			{
				return null;
			}

			return bat;
		}


        /// <summary>
        /// Returns null instead of throwing when the blueprint table lacks the key, so callers must
        /// check the result.
        /// </summary>
        public static Battleship factoryFullShip(string baseXMLName, int stars, long xp, bool ascended, bool isLocked, RxGukey uniqueID = new RxGukey(), bool notOwnedByLocalPlayer = false)
		{

			// Construct the embedded copy of the character
			Battleship bat = null;

			// Battleship.xml may not have this key even if a client is trying to instantiate this ship
			try
			{
				// The constructor indexes the blueprint table, so a missing key throws here and is
				// caught below.
				bat = new Battleship(baseXMLName, stars, xp, ascended, isLocked, notOwnedByLocalPlayer);
			}
			catch (Exception ex)
			{
                RxLog.Error("Exception creating battleship",
                    RxLog.ReportingMethod.LocalAndRemote,
                    new Dictionary<string, string> {
                    { "exception", ex.ToString() },
                    { "xmlname", baseXMLName },
                    { "ascended", "" + ascended }
				});
				return null;
			}

			// Assigned after construction because the private constructor takes no ID; the default
			// RxGukey is used when none is given.
			bat.uniqueID = uniqueID;
			// IsAscended already equals ascended at this point, so the cached name is not cleared
			// on first build.
			bat.UpdateShipData(ascended, stars, xp, isLocked);

			return bat;
		}

		private Battleship(string baseName, int stars, long xp, bool ascended, bool isLocked, bool notOwnedByLocalPlayer = false) : base(RxItem_InventoryType.Battleship)
		{
			NotOwnedByLocalPlayer = notOwnedByLocalPlayer;
			BaseXMLName = baseName;
			IsAscended = ascended;
			IsLocked = isLocked;

			// Throws if BaseXMLName is not a key in the blueprint table, which factoryFullShip
			// relies on.
			_shipData = GameDataManager.battleshipData[BaseXMLName];

            // Ships without a "shipType" column fall back to attack.
            shipType = GeneralUtils.convertToEnum<Battleship.ShipType>(_shipData.GetStringWithDefault("shipType", "attack"));


            Stars = stars;
			XP = xp;

			Element = Character.elementFromString(_shipData["element"].ToString());
			Faction = Character.factionFromString(_shipData["faction"].ToString());
			Archetype = _shipData.GetStringWithDefault("archetype", string.Empty);
			// With no archetype column, the name is cut at its last underscore, e.g.
			// "test_airship1" gives "test"; a name with no underscore, or one whose only
			// underscore is the first character, is used whole.
			if (string.IsNullOrEmpty(Archetype))
			{
				if (baseName.LastIndexOf("_") > 0)
				{
					Archetype = baseName.Substring(0, baseName.LastIndexOf("_"));
				}
				else
				{
					Archetype = baseName;
				}
			}
        }


        public Color GetStarsColor()
        {
            return global::Character.BRONZE_COLOR;
        }


        public void UpdateFromInventoryItem(RxItem_BattleshipItem item)
        {
        }

        public void UpdateFromServerXpMessage(RxBattleship_XpUpdateMessage msg)
        {
        }

        private void UpdateShipData(bool ascended, int newStars, long newXP, bool isLocked)
        {
            // The cached localized name depends on the ascension state, so it is dropped only when
            // that state flips.
            if (IsAscended != ascended)
            {
                // Reset the cached localized name if character is ascending or de-ascending
                _localizedName = string.Empty;
            }

            IsAscended = ascended;

            _shipData = GameDataManager.battleshipData[BaseXMLName];

            XP = newXP;
            Stars = newStars;
            IsLocked = isLocked;
        }
        public static void PopulateShipItemFieldsFromJSON(global::Messages.battleship.RxItem_BattleshipItem item, JsonObject json)
        {
            InventoryItem.PopulateInventoryItemFieldsFromJSON(item, json);
            item.shipKey = json.GetString("shipKey");
            item.isAscended = json.GetBool("isAscended");
            item.stars = json.GetInt("stars");
            // xp is read as an int even though the ship stores XP as a long.
            item.xp = json.GetInt("xp");
        }

        public static Battleship FactoryFromJson(JsonObject json)
        {
            // Reads the ship fields from the JSON and builds the ship through the inventory item
            // path, which returns null when the blueprint table lacks the key.
            var item = new RxItem_BattleshipItem();
            PopulateShipItemFieldsFromJSON(item, json);
            return fromInventoryItem(item);
        }

        public JsonObject ToJson()
        {
            var json = new JsonObject();

            return json;
        }

        public enum ShipType
        {
            defense,
            support,
            attack,
            material,
        }


        protected CSVDataRow _shipData;
        protected string _localizedName;

    }
}
