/*
 * Hosts the client's developer tools as a MonoBehaviour singleton: it keeps debug toggles in
 * PlayerPrefs, reacts to memory warnings, exports the local player's barracks as JSON into a mail
 * draft, and builds the list of debug menu entries on first use. Most entries parse the free-text
 * argument typed next to them, build a debug request message, send it through
 * CommsManager.Instance.RequestServerResponse and report the result with BasicDialogPresenter
 * dialogs. Currency grants all go through RequestCurrencies. The barracks export chains
 * GetJsonObjectForHero, GetJsonObjectForEquipment, GetJsonObjectForJewelSlot and
 * GetJsonObjectForJewel. The static toggles read and write PlayerPrefs keys and save after each
 * write, and several of them are forced off in production builds.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Quest;
using Engine.Network;
using Messages;
using Messages.account;
using Messages.currency;
using Messages.debug;
using Messages.equipment;
using Messages.guild;
using Messages.multiplayer;
using Messages.pathoftheancients;
using Messages.pvp;
using Messages.store;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// Instance is only set in Awake, so static access through Instance returns null until a
/// DebugManager has awoken. Awake has no duplicate check, so if several instances exist, the most
/// recent Awake replaces the earlier one.
/// </summary>
public class DebugManager : MonoBehaviour
{
	private static DebugManager m_instance;

	/// <summary>
	/// Backing store for ForcedIPAddress. This class only stores and logs it; any use of the
	/// address happens wherever ForcedIPAddress is read.
	/// </summary>
	private IPAddress _forcedIPAddress;

	/// <summary>
	/// Real-time stamp, in seconds since startup, of the last memory warning that unloaded assets.
	/// It starts at 0, so the first warning unloads only once at least one second has passed since
	/// startup.
	/// </summary>
	private float _lastMemoryWarning;

	private static string _rateAppURL;

	/// <summary>
	/// Filled on the first read of DebugOptions and reused afterwards. Each entry and the closures
	/// it captures are created once per DebugManager instance, not on every menu open.
	/// </summary>
	private List<DebugOption> m_debugOptions;

	public DebugManager()
	{
	}

	public static DebugManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	public IPAddress ForcedIPAddress
	{
		get
		{
			return this._forcedIPAddress;
		}
		set
		{
			this._forcedIPAddress = value;
			// The log is local only, so changing the forced address leaves a trace on the device
			// without reporting anything remotely.
			RxLog.Log("Set Forced IP to: " + this._forcedIPAddress, RxLog.ReportingMethod.LocalOnly);
		}
	}

	private void Awake()
	{
		// Registration happens in Awake rather than Start so that other components' Start methods
		// can already reach DebugManager.Instance.
		DebugManager.m_instance = this;
		Profiler.maxNumberOfSamplesPerFrame = -1;
	}

	private void Start()
	{
		// Production builds pass false whatever the stored ShowFPS preference says. The preference
		// only takes effect in non-production builds.
		FPSCounter.SetFPSCountersEnabled((!BuildConfig.IS_PRODUCTION_BUILD ? DebugManager.ShowFPSCounter : false));
		// Routes platform memory warnings raised through VelmeTix.OnMemoryWarning to
		// OnMemoryWarning. This component's lifetime therefore decides how long the handler stays
		// attached.
		VelmeTix.OnMemoryWarning += new Action(this.OnMemoryWarning);
	}

	private void OnMemoryWarning()
	{
		// Throttles asset unloading to at most one pass per second of real time. For example,
		// warnings at 10.0 s and 10.4 s unload once; a warning at 11.2 s unloads again, because
		// 11.2 - 10.0 >= 1. realtimeSinceStartup is used so the throttle ignores time scaling.
		if (Time.realtimeSinceStartup - this._lastMemoryWarning >= 1f)
		{
			Resources.UnloadUnusedAssets();
			this._lastMemoryWarning = Time.realtimeSinceStartup;
		}
		// Telemetry is reported for every warning, including the ones the throttle above skipped,
		// so the reported counts can exceed the number of unload passes.
		TelemetryManager.Instance.TrackDidReceiveMemoryWarning(false);
	}

	/// <summary>
	/// Adds an FPSCounter to the given object only when the ShowFPS preference is positive. Unlike
	/// Start, this path does not check for a production build.
	/// </summary>
	public static void CheckPlayerPrefs(GameObject hostObject)
	{
		if (DebugManager.ShowFPSCounter)
		{
			hostObject.AddMissingComponent<FPSCounter>();
		}
	}

	protected static int ShowFPSSetting
	{
		get
		{
			// Stored as an int, and ShowFPSCounter treats any value above zero as on. A missing
			// key reads as 0, meaning off.
			return PlayerPrefs.GetInt("ShowFPS", 0);
		}
		set
		{
			PlayerPrefs.SetInt("ShowFPS", value);
			// Save writes the preference to disk immediately, so the toggle persists even if the
			// app is killed before a normal quit.
			PlayerPrefs.Save();
		}
	}

	public static bool ShowFPSCounter
	{
		get
		{
			// A derived view of ShowFPSSetting. To change it, write ShowFPSSetting (as the FPS
			// toggle entry does) and then reapply it to the counters.
			return DebugManager.ShowFPSSetting > 0;
		}
	}

	public static string RateAppURL
	{
		get
		{
			return DebugManager._rateAppURL;
		}
		set
		{
			DebugManager._rateAppURL = value;
		}
	}

	public static bool InstantExploresAllowed
	{
		get
		{
			// Either source enables instant explores: the INSTANT_EXPLORES build config flag, or
			// the local preference toggled from the debug menu. The preference cannot turn off a
			// build that has the flag set.
			return BuildConfig.GetBoolConfigValue("INSTANT_EXPLORES") || DebugManager.InstantExplores;
		}
	}

	protected static bool InstantExplores
	{
		get
		{
			return PlayerPrefs.GetInt("InstantExplore", 0) > 0;
		}
		set
		{
			// The bool is stored as 1 or 0, so the getter's "> 0" test round-trips it.
			PlayerPrefs.SetInt("InstantExplore", (!value ? 0 : 1));
			PlayerPrefs.Save();
		}
	}

	public static bool InstantRegionComplete
	{
		get
		{
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("InstantRegionComplete", (!value ? 0 : 1));
            PlayerPrefs.Save();
		}
	}

	public static bool CharacterCombatText
	{
		get
		{
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("ShowDebugCombatText", (!value ? 0 : 1));
            PlayerPrefs.Save();
		}
	}

	public static bool ShowNetworkDebugPanel
	{
		get
		{
			// Production builds report false even if the preference was stored as on. The setter
			// still writes the key.
			return (BuildConfig.IS_PRODUCTION_BUILD ? false : PlayerPrefs.GetInt("ShowNetworkDebugPanel", 0) > 0);
		}
		set
		{
			PlayerPrefs.SetInt("ShowNetworkDebugPanel", (!value ? 0 : 1));
            PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// TryParse covers null, empty and non-numeric input. "12" gives 12, while null, "" or "abc"
	/// give def. Values outside the int range also fall back to def.
	/// </summary>
	public static int ParseIntWithDefault(string value, int def = 0)
	{
		int result;
		if (!int.TryParse(value, out result))
		{
			result = def;
		}
		return result;
	}

	/// <summary>
	/// Sends one award request that carries a pair for every currency key, each with the same
	/// amount. The server's reply is then shown as a dialog and forwarded into the client's normal
	/// message handling.
	/// </summary>
	private void RequestCurrencies(string amountStringOrNull, string[] currencies, string successMessage)
	{
		// A missing or unparsable argument grants 1. For example, "250" gives 250 and "" gives 1.
		int amount = DebugManager.ParseIntWithDefault(amountStringOrNull, 1);
		RxDebug_AwardCurrencyRequest rxDebugAwardCurrencyRequest = new RxDebug_AwardCurrencyRequest();
		foreach (string currency in currencies)
		{
			// One RxCurrency_Pair per key. For example, "Award All Cores" with input "5" produces
			// seven pairs of 5 in a single request, not seven requests.
			rxDebugAwardCurrencyRequest.currencyAmount.Add(new RxCurrency_Pair()
			{
				currencyKey = currency,
				currencyAmount = amount
			});
		}
		CommsManager.Instance.RequestServerResponse<RxDebug_AwardCurrencyResponse>(rxDebugAwardCurrencyRequest, new CommsManagerNetMessageResponse<RxDebug_AwardCurrencyResponse>((bool success, RxDebug_AwardCurrencyResponse resp) => {
			// The first flag reports whether a reply arrived at all. resp.success is the server's
			// own verdict, and its failReasonStr is shown as-is.
			if (success)
			{
				if (!resp.success)
				{
					BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					return;
				}
				// Callers that pass an empty message (such as the Guild War Test entry) get no
				// success dialog. The {0} in a non-empty message is filled with the parsed amount.
				if (successMessage != string.Empty)
				{
					BasicDialogPresenter.PresentDefaultBasicDialog("Success", string.Format(successMessage, amount), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}
				// The update message in the reply is pushed back through CommsManager as if the
				// server had sent it, so balances refresh through the regular currency handling
				// without a separate fetch.
				CommsManager.Instance.ReceiveForwardedServerMessage(resp.currencyUpdateMessage);
				return;
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
				return;
			}
		}), true, 10f);
	}

	/// <summary>
	/// Runs forever once started: each frame it creates one more GameObject with a
	/// DebugMemoryAllocator and then yields. It stops only when Unity stops the coroutine, for
	/// example when this component's object is destroyed or deactivated.
	/// </summary>
	private IEnumerator CauseMemoryCrashOverTime()
	{
		while (true)
		{
			GameObject newLeak = new GameObject("MemoryLeak");
			newLeak.AddComponent(typeof(DebugMemoryAllocator));
			// DontDestroyOnLoad keeps each allocation alive across scene loads, so changing scenes
			// does not release the memory that has built up.
			UnityEngine.Object.DontDestroyOnLoad(newLeak);
			yield return null;
		}
	}

	/// <summary>
	/// Opens a mailto URL through the OS with an escaped subject and body. The body can be long,
	/// since the barracks export puts its whole JSON into it.
	/// </summary>
	private void SendEmail(string body, string subject = "Alliance: Heroes of the Spire Barracks Data")
	{
		string recipient = string.Empty;
		string escapedSubject = this.MyEscapeURL(subject);
		string escapedBody = this.MyEscapeURL(body);
		Application.OpenURL(string.Concat(new string[] { "mailto:", recipient, "?subject=", escapedSubject, "&body=", escapedBody }));
	}

	private string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	/// <summary>
	/// Does nothing if there is no local player. Otherwise it waits until the reserve barracks are
	/// loaded and then assembles the JSON, so reserve heroes are included.
	/// </summary>
	public void DumpBarracksJSONToEmail()
	{
		if (ClientAccountData.LocalPlayer != null)
		{
			// This callback runs after forceReserveBarracksLoaded completes. Everything below
			// reads the player's collections at that time, not when the option was chosen.
			ClientAccountData.LocalPlayer.forceReserveBarracksLoaded(delegate
			{
				JsonObject jsonObject = new JsonObject();
				JsonArray heroesArray = new JsonArray();
				JsonArray reserveHeroesArray = new JsonArray();
				JsonArray equipmentArray = new JsonArray();
				JsonArray jewelsArray = new JsonArray();
				// All four arrays are attached under their keys before being filled, and each
				// filled array is the one referenced from jsonObject. The key order in the output
				// follows these Put calls.
				jsonObject.PutJsonArray("heroes", heroesArray);
				jsonObject.PutJsonArray("equipment", equipmentArray);
				jsonObject.PutJsonArray("jewels", jewelsArray);
				jsonObject.PutJsonArray("reserveHeroes", reserveHeroesArray);
				foreach (Character hero in ClientAccountData.LocalPlayer.getAllHeroes())
				{
					heroesArray.AddJsonObject(this.GetJsonObjectForHero(hero));
				}
				foreach (Jewel jewel in ClientAccountData.LocalPlayer.getUnequippedJewels())
				{
					jewelsArray.AddJsonObject(this.GetJsonObjectForJewel(jewel));
				}
				foreach (Equipment equip in ClientAccountData.LocalPlayer.getAllEquipment())
				{
					// Equipped items are skipped here because GetJsonObjectForHero already writes
					// them under each hero. This keeps each item in one place in the export.
					if (equip.IsEquipped())
					{
						continue;
					}
					equipmentArray.AddJsonObject(this.GetJsonObjectForEquipment(equip));
				}
				// Inactive heroes go into reserveHeroes and use the same per-hero format as active
				// heroes, including their equipment.
				foreach (Character inactiveHero in ClientAccountData.LocalPlayer.getAllInactiveHeroes())
				{
					reserveHeroesArray.Add(this.GetJsonObjectForHero(inactiveHero));
				}
				string json = jsonObject.ToString();
				// The subject passed here is the same as SendEmail's default. The body starts with
				// the account name, followed by the raw JSON text.
				this.SendEmail(string.Concat("Barracks Information for ", ClientAccountData.LocalPlayer.AccountName, ": \n", json), "Alliance: Heroes of the Spire Barracks Data");
			});
		}
	}

	/// <summary>
	/// One hero becomes an object with its key, ascension flag, level, stars and an equipment
	/// array. Each equipped item is expanded through GetJsonObjectForEquipment, which in turn
	/// expands jewel slots.
	/// </summary>
	private JsonObject GetJsonObjectForHero(Character hero)
	{
		JsonObject jsonObject = new JsonObject();
		JsonArray equipmentArray = new JsonArray();
		jsonObject.PutJsonArray("equipment", equipmentArray);
		jsonObject.PutString("heroKey", hero.baseXMLName);
		jsonObject.PutBool("isAscended", hero.isAscended);
		jsonObject.PutInt("level", hero.level);
		jsonObject.PutInt("stars", hero.stars);
		foreach (Equipment equipment in hero.GetEquipment())
		{
			equipmentArray.AddJsonObject(this.GetJsonObjectForEquipment(equipment));
		}
		return jsonObject;
	}

	private JsonObject GetJsonObjectForJewel(Jewel jewel)
	{
		JsonObject jsonObject = new JsonObject();
		// The stat enum is written as a string through GeneralUtils.convertToString, so the export
		// carries names rather than numeric values.
		jsonObject.PutString("statType", GeneralUtils.convertToString(jewel.primaryStat.targetStat));
		jsonObject.PutInt("level", jewel.level);
		jsonObject.PutInt("stars", jewel.stars);
		return jsonObject;
	}

	/// <summary>
	/// Jewel slots are collected first, but the loop only fills jewelSlotsArray. The fields below
	/// are the stat, set, stars, rarity, level and slot, with enums converted to strings.
	/// </summary>
	private JsonObject GetJsonObjectForEquipment(Equipment equip)
	{
		JsonObject jsonObject = new JsonObject();
		JsonArray jewelSlotsArray = new JsonArray();
		foreach (JewelSlot jewelSlot in equip.jewelSlots)
		{
			jewelSlotsArray.AddJsonObject(this.GetJsonObjectForJewelSlot(jewelSlot));
		}
		jsonObject.PutString("stat", GeneralUtils.convertToString(equip.primaryStat.targetStat));
		jsonObject.PutString("set", GeneralUtils.convertToString(equip.setType));
		jsonObject.PutInt("stars", equip.stars);
		jsonObject.PutString("rarity", GeneralUtils.convertToString(equip.rarity));
		jsonObject.PutInt("level", equip.level);
		jsonObject.PutString("slot", GeneralUtils.convertToString(equip.slot));
		return jsonObject;
	}

	private JsonObject GetJsonObjectForJewelSlot(JewelSlot slot)
	{
		JsonObject jsonObject = new JsonObject();
		jsonObject.PutString("slotType", GeneralUtils.convertToString(slot.slotType));
		// Empty slots produce an object with only slotType. A filled slot adds a nested "jewel"
		// object in the same format as the unequipped jewel list.
		if (slot.jewel != null)
		{
			jsonObject.PutJsonObject("jewel", this.GetJsonObjectForJewel(slot.jewel));
		}
		return jsonObject;
	}

	public List<DebugOption> DebugOptions
	{
		get
		{
			// Building the list only on the first access defers all closures until the menu is
			// first needed. Later reads return the same list, so entry order here is the menu
			// order.
			if (this.m_debugOptions == null)
			{
				this.m_debugOptions = new List<DebugOption>();
				// The label's {0} pairs with the third argument, which returns the build number.
				// The action is empty, so choosing this entry does nothing.
				this.m_debugOptions.Add(new DebugOption("Build Number: {0}", (string optionString) => {}, () => VelmeTix.GetBuildNumber(), null));
				this.m_debugOptions.Add(new DebugOption("Reset Account", (string optionString) => {
					// Because && binds tighter than ||, a reset is allowed when the local player
					// exists and has QA permissions, or when the FORCE_DEVICE_IDENTITY build
					// setting is non-empty, even without a local player.
					if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.HasQAPermissions || !BuildConfig.GetStrConfigValue("FORCE_DEVICE_IDENTITY").IsNullOrEmpty())
					{
						// The confirm handler is attached in the dialog's setup callback.
						// Confirming hides both buttons and blocks divider-click cancel, so the
						// dialog cannot be dismissed while the reset request is pending.
						BasicDialogPresenter.PresentDefaultBasicDialog("Confirm Reset", "Are you sure you want to clear all progress and reset your account?", (BasicDialogController basicDialog) => basicDialog.onDialogConfirmed.AddListener((ScreenDialogController dialog) => {
							basicDialog.CancelButton.NullSafeSetActive(false);
							basicDialog.ConfirmButton.NullSafeSetActive(false);
							basicDialog.CancelOnDialogDividerClick = false;
							basicDialog.DialogMessage.text = "Processing Request...";
							CommsManager.Instance.RequestServerResponse<RxAccount_ResetAccountResponse>(new RxAccount_ResetAccountRequest(), new CommsManagerNetMessageResponse<RxAccount_ResetAccountResponse>((bool success, RxAccount_ResetAccountResponse response) => {
								if (success)
								{
									// Only transport success is checked here. On any reply the
									// client logs out, so it reloads into the reset account.
									LoginManager.Instance.ForceLogout();
									return;
								}
								// On no reply, the "Processing Request..." dialog is popped first,
								// so the connection error dialog does not stack on top of it.
								DialogPopper.PopTopDialog();
								BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
							}), true, 10f);
						}), true, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}
					else
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Not allowed", "Your account does not have permission to reset itself or you are using a forced identity.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}
				}, null, Color.red));
                this.m_debugOptions.Add(new DebugOption("Print Timed Dialogs", delegate(string optionString)
				{
					if (optionString.IsNullOrEmpty())
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid Parameter", "Please enter 'true' to list only available dialogs or 'false' to print all dialogs", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					// The comparison ignores case, so "TRUE" or "True" lists only available
					// dialogs. Any other non-empty text, such as "false" or "x", prints all
					// dialogs.
					ClientAccountData.LocalPlayer.timedDialogsManager.Debug_ListAllDialogs(optionString.ToLower().Equals("true"));
				}, null, default(Color?)));
				// A typed backslash-n sequence is turned into a real line break, since the
				// argument field takes a single line.
				this.m_debugOptions.Add(new DebugOption("send email", (string optionsString) => this.SendEmail(optionsString.Replace("\\n", "\n"), "Play Alliance it's awesome!"), null, default(Color?)));
				// The argument is placed straight after "sms:" and followed by a fixed body
				// parameter, so it should be the recipient part of the URL.
				this.m_debugOptions.Add(new DebugOption("send sms", (string optionsString) => Application.OpenURL(string.Concat("sms:", optionsString, "&body=abd")), null, default(Color?)));
				// The toggle flips the stored preference. The {0} shows the preference alone, not
				// InstantExploresAllowed, so a build flag that forces explores on does not change
				// the label.
				this.m_debugOptions.Add(new DebugOption("Instant Explores: {0}", (string optionsString) => DebugManager.InstantExplores = !DebugManager.InstantExplores, () => DebugManager.InstantExplores ? "On" : "Off", null));
				this.m_debugOptions.Add(new DebugOption("Instant Region Completes: {0}", (string optionsString) => DebugManager.InstantRegionComplete = !DebugManager.InstantRegionComplete, () => DebugManager.InstantRegionComplete ? "On" : "Off", null));
				// Argument format: "<mission xml> [level] [loadingScreen]", split on spaces.
				// "mission_a 5 intro" gives name mission_a, level 5 and loading screen intro.
				// "mission_a" alone keeps the whole text as the name with level 1. A non-numeric
				// second token aborts with a syntax dialog.
				this.m_debugOptions.Add(new DebugOption("Play Mission", delegate(string optionString)
				{
					if (optionString.IsNullOrEmpty())
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid XML name", "Please enter a valid XML file name (without the .xml) in the argument field.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					string missionXMLname = optionString;
					string[] args = optionString.Split(new char[] { ' ' });
					int missionLevel = 1;
					string loadingScreen = null;
					if (args.GetCount<string>() > 1)
					{
						if (!int.TryParse(args[1], out missionLevel))
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Invalid mission syntax.  Please use [valid XML file name] [missionlevel] (optional)[loadingScreenID]", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						// The name is only cut down to the first token when there is a second
						// token. With one token, the whole argument (already known to be
						// non-empty) is the XML name.
						missionXMLname = args[0];
						if (args.GetCount<string>() > 2)
						{
							loadingScreen = args[2];
						}
					}
					// The XML is loaded before the screen is pushed, so the push callback can hand
					// the parsed mission straight to Initialize.
					MissionXML missionXML = GameDataManager.LoadXMLFromString<MissionXML>(missionXMLname);
					ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) => {
						MissionLaunchScreenController missionLaunchScreenController = controller as MissionLaunchScreenController;
						// Team selection is remembered under the fixed key "debug_test_mission".
						// Later debug missions start with the last team sent by the server, and
						// with no preselection when nothing is stored.
						LastUsedTeamData lastUsedTeam = LastUsedTeamManager.GetLastUsedTeam("debug_test_mission", false);
						missionLaunchScreenController.Initialize(MissionType.Battle, ClientAccountData.BusyContext.RiftExploreMission, missionXML, null, null, missionLevel, true, 0, (lastUsedTeam == null ? null : lastUsedTeam.heroIDs), null, false, (bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse) => {
							if (missionLaunchSuccess)
							{
								CommsManager.Instance.RequestServerResponse<RxDebug_PlayDebugMissionResponse>(new RxDebug_PlayDebugMissionRequest()
								{
									characterIDs = missionLaunchResponse.selectedHeroIDs,
									missionXMLname = missionXMLname
								}, new CommsManagerNetMessageResponse<RxDebug_PlayDebugMissionResponse>((bool receivedResponse, RxDebug_PlayDebugMissionResponse response) => {
									if (!receivedResponse)
									{
										BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
										return;
									}
									if (response.success)
									{
										// The hero IDs saved are the ones from the server's
										// ticket, not the ones selected locally.
										LastUsedTeamManager.SetLastUsedTeam("debug_test_mission", response.missionInfo.ticket.characterIDs, true, true);
										// The reply's mission info gets the raw XML text loaded by
										// name on the client before combat starts.
										response.missionInfo.missionXMLString = GameDataManager.LoadString(missionXMLname);
										MissionInstance missionInstance = ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, "Debug mission", missionLaunchResponse.visualize, missionLaunchResponse.lastStageAttackOrder, () => ScreenDirector.Director.PopScreen(), missionLevel, MissionType.Unknown, null, loadingScreen, null);
										// After BeginCombat, the level is set again through
										// setCustomDebugLevel and the type is overwritten to
										// TestBattle. This replaces the MissionType.Unknown passed
										// into BeginCombat.
										missionInstance.setCustomDebugLevel(missionLevel);
										missionInstance.missionInfo.missionType = MissionType.TestBattle;
										return;
									}
									BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr, true);
									UnityEngine.Debug.LogError(string.Concat("WorldMapScreenController got a failed RxDebug_PlayDebugMissionRequest: ", response.failReasonStr));
								}), true, 10f);
								return;
							}
							// A launch that failed without a reason string (for example, when
							// confirmFailReasonStr is empty) shows no dialog and logs nothing.
							if (missionLaunchResponse.confirmFailReasonStr != string.Empty)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("error", missionLaunchResponse.confirmFailReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								UnityEngine.Debug.LogError(string.Concat("DebugManager got a failed mission launch:", missionLaunchResponse.confirmFailReasonStr));
							}
						}, false);
					});
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Unlock All Stories", (string optionString) => {
					// Only the exact, case-sensitive text "lock" locks the story regions. Any
					// other input, including empty, unlocks them all.
					if (optionString == "lock")
					{
						CommsManager.Instance.RequestServerResponse<RxDebug_LockAllStoryRegionsResponse>(new RxDebug_LockAllStoryRegionsRequest(), new CommsManagerNetMessageResponse<RxDebug_LockAllStoryRegionsResponse>((bool success, RxDebug_LockAllStoryRegionsResponse resp) => {
							if (success)
							{
								if (!resp.success)
								{
									BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
									return;
								}
								// On success, the world map is updated from the regions in the
								// reply, so the change is visible without reloading the account.
								ClientAccountData.LocalPlayer.worldMap.DebugUpdateStoryRegions(resp.storyRegions);
								BasicDialogPresenter.PresentDefaultBasicDialog("Success", "All Story Regions Locked", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
						}), true, 10f);
						return;
					}
					CommsManager.Instance.RequestServerResponse<RxDebug_UnlockAllStoryRegionsResponse>(new RxDebug_UnlockAllStoryRegionsRequest(), new CommsManagerNetMessageResponse<RxDebug_UnlockAllStoryRegionsResponse>((bool success, RxDebug_UnlockAllStoryRegionsResponse resp) => {
						if (success)
						{
							if (!resp.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							ClientAccountData.LocalPlayer.worldMap.DebugUpdateStoryRegions(resp.storyRegions);
							BasicDialogPresenter.PresentDefaultBasicDialog("Success", "All Story Regions Unlocked", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
					}), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Toggle FPS Counter: {0}", delegate(string optionString)
				{
					// The new state is computed from the current preference and written as 1 or 0.
					// The counters are then refreshed from the stored value, so the screen matches
					// what will persist.
					bool enableFPSCounter = !DebugManager.ShowFPSCounter;
					DebugManager.ShowFPSSetting = (!enableFPSCounter ? 0 : 1);
					FPSCounter.SetFPSCountersEnabled(DebugManager.ShowFPSCounter);
				}, () => (DebugManager.ShowFPSCounter ? "On" : "Off"), null));
				this.m_debugOptions.Add(new DebugOption("Award All Cores", (string optionString) => {
					// All seven keys are granted in one request through RequestCurrencies, each
					// with the typed amount (1 if blank or non-numeric).
					string[] currencies = new string[] { "basic_scroll", "legendary_scroll", "light_dark_scroll", "mystical_scroll", "artifact_core", "epic_artifact_core", "legendary_artifact_core" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} of each scroll");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Award All Ascension Mats", (string optionString) => {
					string[] currencies = new string[] { "essence_noelement_small", "essence_noelement_medium", "essence_noelement_large", "essence_fire_small", "essence_fire_medium", "essence_fire_large", "essence_water_small", "essence_water_medium", "essence_water_large", "essence_nature_small", "essence_nature_medium", "essence_nature_large", "essence_light_small", "essence_light_medium", "essence_light_large", "essence_dark_small", "essence_dark_medium", "essence_dark_large", "essence_guild_small", "essence_guild_medium", "essence_guild_large" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} of each ascension material");
				}, null, default(Color?)));
				// Argument format: "<hero_xml> [stars] [level] [rN|N] [max] [artifact] [xN]". The
				// XML name must already be cached. Stars and level are positional, and the
				// remaining tokens may appear in any order from the fourth token on.
				this.m_debugOptions.Add(new DebugOption("Award a Hero", delegate(string optionString)
				{
					if (optionString.IsNullOrEmpty())
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid hero XML name", "format is currently: [hero_xml](_a) [stars] [lvl] (r[rank]) (max[max]) (artifact[artifact]) (x[quantity])\n\nexample: 'witch_fire_a 6 60 r2 max artifact x5' would grant an ascended fire witch at 6* lvl60 rank2 with max skills and an artifact, 5 times", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					string[] args = optionString.Split(new char[] { ' ' });
					// Only the first token is checked against the XML cache, so a valid name with
					// bad trailing options still gets past this point.
					if (!GameDataManager.HasXMLFileCached(args[0]))
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid hero XML name", "format is currently: [hero_xml](_a) [stars] [lvl] (r[rank]) (max[max]) (artifact[artifact]) (x[quantity])\n\nexample: 'witch_fire_a 6 60 r2 max artifact x5' would grant an ascended fire witch at 6* lvl60 rank2 with max skills and an artifact, 5 times", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					CharacterXML characterXML = GameDataManager.LoadXMLFromString<CharacterXML>(args[0]);
					int heroLevel = 0;
					int heroStars = 0;
					int heroRank = 1;
					bool maxSkills = false;
					bool withArtifact = false;
					int quantity = 1;
					if (args.GetCount<string>() > 1)
					{
						heroStars = int.Parse(args[1]);
					}
					if (args.GetCount<string>() > 2)
					{
						heroLevel = int.Parse(args[2]);
					}
					// The level may be at most ten times the stars. For example, 6 stars with
					// level 60 passes, but 5 stars with level 60 fails because 60 > 50. Stars must
					// also match some starCount row in heroStarsData.
					if (heroLevel > heroStars * 10 || !GameDataManager.heroStarsData.Any<CSVDataRow>((CSVDataRow x) => x.GetIntWithDefault("starCount", -1) == heroStars))
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Error", string.Concat("Don't think you want to make a ", heroStars, "* lvl", heroLevel, " character.."), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					Regex maxRegex = new Regex("max");
					Regex artifactRegex = new Regex("artifact");
					// Matches a single digit with an optional leading "r", so both "r2" and "2"
					// set rank 2. "r12" does not match, and the rank stays unchanged.
					Regex rankRegex = new Regex("^(r|)(?<rank>\\d)$");
					// Matches "x" followed by one or more digits. "x5" sets quantity 5, and "x"
					// alone does not match.
					Regex quantityRegex = new Regex("^x(?<quantity>\\d+)$");
					for (int i = 3; i < args.GetCount<string>(); i++)
					{
						string arg = args[i];
						// These are substring matches, so any token that contains "max" or
						// "artifact" sets the flag. A flag that is set stays set even if later
						// tokens do not match.
						maxSkills |= maxRegex.IsMatch(arg);
						withArtifact |= artifactRegex.IsMatch(arg);
						Match rankMatch = rankRegex.Match(arg);
						heroRank = (rankMatch.Success ? int.Parse(rankMatch.Groups["rank"].Value) : heroRank);
						Match quantityMatch = quantityRegex.Match(arg);
						quantity = (quantityMatch.Success ? int.Parse(quantityMatch.Groups["quantity"].Value) : quantity);
					}
					// A rank above 1 also turns on max skills. For example, "witch_fire_a 6 60 r2"
					// gives max:True without a "max" token.
					maxSkills |= heroRank > 1;
					string summary = string.Format("Awarded {0}: {1}* lvl{2} rank{3} max:{4} artifact:{5} x{6}", new object[] { args[0], heroStars, heroLevel, heroRank, maxSkills, withArtifact, quantity });
					// One cheat request per copy. The requests are sent back to back without
					// waiting for each other's replies.
					for (int j = 0; j < quantity; j++)
					{
						CommsManager.Instance.RequestServerResponse<RxDebug_CheatHeroResponse>(new RxDebug_CheatHeroRequest()
						{
							heroKey = args[0],
							level = heroLevel,
							stars = heroStars,
							max = maxSkills,
							rank = heroRank
						}, new CommsManagerNetMessageResponse<RxDebug_CheatHeroResponse>((bool success, RxDebug_CheatHeroResponse resp) => {
							// With several copies, each reply is ignored and the single "Good
							// Luck!" dialog below stands in for all of them. Result dialogs appear
							// only for a single grant.
							if (quantity != 1)
							{
								return;
							}
							if (success)
							{
								if (!resp.success)
								{
									BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
									return;
								}
								BasicDialogPresenter.PresentDefaultBasicDialog("Success", summary, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
						}), true, 10f);
						if (withArtifact)
						{
							CommsManager instance = CommsManager.Instance;
							RxDebug_CheatAwardItemsRequest rxDebugCheatAwardItemsRequest = new RxDebug_CheatAwardItemsRequest();
							// The award ID is built from the text before the first underscore:
							// "witch_fire_a" gives "witch_artifact". The award reply is ignored.
							rxDebugCheatAwardItemsRequest.awardID = string.Concat(args[0].Split(new char[] { '_' })[0], "_artifact");
							instance.RequestServerResponse<RxDebug_CheatAwardItemsResponse>(rxDebugCheatAwardItemsRequest, new CommsManagerNetMessageResponse<RxDebug_CheatAwardItemsResponse>((bool receivedResponse, RxDebug_CheatAwardItemsResponse response) => { }), true, 600f);
						}
					}
					if (quantity > 1)
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Good Luck!", string.Concat("If it worked, you should have been\n", summary), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Spawn Region", delegate(string optionString)
				{
					CommsManager instance = CommsManager.Instance;
					RxDebug_SpawnRegionRequest rxDebugSpawnRegionRequest = new RxDebug_SpawnRegionRequest();
					// The typed text is sent unchanged as the region key, including an empty
					// string. Validation is left to the server's reply.
					rxDebugSpawnRegionRequest.regionKey = optionString;
					instance.RequestServerResponse<RxDebug_SpawnRegionResponse>(rxDebugSpawnRegionRequest, new CommsManagerNetMessageResponse<RxDebug_SpawnRegionResponse>((bool success, RxDebug_SpawnRegionResponse resp) => {
						if (success)
						{
							if (!resp.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							BasicDialogPresenter.PresentDefaultBasicDialog("Success", "Region Spawned", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
					}), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Double XP (in minutes)", delegate(string optionString)
				{
					if (optionString.IsNullOrEmpty())
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid duration", "Please enter a valid integer representing the minutes you want the double xp to last", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					// The minutes value is sent as an int, and the success dialog repeats the
					// typed text rather than the parsed value.
					int minutes = int.Parse(optionString);
					CommsManager.Instance.RequestServerResponse<RxDebug_CheatDoubleXPResponse>(new RxDebug_CheatDoubleXPRequest()
					{
						durationInMinutes = minutes
					}, new CommsManagerNetMessageResponse<RxDebug_CheatDoubleXPResponse>((bool success, RxDebug_CheatDoubleXPResponse resp) => {
						if (success)
						{
							if (!resp.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							BasicDialogPresenter.PresentDefaultBasicDialog("Success", string.Concat("Added Double XP for ", optionString, " minutes"), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
					}), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Set POTA progress", delegate(string optionString)
				{
					// Expects three space-separated tokens: path ID, phase ID and phase type, in
					// that order. The dialog in the callback is shown whether or not the request
					// succeeded.
					string[] args = optionString.Split(new char[] { ' ' });
					CommsManager instance = CommsManager.Instance;
					RxDebug_SetPOTAProgressRequest rxDebugSetPOTAProgressRequest = new RxDebug_SetPOTAProgressRequest()
					{
						pathID = args[0],
						phaseID = args[1],
						phaseType = args[2]
					};
					instance.RequestServerResponse<RxDebug_SetPOTAProgressResponse>(rxDebugSetPOTAProgressRequest, new CommsManagerNetMessageResponse<RxDebug_SetPOTAProgressResponse>((bool success, RxDebug_SetPOTAProgressResponse resp) => BasicDialogPresenter.PresentDefaultBasicDialog("Success(?)", "That should have worked", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false)), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Hard Currency", (string optionString) => {
					string[] currencies = new string[] { "hard_currency" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} hard currency.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Energy", (string optionString) => {
					string[] currencies = new string[] { "energy" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} energy.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Soft Currency", (string optionString) => {
					string[] currencies = new string[] { "soft_currency" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} soft currency.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Guild Currency", (string optionString) => {
					string[] currencies = new string[] { "guild_currency" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} guild currency.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Coop Currency", (string optionString) => {
					string[] currencies = new string[] { "coop_dungeon_energy" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} coop currency.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Friends Currency", (string optionString) => {
					string[] currencies = new string[] { "shard_friends_currency" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} friends currency.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Basic Hero Cores", (string optionString) => {
					string[] currencies = new string[] { "basic_scroll" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} basic hero cores.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Epic Hero Cores", (string optionString) => {
					string[] currencies = new string[] { "mystical_scroll" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} epic hero cores.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Cash", (string optionString) => {
					string[] currencies = new string[] { "cash" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} cash.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Currency", (string optionString) => {
					// Argument order is amount first, then currency key: "500 hard_currency"
					// grants 500 of hard_currency. A non-numeric amount falls back to 1.
					string[] args = optionString.Split(new char[] { ' ' });
					string[] currencies = new string[] { args[1] };
					this.RequestCurrencies(args[0], currencies, "You were awarded {0} currency.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Arena Energy", (string optionString) => {
					string[] currencies = new string[] { "arena_energy" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} arena energy.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Guild War Energy", (string optionString) => {
					string[] currencies = new string[] { "guild_war_energy" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} guild war energy.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add PVP Blades", (string optionString) => {
					string[] currencies = new string[] { "pvpblades" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} blades.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Temple Keys", (string optionString) => {
					string[] currencies = new string[] { "temple_key" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} temple keys.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Add Survival Keys", (string optionString) => {
					string[] currencies = new string[] { "survival_key" };
					this.RequestCurrencies(optionString, currencies, "You were awarded {0} survival keys.");
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Test Currency Fusion", (string optionString) => ScreenDirector.Director.PushScreenWithKey("CurrencyFusion", null), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Tournament View", (string optionString) => ClientAccountData.LocalPlayer.tournamentManager.ShowTournamentScreen(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Cheat Test Equipment", delegate(string optionString)
				{
					RxDebug_CheatEquipmentRequest rxDebugCheatEquipmentRequest = new RxDebug_CheatEquipmentRequest();
					// An empty argument leaves groupID at the request's default. A non-numeric
					// argument sends group 1.
					if (!optionString.IsNullOrEmpty())
					{
						rxDebugCheatEquipmentRequest.groupID = DebugManager.ParseIntWithDefault(optionString, 1);
					}
					CommsManager.Instance.RequestServerResponse<RxDebug_CheatEquipmentResponse>(rxDebugCheatEquipmentRequest, new CommsManagerNetMessageResponse<RxDebug_CheatEquipmentResponse>((bool success, RxDebug_CheatEquipmentResponse response) => {
						if (!success || !response.success)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Not sure why, but you didnt get test equipment.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentDefaultBasicDialog("Success", "You got some test equipment to play with.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Grant Equipment Item", delegate(string optionString)
				{
					// Shared by typed input and file import. It takes the text, the separator to
					// split it on, and whether to show result dialogs. Format: "<key> [stars]
					// [rarity] [count] [ability]", with defaults of 3 stars, "rare", count 1 and
					// an empty ability.
					Action<string, char, bool> action = (string optionStringLocal, char splitBy, bool showDialogs) => {
						RxDebug_GrantEquipmentRequest rxDebugGrantEquipmentRequest = new RxDebug_GrantEquipmentRequest();
						if (!optionStringLocal.IsNullOrEmpty())
						{
							string[] args = optionStringLocal.Split(new char[] { splitBy });
							rxDebugGrantEquipmentRequest.equipmentKey = args[0];
							if (args.Length <= 1)
							{
								rxDebugGrantEquipmentRequest.stars = 3;
							}
							else
							{
								int stars = DebugManager.ParseIntWithDefault(args[1], 1);
								// Stars are clamped to the range 1 to 6: "0" becomes 1, "9"
								// becomes 6, and a non-numeric value becomes 1 before clamping.
								rxDebugGrantEquipmentRequest.stars = Math.Min(Math.Max(1, stars), 6);
							}
							if (args.Length <= 2)
							{
								rxDebugGrantEquipmentRequest.rarity = "rare";
							}
							else
							{
								rxDebugGrantEquipmentRequest.rarity = args[2];
							}
							if (args.Length <= 3)
							{
								rxDebugGrantEquipmentRequest.count = 1;
							}
							else
							{
								rxDebugGrantEquipmentRequest.count = DebugManager.ParseIntWithDefault(args[3], 1);
							}
							if (args.Length <= 4)
							{
								rxDebugGrantEquipmentRequest.abilityName = string.Empty;
							}
							else
							{
								rxDebugGrantEquipmentRequest.abilityName = args[4];
							}
							CommsManager.Instance.RequestServerResponse<RxDebug_GrantEquipmentResponse>(rxDebugGrantEquipmentRequest, new CommsManagerNetMessageResponse<RxDebug_GrantEquipmentResponse>((bool success, RxDebug_GrantEquipmentResponse response) => {
								if (showDialogs)
								{
									if (success && response.success)
									{
										BasicDialogPresenter.PresentDefaultBasicDialog("Success", "You got some test equipment to play with.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
										return;
									}
									BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Not sure why, but you didnt get test equipment.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								}
							}), true, 10f);
							return;
						}
						if (showDialogs)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Invalid Input", "<equipment_key> [stars] [rarity] [count]", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						}
					};
					// An argument that ends in ".txt" and names an existing file is read line by
					// line. Each line is tab-separated and granted silently, and one summary
					// dialog follows because no per-line results are shown.
					if (optionString.EndsWith(".txt") && File.Exists(optionString))
					{
						StreamReader streamReader = new StreamReader(File.OpenRead(optionString));
						while (true)
						{
							string line = streamReader.ReadLine();
							if (line == null)
							{
								break;
							}
							action(line, '\t', false);
						}
						BasicDialogPresenter.PresentDefaultBasicDialog("Good luck", "I've got no idea if it worked so go check it out!", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					action(optionString, ' ', true);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Grant Jewel", delegate(string optionString)
				{
					RxDebug_GrantJewelRequest rxDebugGrantJewelRequest = new RxDebug_GrantJewelRequest();
					if (!optionString.IsNullOrEmpty())
					{
						string[] args = optionString.Split(new char[] { ' ' });
						// Set to Unknown before parsing, so the request is never sent with a stale
						// stat if Enum.Parse throws.
						rxDebugGrantJewelRequest.jewelStat = RxEquipment_StatType.Unknown;
						try
						{
							// Enum.Parse is case-sensitive here and throws on unknown names. The
							// catch below shows the exception message along with the expected
							// format. Stars are clamped to 1–6, as for equipment.
							rxDebugGrantJewelRequest.jewelStat = (RxEquipment_StatType)Enum.Parse(typeof(RxEquipment_StatType), args[0]);
							if (args.Length > 1)
							{
								int stars = DebugManager.ParseIntWithDefault(args[1], 1);
								rxDebugGrantJewelRequest.stars = Math.Min(Math.Max(1, stars), 6);
							}
							if (args.Length > 2)
							{
								rxDebugGrantJewelRequest.count = DebugManager.ParseIntWithDefault(args[2], 1);
							}
							CommsManager.Instance.RequestServerResponse<RxDebug_GrantJewelResponse>(rxDebugGrantJewelRequest, new CommsManagerNetMessageResponse<RxDebug_GrantJewelResponse>((bool success, RxDebug_GrantJewelResponse response) => {
								if (success && response.success)
								{
									BasicDialogPresenter.PresentDefaultBasicDialog("Success", "You got some test jewels to play with.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
									return;
								}
								BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Not sure why, but you didnt get test Jewel.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							}), true, 10f);
						}
						catch (Exception exception)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Invalid Input", string.Concat("Error in jewel info - ", exception.Message, "\n\n<stat_key> [stars] [count]"), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						}
					}
					else
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid Input", "<stat_key> [stars] [count]", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Cheat Queue Player", delegate(string optionString)
				{
					RxDebug_CheatTestQueueRequest rxDebugCheatTestQueueRequest = new RxDebug_CheatTestQueueRequest();
					if (!optionString.IsNullOrEmpty())
					{
						// An empty argument leaves queueName at the request's default, so the
						// server picks the queue.
						rxDebugCheatTestQueueRequest.queueName = optionString;
					}
					CommsManager.Instance.RequestServerResponse<RxDebug_CheatTestQueueResponse>(rxDebugCheatTestQueueRequest, new CommsManagerNetMessageResponse<RxDebug_CheatTestQueueResponse>((bool success, RxDebug_CheatTestQueueResponse response) => {
						if (!success || !response.success)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Not sure why, but you didnt get queued", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentDefaultBasicDialog("Success", "You have been queued", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Level Up Account", delegate(string optionString)
				{
					RxDebug_CheatLevelUpAccountRequest rxDebugCheatLevelUpAccountRequest = new RxDebug_CheatLevelUpAccountRequest();
					// Number of levels to add; a blank or non-numeric argument adds one level.
					int numLevels = DebugManager.ParseIntWithDefault(optionString, 1);
					rxDebugCheatLevelUpAccountRequest.numLevels = numLevels;
					CommsManager.Instance.RequestServerResponse<RxDebug_CheatLevelUpAccountResponse>(rxDebugCheatLevelUpAccountRequest, new CommsManagerNetMessageResponse<RxDebug_CheatLevelUpAccountResponse>((bool success, RxDebug_CheatLevelUpAccountResponse response) => {
						if (!success || !response.success)
						{
							// When no reply arrived, response may be null, so a fixed message
							// replaces failReasonStr. Success shows no dialog.
							BasicDialogPresenter.PresentDefaultBasicDialog("Error", (response != null ? response.failReasonStr : "Error trying to cheat level up account"), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						}
					}), true, 10f);
				}, null, default(Color?)));
				// Sends a fixed batch of grants without waiting for results: 12 copies of one
				// hero, 15 mystical scrolls, 200000 soft currency, 4 guild war energy, a random
				// amount of hard currency, and 59 account level-ups (j runs from 1 to 59). Every
				// reply is ignored.
				this.m_debugOptions.Add(new DebugOption("Guild War Test", delegate(string optionString)
				{
					for (int i = 1; i <= 12; i++)
					{
						CommsManager instance = CommsManager.Instance;
						RxDebug_CheatHeroRequest rxDebugCheatHeroRequest = new RxDebug_CheatHeroRequest();
						rxDebugCheatHeroRequest.heroKey = "xpmatqa_chaos";
						instance.RequestServerResponse<RxDebug_CheatHeroResponse>(rxDebugCheatHeroRequest, new CommsManagerNetMessageResponse<RxDebug_CheatHeroResponse>((bool success, RxDebug_CheatHeroResponse resp) => {
						}), true, 10f);
					}
					string[] scrollCurrencies = new string[] { "mystical_scroll" };
					this.RequestCurrencies("15", scrollCurrencies, string.Empty);
					string[] softCurrencies = new string[] { "soft_currency" };
					this.RequestCurrencies("200000", softCurrencies, string.Empty);
					string[] guildWarEnergyCurrencies = new string[] { "guild_war_energy" };
					this.RequestCurrencies("4", guildWarEnergyCurrencies, string.Empty);
					string[] hardCurrencies = new string[] { "hard_currency" };
					// Random.Range with int arguments excludes the maximum, so the amount is 100
					// to 499. It is passed as a string because RequestCurrencies parses its amount
					// from text.
					this.RequestCurrencies(string.Concat(string.Empty, 100 + UnityEngine.Random.Range(0, 400)), hardCurrencies, string.Empty);
                    for (int j = 1; j < 60; j++)
					{
						CommsManager.Instance.RequestServerResponse<RxDebug_CheatLevelUpAccountResponse>(new RxDebug_CheatLevelUpAccountRequest(), new CommsManagerNetMessageResponse<RxDebug_CheatLevelUpAccountResponse>((bool success, RxDebug_CheatLevelUpAccountResponse response) => {
						}), true, 10f);
					}
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("VIP Level Up", delegate(string optionString)
				{
					if (optionString.IsNullOrEmpty())
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Invalid duration", "Please enter a valid integer representing the amount of VIP XP you want", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					CommsManager instance = CommsManager.Instance;
					RxDebug_CheatVIPLevelRequest rxDebugCheatVIPLevelRequest = new RxDebug_CheatVIPLevelRequest();
					// The value typed in is sent as the number of VIP levels.
					rxDebugCheatVIPLevelRequest.levels = int.Parse(optionString);
					instance.RequestServerResponse<RxDebug_CheatVIPLevelResponse>(rxDebugCheatVIPLevelRequest, new CommsManagerNetMessageResponse<RxDebug_CheatVIPLevelResponse>((bool success, RxDebug_CheatVIPLevelResponse response) => {
						if (!success || !response.success)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Error", (response != null ? response.failReasonStr : "Error trying to cheat level up account"), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						}
					}), true, 10f);
				}, null, default(Color?)));
				// The account's unique key is copied as text so it can be pasted into other tools.
				this.m_debugOptions.Add(new DebugOption("Copy Account ID for Paste", (string optionString) => VelmeTix.CopyToClipboard(ClientAccountData.LocalPlayer.RumplayerGukey.ToString()), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Show Debug Console", (string optionString) => EventManager.fire(new ToggleDebugConsoleMessage()), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Show Server Debug", (string optionString) => ScreenDirector.Director.PushScreenWithKey("ServerDebug", null), null, default(Color?)));
				// Drops the live socket on purpose, so the client's reconnect path can be tried
				// without leaving the app.
				this.m_debugOptions.Add(new DebugOption("Test background reconnect", (string optionString) => CommsManager.Instance._DEBUG_KillSocket(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Set time offset", delegate(string optionString)
				{
					if (!optionString.IsNullOrEmpty())
					{
						// The TimeSpan text is converted to whole seconds: "02:00" is 2 hours, or
						// 7200; "1.02:00:00" is 1 day 2 hours, or 93600. The cast drops any
						// fraction of a second.
						TimeSpan offset = TimeSpan.Parse(optionString);
						int totalSeconds = (int)offset.TotalSeconds;
						int currentOffset = ClientTime.DEBUG_GetOffsetSeconds();
						RxLog.Log(string.Concat(new string[] { "offset ", offset.ToString(), "  ", totalSeconds.ToString(), " s" }), RxLog.ReportingMethod.LocalOnly);
						CommsManager instance = CommsManager.Instance;
						RxDebug_SetTimeOffsetRequest rxDebugSetTimeOffsetRequest = new RxDebug_SetTimeOffsetRequest();
						rxDebugSetTimeOffsetRequest.offsetSeconds = totalSeconds;
						instance.RequestServerResponse<RxDebug_SetTimeOffsetResponse>(rxDebugSetTimeOffsetRequest, new CommsManagerNetMessageResponse<RxDebug_SetTimeOffsetResponse>((bool success, RxDebug_SetTimeOffsetResponse response) => {
							if (success && response.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("Success", "Set time offset success", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								// After the server accepts the offset, client time is resynced so
								// local clocks pick up the shifted server time.
								ClientTime.SyncClientTime(null);
								return;
							}
							BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Set time offset failure", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						}), true, 10f);
						return;
					}
					BasicDialogPresenter.PresentDefaultBasicDialog("Empty value", "You must enter a value to set the time offset.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Network Debug: {0}", (string optionsString) => DebugManager.ShowNetworkDebugPanel = !DebugManager.ShowNetworkDebugPanel, () => (DebugManager.ShowNetworkDebugPanel ? "On" : "Off"), null));
				this.m_debugOptions.Add(new DebugOption("Reset Quests", (string optionString) => ClientAccountData.LocalPlayer.questManager.DebugResetQuests(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Reset Daily Login Rewards", (string optionString) => ClientAccountData.LocalPlayer.dailyLoginRewardsManager.DebugResetRewards(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Cause Memory Crash", delegate(string optionString)
				{
					// The coroutine runs on this component and does not stop by itself. The dialog
					// only warns that the app will eventually run out of memory.
					base.StartCoroutine(this.CauseMemoryCrashOverTime());
					BasicDialogPresenter.PresentDefaultBasicDialog("Allocating...", "Memory will now allocate over time and eventually crash the app.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Test Local Notif", delegate(string optionString)
				{
					DateTime fireTime = ClientTime.CurrentTime();
					// The fire time is five seconds after the client's notion of now, so the test
					// notification follows any debug time offset set above.
					fireTime = fireTime.AddSeconds(5);
					VelmeTixNotificationAdditions.ScheduleLocalNotification("testNotif", "test", "testbodyId", "testBody", string.Empty, (ulong)fireTime.GetUnixTimeStamp(), 1, 0u, false, null, null, false);
					RxLog.Log(string.Concat("Notif Scheduled for : ", fireTime.GetUnixTimeStamp()), RxLog.ReportingMethod.LocalOnly);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Cheat Conquest Points", delegate(string optionString)
				{
					RxGuild_CheatGuildConquestPointsRequest rxGuildCheatGuildConquestPointsRequest = new RxGuild_CheatGuildConquestPointsRequest();
					int amount;
					// Non-numeric input shows the "Invalid amount" dialog instead of sending. A
					// failed or missing reply shows nothing.
					if (int.TryParse(optionString, out amount))
					{
						rxGuildCheatGuildConquestPointsRequest.amount = amount;
						CommsManager.Instance.RequestServerResponse<RxGuild_CheatGuildConquestPointsResponse>(rxGuildCheatGuildConquestPointsRequest, new CommsManagerNetMessageResponse<RxGuild_CheatGuildConquestPointsResponse>((bool receivedResponse, RxGuild_CheatGuildConquestPointsResponse response) => {
							if (receivedResponse && response.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("Conquest Granted", "You are amazing, and all of your friends think so.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							}
						}), true, 10f);
						return;
					}
					BasicDialogPresenter.PresentDefaultBasicDialog("Invalid amount", "Type a number plz.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Cheat Arena Trophies", delegate(string optionString)
				{
					RxPVP_CheatArenaTrophiesRequest rxPVPCheatArenaTrophiesRequest = new RxPVP_CheatArenaTrophiesRequest();
					int amount;
					if (int.TryParse(optionString, out amount))
					{
						rxPVPCheatArenaTrophiesRequest.amount = amount;
						CommsManager.Instance.RequestServerResponse<RxPVP_CheatArenaTrophiesResponse>(rxPVPCheatArenaTrophiesRequest, new CommsManagerNetMessageResponse<RxPVP_CheatArenaTrophiesResponse>((bool receivedResponse, RxPVP_CheatArenaTrophiesResponse response) => {
							if (receivedResponse && response.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("Trophies Granted", "Now get good.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							}
						}), true, 10f);
						return;
					}
					BasicDialogPresenter.PresentDefaultBasicDialog("Invalid amount", "Type a number plz.", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("print perks", (string optionString) => ClientAccountData.LocalPlayer.perkManager.DEBUG_PrintAllPerks(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("print events", (string optionString) => ClientAccountData.LocalPlayer.DEBUG_PrintEvents(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("award items", delegate(string optionString)
				{
					RxDebug_CheatAwardItemsRequest rxDebugCheatAwardItemsRequest = new RxDebug_CheatAwardItemsRequest()
					{
						awardID = optionString
					};
					// This request has a longer wait value than most of the other entries. There
					// is no dialog if no reply arrives.
					CommsManager.Instance.RequestServerResponse<RxDebug_CheatAwardItemsResponse>(rxDebugCheatAwardItemsRequest, new CommsManagerNetMessageResponse<RxDebug_CheatAwardItemsResponse>((bool receivedResponse, RxDebug_CheatAwardItemsResponse response) => {
						if (receivedResponse)
						{
							if (response.success)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("Items awarded", "You were awarded items " + optionString, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							BasicDialogPresenter.PresentDefaultBasicDialog("Cheat Failed", "You were not awarded items " + optionString, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						}
					}), true, 600f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("show offer", delegate(string optionString)
				{
					ScreenDirector.Director.PushDialogWithKey("PopupOffer", (ScreenDialogController dialog) => {
						StorePurchaseConfirmDialog storePurchaseConfirmDialog = (StorePurchaseConfirmDialog)dialog;
						// The offer is looked up by the typed ID once the dialog exists. An
						// unknown ID still opens the dialog, just without SetOffer.
						RxStore_OfferItem storeOfferForOfferID = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(optionString);
						if (storeOfferForOfferID != null)
						{
							storePurchaseConfirmDialog.SetOffer(storeOfferForOfferID);
						}
					});
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("trigger rate dialog", (string optionString) => ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new RateGameEvent()), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("edit player name", (string optionString) => UserAccountsManager.Instance.ShowEditPlayerName(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("set locale", delegate(string optionString)
				{
					BasicDialogPresenter.PresentDefaultBasicDialog("change_locale_confirmation_dialog_title", "change_locale_confirmation_dialog_message", (BasicDialogController basicDialog) => basicDialog.onDialogConfirmed.AddListener((ScreenDialogController dialog) => {
						GameDataManager.RequestSetCurrentLocale(optionString);
						// A non-empty entry stores the locale actually chosen by GameDataManager,
						// which may differ from what was typed. An empty entry stores an empty
						// preference. The log line shows both the requested and the resolved value
						// before logout.
						string savedLocale = (optionString.Length > 0 ? GameDataManager.GetCurrentLocale() : string.Empty);
						PlayerPrefs.SetString("user_locale", savedLocale);
						RxLog.Log(string.Concat(new string[] { "set locale: desired '", optionString, "'  valid '", GameDataManager.GetCurrentLocale(), "'" }), RxLog.ReportingMethod.LocalOnly);
						LoginManager.Instance.ForceLogout();
					}), true, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("show locale", (string optionString) => RxLog.Log(string.Concat("current locale: '", GameDataManager.GetCurrentLocale(), "'"), RxLog.ReportingMethod.LocalOnly), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("show friends screen", (string optionString) => ScreenDirector.Director.PushScreenWithKey("Friends", null), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("show contacts", delegate(string optionString)
				{
					Contacts.LoadContactList(() => {
						string message = string.Concat(Contacts.ContactsList.Count, " found");
						BasicDialogPresenter.PresentDefaultBasicDialog("emails", message, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}, null);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("reset pota", delegate(string optionString)
				{
					PathOfTheAncientsData pathOfTheAncientsData = ClientAccountData.LocalPlayer.pathOfTheAncientsData;
					// The data is only present after the path screen has loaded it, so this entry
					// cannot run first.
					if (pathOfTheAncientsData == null)
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("no data", "open pota screen first to load data", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
						return;
					}
					string currentPathID = pathOfTheAncientsData.GetCurrentPathID();
					// No current path ID means there is nothing to reset, and the entry exits
					// without a dialog.
					if (!currentPathID.NonNull() || currentPathID.Length == 0)
					{
						return;
					}
					BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_confirm_title", "pota_reset_confirm_message", (BasicDialogController basicDialog) => basicDialog.onDialogConfirmed.AddListener((ScreenDialogController dialog) => {
						// As with the account reset, the buttons are hidden and divider cancel is
						// blocked while the request is in flight.
						basicDialog.CancelButton.NullSafeSetActive(false);
						basicDialog.ConfirmButton.NullSafeSetActive(false);
						basicDialog.CancelOnDialogDividerClick = false;
						CommsManager.Instance.RequestServerResponse<RxPathOfTheAncients_DebugResetResponse>(new RxPathOfTheAncients_DebugResetRequest(), new CommsManagerNetMessageResponse<RxPathOfTheAncients_DebugResetResponse>((bool success, RxPathOfTheAncients_DebugResetResponse response) => {
							if (success)
							{
								if (response.success)
								{
									BasicDialogPresenter.PresentDefaultBasicDialog("reset", "pota reset success", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
									// Local data is cleared after a successful reset, so the next
									// visit to the path screen has to load it again.
									ClientAccountData.LocalPlayer.pathOfTheAncientsData = null;
									return;
								}
								BasicDialogPresenter.PresentDefaultBasicDialog("pota_reset_error_title", "pota_reset_error_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								RxLog.Error("pota reset failure", RxLog.ReportingMethod.LocalAndRemote);
								return;
							}
							BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
						}), true, 10f);
					}), false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Character Text: {0}", (string optionsString) => DebugManager.CharacterCombatText = !DebugManager.CharacterCombatText, () => (DebugManager.CharacterCombatText ? "On" : "Off"), null));
				this.m_debugOptions.Add(new DebugOption("Sim Mem Warn", (string optionString) => VelmeTix.FakeMemoryWarning(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Delete GPG Saved Game", (string optionString) => RumbleGPGServices.Instance.DeleteGameData(), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Show Convo", delegate(string optionString)
				{
					// Empty input does nothing. Otherwise the dialog is pushed and initialised
					// with the typed conversation ID, but only if it is a
					// QuestConvoDialogController.
					if (!optionString.IsNullOrEmpty())
					{
						ScreenDirector.Director.PushDialogWithKey("NPCDialog", (ScreenDialogController controller) => {
							QuestConvoDialogController questConvoDialogController = controller as QuestConvoDialogController;
							if (questConvoDialogController != null)
							{
								questConvoDialogController.InitWithConvoID(optionString);
							}
						});
					}
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Cheat GW Placement Rewards", delegate(string optionString)
				{
					// Placement defaults to 1 when the argument is blank or non-numeric.
					int place = DebugManager.ParseIntWithDefault(optionString, 1);
					RxDebug_CheatGuildWarPlacementRewardsRequest rxDebugCheatGuildWarPlacementRewardsRequest = new RxDebug_CheatGuildWarPlacementRewardsRequest()
					{
						place = place
					};
					CommsManager.Instance.RequestServerResponse<RxDebug_CheatGuildWarPlacementRewardsResponse>(rxDebugCheatGuildWarPlacementRewardsRequest, new CommsManagerNetMessageResponse<RxDebug_CheatGuildWarPlacementRewardsResponse>((bool receivedResponse, RxDebug_CheatGuildWarPlacementRewardsResponse response) => {
						if (receivedResponse && response.success)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Success", "Refresh your inbox", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Something went wrong", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}), true, 10f);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("GW Rebuild Territories", delegate(string optionString)
				{
					RxDebug_GuildWarRebuildTerritoriesRequest rxDebugGuildWarRebuildTerritoriesRequest = new RxDebug_GuildWarRebuildTerritoriesRequest();
					CommsManager.Instance.RequestServerResponse<RxDebug_GuildWarRebuildTerritoriesResponse>(rxDebugGuildWarRebuildTerritoriesRequest, new CommsManagerNetMessageResponse<RxDebug_GuildWarRebuildTerritoriesResponse>((bool receivedResponse, RxDebug_GuildWarRebuildTerritoriesResponse response) => {
						if (receivedResponse && response.success)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Success", "Go check out the fresh map", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Something went wrong", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}), true, 10f);
				}, null, default(Color?)));
				// Sent with SendServerMessage, without a reply callback, so this entry gives no
				// confirmation.
				this.m_debugOptions.Add(new DebugOption("Clear Coop Regions", (string optionString) => CommsManager.Instance.SendServerMessage(new RxDebug_ClearCoopRegionsRequest()), null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Test Coop", delegate(string optionString)
				{
					// Launches a co-op battle on one floor of the first co-op region. The action
					// runs only after the story-unlock and replay checks below pass, and it is
					// handed to CheckCurrency.
					Action action = () => {
						string[] args = optionString.Split(new char[] { ' ' });
						CoopRegion coopRegion = ClientAccountData.LocalPlayer.worldMap.GetCoopRegions().FirstOrDefault<CoopRegion>();
						if (coopRegion == null)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Failure", "no active region", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						int floor = 0;
						// The floor must be 1 to the region's node count. With 5 nodes, "7" clamps
						// to 5, which differs from 7, so it is rejected. A non-numeric value is
						// rejected by TryParse.
						if (!int.TryParse(args[0], out floor) || Mathf.Clamp(floor, 1, coopRegion.GetNodeCount()) != floor)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("Invalid Input", string.Concat("Enter a floor level to test, between 1 and ", coopRegion.GetNodeCount()), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
							return;
						}
						JsonObject jsonObject = new JsonObject();
						// The floor is 1-based in the input and 0-based in the node list, so floor
						// 1 maps to index 0.
						CoopNode coopNode = coopRegion.GetNodes()[floor - 1] as CoopNode;
						jsonObject.PutString("regionKey", coopRegion.regionKey);
						jsonObject.PutString("nodeKey", coopNode.nodeKey);
						// A fresh random key is used as the chat room for each test session.
						jsonObject.PutString("chatRoomKey", RxGukey.NewRandom().ToString());
						RxMultiplayer_StartMultiplayerRequest rxMultiplayerStartMultiplayerRequest = new RxMultiplayer_StartMultiplayerRequest();
						rxMultiplayerStartMultiplayerRequest.gameType = "2vb";
						rxMultiplayerStartMultiplayerRequest.metaData = jsonObject.ToString();
						rxMultiplayerStartMultiplayerRequest.missionXML = coopNode.missionFileName;
						CommsManager.Instance.RequestServerResponse<RxMultiplayer_MultiplayerSessionReadyResponse>(rxMultiplayerStartMultiplayerRequest, new CommsManagerNetMessageResponse<RxMultiplayer_MultiplayerSessionReadyResponse>((bool responseReceived, RxMultiplayer_MultiplayerSessionReadyResponse resp) => {
							if (!responseReceived)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Something went wrong", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
								return;
							}
							if (resp.success)
							{
								CoopLaunchScreenResult coopLaunchScreenResult = new CoopLaunchScreenResult();
								coopLaunchScreenResult.allyTeams = new List<RxMultiplayer_Team>();
								coopLaunchScreenResult.leaderKey = ClientAccountData.LocalPlayer.RumplayerGukey;
								coopLaunchScreenResult.metaData = jsonObject;
								coopLaunchScreenResult.selectedAirshipID = default(RxGukey);
								int heroCount = 0;
								// Picks the eight strongest heroes by power score. heroCount
								// counts only the items that reach Where after sorting, so the
								// first eight in order pass and the rest fail.
								coopLaunchScreenResult.selectedHeroIDs = ClientAccountData.LocalPlayer.getAllHeroes()
									.OrderByDescending((Character w) => w.getPowerScore())
									.Where((Character z) => heroCount++ < 8)
									.Select((Character x) => x.uniqueID)
									.ToList<RxGukey>();
								CoopRegion.BeginBattleStatic(coopLaunchScreenResult, coopRegion, coopNode);
							}
						}), true, 10f);
					};
					// Either check can stop the launch: the story unlock check first, then the
					// replay check over the current co-op regions.
					if (!CoopRegion.CheckForStoryUnlock(true))
					{
						return;
					}
					if (CoopRegion.CheckForReplay(ClientAccountData.LocalPlayer.worldMap.GetCoopRegions()))
					{
						return;
					}
					MissionLaunch2VBossScreenController.CheckCurrency(action);
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Show DebugOverlayX Text", delegate(string optionString)
				{
					// ShowTextToType returns false for input it does not accept, and the error
					// dialog lists the expected values.
					if (!DebugOverlayX.DOXManager.ShowTextToType(optionString))
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("Error", "invalid debugoverlayx type (try 'test' or 'coop'), or 'off'/'on' to dis/enable it altogether", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
					}
				}, null, default(Color?)));
				this.m_debugOptions.Add(new DebugOption("Clear purchases", delegate(string optionString)
				{
					RxDebug_ClearStorePurchasesRequest rxDebugClearStorePurchasesRequest = new RxDebug_ClearStorePurchasesRequest();
					// Whatever the reply, store offers are requested again so the client's view of
					// purchases is refreshed.
					CommsManager.Instance.RequestServerResponse<RxDebug_AwardCurrencyResponse>(rxDebugClearStorePurchasesRequest, new CommsManagerNetMessageResponse<RxDebug_AwardCurrencyResponse>((bool success, RxDebug_AwardCurrencyResponse resp) => ClientAccountData.LocalPlayer.storeManager.RequestOffers((bool success2) => { })), true, 10f);
				}, null, default(Color?)));
				// The typed text goes straight to EventDialog.PerformAction.
				this.m_debugOptions.Add(new DebugOption("Test GO Link", (string optionString) => EventDialog.PerformAction(optionString), null, default(Color?)));
			}
			// The same list is returned on every later call, so changes made to it by callers
			// persist for this instance.
			return this.m_debugOptions;
		}
	}
}
