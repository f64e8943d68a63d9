/*
 * Works out which festivals are running now and which start next, using the festivals CSV data and
 * the client clock. The constructor maps each FestivalCurrency's attribute key to its enum value.
 * ReloadFestivals, run on login, fills the current and next festival lists and turns a running
 * festival's currencies into enum values through their icon names. It then sets nextReload to the
 * soonest upcoming end or start and fires EventsUpdatedEvent.
 */
using System;
using System.Collections.Generic;

public class FestivalManager
{
	public enum FestivalCurrency
	{
		[FestivalAttr(key = "")]
		None,
		[FestivalAttr(key = "enchanted_ice_currency")]
		Enchanted_Ice,
		[FestivalAttr(key = "spring_water_currency")]
		Spring_Water,
		[FestivalAttr(key = "hourglass_currency")]
		Hourglass,
		[FestivalAttr(key = "chaos_tome_currency")]
		Chaos_Tome,
		[FestivalAttr(key = "green_leaf_currency")]
		Green_Leaf,
		[FestivalAttr(key = "blue_leaf_currency")]
		Blue_Leaf,
		[FestivalAttr(key = "lavafly_currency")]
		Lavafly,
		[FestivalAttr(key = "eternal_flame_currency")]
		Eternal_Flame,
		[FestivalAttr(key = "emergency_only_a_currency")]
		_Emergency_Only_A,
		[FestivalAttr(key = "emergency_only_b_currency")]
		_Emergency_Only_B
	}

	public class FestivalAttr : Attribute
	{
		public string key { get; set; }

		/// <summary>
		/// The icon name is the key itself, which is why SetUpCurrentPersistentCurrency can look up
		/// currency icon names in festivalCurrencyMap.
		/// </summary>
		public string icon
		{
			get
			{
				return key;
			}
		}
	}

	public DateTime nextReload = DateTime.MaxValue;

	public List<string> currentFestivalKeys { get; private set; }

	public string currentCurrencyFestivalKey { get; private set; }

	public List<string> nextFestivalKeys { get; private set; }

	public HashSet<FestivalCurrency> currentPersistentCurrency { get; private set; }

	public Dictionary<string, FestivalCurrency> festivalCurrencyMap { get; private set; }

	public FestivalManager()
	{
		currentFestivalKeys = new List<string>();
		nextFestivalKeys = new List<string>();
		currentPersistentCurrency = new HashSet<FestivalCurrency>();
		festivalCurrencyMap = new Dictionary<string, FestivalCurrency>();
		foreach (FestivalCurrency festivalCurrency in Enum.GetValues(typeof(FestivalCurrency)))
		{
			if (festivalCurrency != FestivalCurrency.None)
			{
				// Dictionary.Add throws on a repeated key, so every value except None needs a
				// distinct key; None is left out of the map.
				festivalCurrencyMap.Add(festivalCurrency.GetAttribute<FestivalAttr>().key, festivalCurrency);
			}
		}
	}

	public void PlayerDidLogin()
	{
		ReloadFestivals();
	}

	public void ReloadFestivals()
	{
		RxLog.Log("** FestivalManager: reload");
		currentFestivalKeys.Clear();
		currentCurrencyFestivalKey = null;
		List<string> list = new List<string>();
		DateTime now = ClientTime.CurrentTime();
		DateTime earliestNextStart = DateTime.MaxValue;
		nextReload = DateTime.MaxValue;
		currentPersistentCurrency.Clear();
		foreach (CSVDataRow row in GameDataManager.festivalsData.Values)
		{
			string timespan = row.GetStringWithDefault("timespan", string.Empty);
			// Rows without a timespan or a festival name are skipped.
			if (!(timespan != string.Empty))
			{
				continue;
			}
			string festivalName = row.GetStringWithDefault("festivalName", string.Empty);
			if (!(festivalName != string.Empty))
			{
				continue;
			}
			if (GameDataManager.IsTimeWithinTimespan(now, timespan))
			{
				currentFestivalKeys.Add(festivalName);
				string currencies = row.GetStringWithDefault("currencies", string.Empty);
				if (currencies.NonEmpty())
				{
					// When several running festivals list currencies, the last one read wins, and
					// its currencies replace the earlier set because the set is cleared first.
					currentCurrencyFestivalKey = festivalName;
					SetUpCurrentPersistentCurrency(currencies);
				}
				DateTime currentTimespanEnd = GameDataManager.GetCurrentTimespanEnd(now, timespan);
				// Only ends later than now count, so nextReload becomes the soonest end among the
				// running festivals.
				if (currentTimespanEnd > now && currentTimespanEnd < nextReload)
				{
					nextReload = currentTimespanEnd;
				}
				continue;
			}
			DateTime nextTimespanStart = GameDataManager.GetNextTimespanStart(now, timespan);
			// MaxValue means there is no later start. Festivals that tie on the earliest start are
			// listed together, while a strictly earlier start clears the list first.
			if (!(nextTimespanStart == DateTime.MaxValue) && nextTimespanStart > now && nextTimespanStart <= earliestNextStart)
			{
				if (nextTimespanStart < earliestNextStart)
				{
					earliestNextStart = nextTimespanStart;
					list.Clear();
				}
				list.Add(festivalName);
				if (nextTimespanStart < nextReload)
				{
					nextReload = nextTimespanStart;
				}
			}
		}
		// The list is replaced rather than cleared, so a list read before the reload keeps its old
		// contents.
		nextFestivalKeys = list;
		EventManager.fire(new EventsUpdatedEvent());
	}

	public void SetUpCurrentPersistentCurrency(string rowCurrencies)
	{
		currentPersistentCurrency.Clear();
		// Entries are used exactly as written, so with "a, b" the second key is " b" with a
		// leading space and would not match.
		foreach (string key in rowCurrencies.Split(','))
		{
			if (GameDataManager.currencyData.ContainsKey(key))
			{
				string iconName = GameDataManager.currencyData[key].GetStringWithDefault("icon", string.Empty);
				FestivalCurrency value;
				// Currencies with no icon, or with an icon missing from the map, are ignored.
				if (iconName.NonEmpty() && festivalCurrencyMap.TryGetValue(iconName, out value))
				{
					currentPersistentCurrency.Add(value);
				}
			}
		}
	}
}
