using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.Game.Battleships;
using Assets.Scripts.Game.EquipmentManagement;
using Assets.Scripts.Game.Replay;

using Messages.equipment;
using Messages.node;
using Messages.pvp;

/// <summary>
/// This message occurs when a tournament has been completed to the point where it can no longer accept new scores
/// </summary>
public class TournamentCompletedEvent : EventManagerEvent {
	/// <summary>
	/// Tallies carried with the completed tournament; the constructor copies them as given and
	/// checks no range.
	/// </summary>
	public int wins;
	public int losses;
	public string tournamentKey;

	/// <summary>
	/// The constructor takes the key first, then wins, then losses, which differs from the field
	/// order above.
	/// </summary>
	public TournamentCompletedEvent( string tkey, int wins, int losses ) {
		this.tournamentKey = tkey;
		this.wins = wins;
		this.losses = losses;
	}
}

public class ToggleDebugConsoleMessage : EventManagerEvent { public ToggleDebugConsoleMessage() { } }

public class ReplayDeletedMessage : EventManagerEvent {
	public ReplayManagerEntry entry;

	public ReplayDeletedMessage() { }
}

//////////
// Game //
//////////
//

/// <summary>
/// Used to request a refresh of the opponent in the duel hall
/// </summary>
public class RefreshArenaOpponentRequestEvent : EventManagerEvent { 
	public RefreshArenaOpponentRequestEvent() {} 
}

/// <summary>
/// When the player's guild information changes, notify the interested parties
/// </summary>
public class PlayerGuildInformationChanged : EventManagerEvent { public PlayerGuildInformationChanged() { } }

/// <summary>
/// This message is used whenever we need all of the Jewel pop-up panels closed
/// </summary>
public class CloseJewelPanelsEvent : EventManagerEvent { public CloseJewelPanelsEvent() { } }

/// <summary>
/// Player modifies their known emblem
/// </summary>
public class PlayerEmblemChanged : EventManagerEvent { public PlayerEmblemChanged() { } }

/// <summary>
/// Used to tell the view what team the heroes are meant for
/// </summary>
public class SetPVPTeamMembersEvent : EventManagerEvent
{
	public RxPVP_TeamType teamType;
	/// <summary>
	/// The initializer is replaced by whatever list the constructor receives, so a null argument
	/// leaves this field null.
	/// </summary>
	public List<Character> heroes                  = new List<Character>();

	public SetPVPTeamMembersEvent(RxPVP_TeamType teamType, List<Character> heroes) {
		this.teamType = teamType;
		// The caller's list is stored by reference, so later changes the caller makes to it are
		// seen by listeners.
		this.heroes = heroes;
	}
}

/// <summary>
/// Message class to encapsulate the actions involved in changing a guild member's 
/// role (grade) within a guild
/// </summary>
public class ViewGuildMembers_ChangeMemberGrade : EventManagerEvent {
	public string playerID;
	public string requestedGrade;

	public ViewGuildMembers_ChangeMemberGrade(string playerID, string requestedGrade) {
		this.playerID = playerID;
		this.requestedGrade = requestedGrade;
	}
}

/// <summary>
/// Message to communicate that a player should be removed from the guild
/// </summary>
public class ViewGuildMembers_RemoveMember : EventManagerEvent {
	public string playerID;
	/// <summary>
	/// False keeps the same message shape while telling listeners not to remove the player.
	/// </summary>
	public bool remove = true;

	public ViewGuildMembers_RemoveMember(string playerID, bool remove=true) {
		this.playerID = playerID;
		this.remove = remove;
	}
}

/// <summary>
/// This message hides the Jewel Inventory
/// </summary>
public class HideJewelInventoryEvent : EventManagerEvent { public HideJewelInventoryEvent() { } }

/// <summary>
/// This message is used whenever we need to clear out the guild requests on the client that were accepted
/// </summary>
public class RemoveGuildRequestsEvent : EventManagerEvent {
	/// <summary>
	/// The caller's list is stored by reference; listeners see the same instance the sender built.
	/// </summary>
	public List<string> playerIDsAccepted;

	public RemoveGuildRequestsEvent(List<string> playerIDsAccepted) {
		this.playerIDsAccepted = playerIDsAccepted;
	}
}

/// <summary>
/// This message is used whenever we receive an item as a reward
/// </summary>
public class ItemRewardDialogConfirmed : EventManagerEvent { public ItemRewardDialogConfirmed() { } }

/// <summary>
/// Used whenever we receive a response to an equipJewel message
/// </summary>
public class EquipJewelResponseEvent : EventManagerEvent {
	public Jewel jewel                              = null;
	public Equipment equipment                      = null;
	public JewelSlot jewelSlot;

	/// <summary>
	/// Resolves the ids against the local player's data at construction time, so the jewel and
	/// equipment must already be known locally.
	/// </summary>
	public EquipJewelResponseEvent(RxEquipment_EquipJewelResponse netMessage) {
		jewel = ClientAccountData.LocalPlayer.getJewelByID(netMessage.jewelID);
		equipment = ClientAccountData.LocalPlayer.getEquipmentByID(netMessage.equipmentID);
		// Reads equipment without a null check, so an equipment id the local player does not hold
		// throws here, and the slot index must lie within jewelSlots.
		this.jewelSlot = equipment.jewelSlots[netMessage.slot];
	}
}

/// <summary>
/// Used whenever we're trying to view jewel information
/// </summary>
public class RequestViewJewelEvent : EventManagerEvent {
	public Jewel jewel                              = null;
	public RxEquipment_JewelType jewelType;
	public JewelSlot jewelSlot;

	public RequestViewJewelEvent(Jewel jewel, JewelSlot jewelSlot) {
		this.jewel = jewel;
		this.jewelSlot = jewelSlot;
		// With a null jewel the type keeps its default value; use the type overload when only the
		// kind of jewel is known.
		if (jewel != null)
		{
			this.jewelType = jewel.jewelType;
		}
	}

	/// <summary>
	/// For viewing a jewel type with no jewel instance, for example an empty slot; jewel stays
	/// null.
	/// </summary>
	public RequestViewJewelEvent(RxEquipment_JewelType type, JewelSlot jewelSlot) {
		this.jewelType = type;
		this.jewelSlot = jewelSlot;
	}
}

/// <summary>
/// Used whenever we're trying to view jewel information
/// </summary>
public class ViewJewelEvent : EventManagerEvent {
	public Jewel jewel                              = null;

	public ViewJewelEvent(Jewel jewel) {
		this.jewel = jewel;
	}
}

/// <summary>
/// This message is used whenever we need to show the choose mission view
/// </summary>
public class ShowChooseMissionViewMessage : EventManagerEvent {
	/// <summary>
	/// An empty string means no mission is forced; the constructor default matches this.
	/// </summary>
	public string forcedMission						= string.Empty;

	public ShowChooseMissionViewMessage(string forcedMissionStr = "") { forcedMission = forcedMissionStr; }
}

/// <summary>
/// This message occurs whenever we need to show pvp defense
/// </summary>
public class ShowPvPDefenseViewMessage : EventManagerEvent { public ShowPvPDefenseViewMessage() { } }

/// <summary>
/// This message is used whenever we need to shutdown the mission and start executing it
/// </summary>
public class ShutdownMissionEvent : EventManagerEvent {
	public MissionInfo info;

	public ShutdownMissionEvent(MissionInfo info) { this.info = info; }
}

/// <summary>
/// This message is used whenever we need to update the character summary view and its associated views
/// </summary>
public class ShowCharacterSummaryRequest : EventManagerEvent {
	public Character character;

	/// <summary>
	/// A null character is allowed and is the default.
	/// </summary>
	public ShowCharacterSummaryRequest(Character c = null) { this.character = c; }
}

/// <summary>
/// This message is used whenever we need to show the fusion view
/// </summary>
public class ShowFusionMessage : EventManagerEvent {

	public Character initialTarget;

	public ShowFusionMessage( Character initialTarget = null ) { this.initialTarget = initialTarget; }
}

/// <summary>
/// This message is used whenever we need to show the reinforce view
/// </summary>
public class ShowReinforceMessage : EventManagerEvent { public ShowReinforceMessage() { } }

/// <summary>
/// This message is used whenever we need to show the replay
/// </summary>
public class ReplayMessage : EventManagerEvent { public ReplayMessage() { } }

/// <summary>
/// This message is used whenever we need to shake the screen a little
/// </summary>
public class ScreenShakeMessage : EventManagerEvent {
	public float duration;
	public float intensity;

	public ScreenShakeMessage(float duration, float intensity) {
		this.duration = duration;
		this.intensity = intensity;
	}
}

/// <summary>
/// This message is used whenever a character is added/removed from the roster
/// </summary>
public class CharacterRosterChangeMessage : EventManagerEvent {
	public Character specificCharacter;

	/// <summary>
	/// Null means the roster changed without naming a single character.
	/// </summary>
	public CharacterRosterChangeMessage(Character c = null) { specificCharacter = c; }
}

/// <summary>
/// This message is used whenever a battleship is added/removed from the roster
/// </summary>
public class BattleshipRosterChangeMessage : EventManagerEvent {
	public Battleship specificShip;

	/// <summary>
	/// Null means the roster changed without naming a single ship.
	/// </summary>
	public BattleshipRosterChangeMessage(Battleship bs = null) { specificShip = bs; }
}

/// <summary>
/// This message is used whenever a hero is ascended
/// </summary>
public class HeroAscendedMessage : EventManagerEvent { public HeroAscendedMessage() { } }

/// <summary>
/// This message is used whenever we need to refresh the equipment screen
/// </summary>
public class RefreshEquipmentScreenEvent : EventManagerEvent { public RefreshEquipmentScreenEvent() { } }

/// <summary>
/// This message is used whenever we need to re-enable the scroll view
/// </summary>
public class EquipmentUnequippedEvent : EventManagerEvent { public EquipmentUnequippedEvent() { } }

/// <summary>
/// This message is used whenever we need to refresh the scroll view so
/// we can see the item that was unequipped in the list.
/// </summary>
public class RefreshEquipmentScollViewEvent : EventManagerEvent { public RefreshEquipmentScollViewEvent() { } }

/// <summary>
/// This message is used whenever we need to refresh the equipment screen
/// and close the scrollview at the same time
/// </summary>
public class CloseEquipJewelScollViewEvent : EventManagerEvent { public CloseEquipJewelScollViewEvent() { } }

/// <summary>
/// This view is used whenever we need to view a character's equipment
/// </summary>
public class ViewEquipmentScreenEvent : EventManagerEvent {
	public Character target;

	public ViewEquipmentScreenEvent(Character c) { target = c; }
}

/// <summary>
/// This event is used whenever we need to remove a filter
/// </summary>
public class RemoveInventoryFilterEvent : EventManagerEvent {
	/// <summary>
	/// When true the other filter fields are still set and carried; listeners decide whether to
	/// read them.
	/// </summary>
	public bool clearAll						= false;
	public RxEquipment_SetType setType;
	public RxEquipment_SlotType slotType;
	public RxEquipment_Rarity rarity;

	public RemoveInventoryFilterEvent(bool clearAll, RxEquipment_SetType setType, RxEquipment_SlotType slotType, RxEquipment_Rarity rarity) {
		this.clearAll = clearAll;
		this.setType = setType;
		this.slotType = slotType;
		this.rarity = rarity;
	}
}

/// <summary>
/// This event is used whenever we need to show the item info in place of the scroll view
/// </summary>
public class ShowItemInfoViewEvent : EventManagerEvent {
	public bool equipped;
	public Character character;
	public Equipment item;

	public ShowItemInfoViewEvent(bool equipped, Character forCharacter, Equipment item) {
		this.equipped = equipped;
		this.character = forCharacter;
		this.item = item;
	}
}

/// <summary>
/// This event is used whenever we need to enable the tooltips on the jewel nav panel
/// </summary>
public class JewelNavPanelClickedEvent : EventManagerEvent { public JewelNavPanelClickedEvent() { } }

/// <summary>
/// This event is used whenever we need to enable the tooltips on the set nav panel
/// </summary>
public class SetNavPanelClickedEvent : EventManagerEvent { public SetNavPanelClickedEvent() { } }

/// <summary>
/// This event is used whenever we need to close the jewel scrollview
/// </summary>
public class ClosedEquipJewelScrollViewEvent : EventManagerEvent { public ClosedEquipJewelScrollViewEvent() { } }

/// <summary>
/// This event is used whenever we need to show the jewel scrollview for a slot of an item
/// </summary>
public class ShowInventoryJewelScrollViewEvent : EventManagerEvent {
	public Equipment forItem;
	/// <summary>
	/// Slot position on forItem that the jewel scroll view is opened for.
	/// </summary>
	public int slotNum;
	public RxEquipment_JewelType type;

	public ShowInventoryJewelScrollViewEvent(Equipment forItem, int slotNum, RxEquipment_JewelType type) {
		this.forItem = forItem;
		this.slotNum = slotNum;
		this.type = type;
	}
}

/// <summary>
/// This event is used whenever someone clicks on the sell button in the info box panel
/// </summary>
public class SellEquipmentClickEvent : EventManagerEvent {
	public Equipment item;
	public EquipmentScrollViewCell cell;

	public SellEquipmentClickEvent(Equipment item, EquipmentScrollViewCell cell) {
		this.item = item;
		this.cell = cell;
	}
}

/// <summary>
/// This event is used whenever someone clicks on the sell button in the info box panel
/// </summary>
public class SellJewelClickEvent : EventManagerEvent {
	public JewelScrollViewCell cell;
	public Jewel jewel;

	public SellJewelClickEvent(Jewel jewel, JewelScrollViewCell cell) {
		this.jewel = jewel;
		this.cell = cell;
	}
}

/// <summary>
/// This event is used whenever a node is clicked on within the PoTA
/// </summary>
public class PathOfTheAncientsNodeClickedMessage : EventManagerEvent {
	public string nodeID;

	public PathOfTheAncientsNodeClickedMessage(string nodeID) {
		this.nodeID = nodeID;
	}
}

//////////
// Dyno //
//////////
//

/// <summary>
/// This event is used to announce that newly fetched offers are available.
/// </summary>
public class StoreOfferRequestCompletedMessage : EventManagerEvent {
	/// <summary>
	/// Result is fixed at construction and exposed only through GetSuccess, so listeners cannot
	/// change it.
	/// </summary>
	public StoreOfferRequestCompletedMessage(bool success) {
		_success = success;
	}

	public bool GetSuccess() {
		return _success;
	}

	bool _success = false;
}

/// <summary>
/// This event is used to notify game listeners that a Contextual Offer has ended.
/// </summary>
public class StoreContextualOfferExpiredMessage : EventManagerEvent {
	/// <summary>
	/// The id is fixed at construction and exposed only through a getter.
	/// </summary>
	public StoreContextualOfferExpiredMessage(string contextualOfferID) {
		_contextualOfferID = contextualOfferID;
	}

	public string GetContextualOfferID() {
		return _contextualOfferID;
	}

	string _contextualOfferID;
}

////////////
// Rift 2 //
////////////
//

/// <summary>
/// This message gets sent when the intro tutorial has finished
/// </summary>
public class IntroTutorialCompletedEvent : EventManagerEvent { public IntroTutorialCompletedEvent() { } }

/// <summary>
/// This message is used whenever we need to show the high scores
/// </summary>
public class ShowPanelTimesEvent : EventManagerEvent { public ShowPanelTimesEvent() { } }

/// <summary>
/// This event fires with the world map updates
/// </summary>
public class WorldMapUpdatedMessage : EventManagerEvent { public WorldMapUpdatedMessage() { } }

/// <summary>
/// This event fires whenever we need to update status in a coop region
/// </summary>
public class UpdateCoopDungeonRegionProgressMessage : EventManagerEvent {
	public string regionKey;

	public UpdateCoopDungeonRegionProgressMessage(string regionKey) {
		this.regionKey = regionKey;
	}
}

/// <summary>
/// This event fires with the world map updates
/// </summary>
public class WorldMapNodeUpdatedMessage : EventManagerEvent {
	/// <summary>
	/// Node info is fixed at construction and exposed only through GetNodeIDInfo.
	/// </summary>
	public WorldMapNodeUpdatedMessage(RxWorldMap_NodeIDInfo nodeIDInfo) {
		_nodeIDInfo = nodeIDInfo;
	}

	public RxWorldMap_NodeIDInfo GetNodeIDInfo() {
		return _nodeIDInfo;
	}

	RxWorldMap_NodeIDInfo _nodeIDInfo;
}

/// <summary>
/// This event fires whenever the board needs to be refreshed
/// </summary>
public class RefreshBoardMessage : EventManagerEvent { public RefreshBoardMessage() { } }

/// <summary>
/// Takes us to story Rift2 (mission activity)
/// </summary>
public class ShowStoryRegionViewMessage : EventManagerEvent {
	public string storyKey;

	public ShowStoryRegionViewMessage(string storyKey) {
		this.storyKey = storyKey;
	}
}

/// <summary>
/// Takes us away story (mission activity) rift2
/// </summary>
public class HideStoryRegionViewMessage : EventManagerEvent { public HideStoryRegionViewMessage() { } }

/// <summary>
/// This message is used whenever we need to show the temples region
/// </summary>
public class ShowTemplesRegionViewMessage : EventManagerEvent {
	public List<string> templeKeys;
	public List<TempleRegionView> templeRegionViews;
	/// <summary>
	/// Optional flag defaulting to false, so existing callers open the temples without raids.
	/// </summary>
	public bool viewRaids = false;
	public TempleType type;

	public ShowTemplesRegionViewMessage(List<string> templeKeys, List<TempleRegionView> templeRegionViews, TempleType type, bool viewRaids = false) {
		this.templeKeys = templeKeys;
		this.templeRegionViews = templeRegionViews;
		this.viewRaids = viewRaids;
		this.type = type;
	}
}

/// <summary>
/// This message shows the story region and plays the given node
/// </summary>
public class ShowAndPlayStoryMessage : EventManagerEvent {
	public string regionKey;
	public string nodeKey;

	public ShowAndPlayStoryMessage(string regionKey, string nodeKey) {
		this.regionKey = regionKey;
		this.nodeKey = nodeKey;
	}
}

/// <summary>
/// This message shows the temples region and plays the given node
/// </summary>
public class ShowAndPlayTempleMessage : EventManagerEvent {
	public List<string> templeKeys;
	public List<TempleRegionView> templeRegionViews;
	public string title;
	public string regionKey;
	public string nodeKey;

	public ShowAndPlayTempleMessage(List<string> templeKeys, List<TempleRegionView> templeRegionViews, string title, string regionKey, string nodeKey) {
		this.templeKeys = templeKeys;
		this.templeRegionViews = templeRegionViews;
		this.title = title;
		this.regionKey = regionKey;
		this.nodeKey = nodeKey;
	}
}

/// <summary>
/// This message is used whenever we need to show the region explore view
/// </summary>
public class ShowRegionExploreViewMessage : EventManagerEvent {
	public RiftRegionController controller;

	public ShowRegionExploreViewMessage(RiftRegionController controller) {
		this.controller = controller;
	}
}

/// <summary>
/// This message is used whenever we need to show the hero event regions
/// </summary>
public class ShowHeroEventMessage : EventManagerEvent {
	public HeroEventRegionsController.HeroEventRegionsViewShownCallback callback;
	public bool viewRaids = false;

	/// <summary>
	/// The callback is optional and may be null; listeners must check before invoking it.
	/// </summary>
	public ShowHeroEventMessage(bool viewRaids, HeroEventRegionsController.HeroEventRegionsViewShownCallback callback = null) { this.viewRaids = viewRaids; this.callback = callback; }
}

/// <summary>
/// This message is used whenever we need to change the difficulty of a story region
/// </summary>
public class SetStoryDifficultyMessage : EventManagerEvent {
	public string storyKey;
	public string difficulty;

	public SetStoryDifficultyMessage(string storyKey, string difficulty) {
		this.storyKey = storyKey;
		this.difficulty = difficulty;
	}
}

/// <summary>
/// This message is used whenever we need to notify the ingame client that the story has been update
/// </summary>
public class UpdateStoryProgressMessage : EventManagerEvent {
	public StoryRegion storyRegion;
	public bool isNew;
	public string completedDifficulty;

	public UpdateStoryProgressMessage(StoryRegion storyRegion, bool isNew, string completedDifficulty) {
		this.storyRegion = storyRegion;
		this.isNew = isNew;
		this.completedDifficulty = completedDifficulty;
	}
}

/// <summary>
/// This message is used whenever we need to notify the ingame client that a node has been completed
/// </summary>
public class CompletedNodeMessage : EventManagerEvent {
	public string nodeKey;

	public CompletedNodeMessage(string nodeKey) {
		this.nodeKey = nodeKey;
	}
}

/// <summary>
/// This message is used whenever we need to notify the ingame client that the temple has been updated
/// </summary>
public class UpdateTempleProgressMessage : EventManagerEvent {
	public string templeKey;

	public UpdateTempleProgressMessage(string templeKey) {
		this.templeKey = templeKey;
	}
}

/// <summary>
/// This message is sent out whenever an object moves its node in a hero event
/// </summary>
public class UpdateHeroRegionProgressMessage : EventManagerEvent {
	public string heroRegionKey;
	public int curNodeIndex;

	public UpdateHeroRegionProgressMessage (string regionKey, int curNodeIndex) {
		this.heroRegionKey = regionKey;
		this.curNodeIndex = curNodeIndex;
	}
}

/// <summary>
/// This message is used whenever we need to exit the region view
/// </summary>
public class ExitRegionViewMessage : EventManagerEvent { public ExitRegionViewMessage() { } }

/// <summary>
/// This message is used whenever we need to lock a region
/// </summary>
public class RemoveRegionMessage : EventManagerEvent {
	public RxGukey regionID;
	/// <summary>
	/// Carried as a plain int; the constructor checks no range.
	/// </summary>
	public int riftLocation;
	public bool cleared;

	public RemoveRegionMessage(RxGukey regionID, int riftLocation, bool cleared) {
		this.regionID = regionID;
		this.riftLocation = riftLocation;
		this.cleared = cleared;
	}
}

/// <summary>
/// This message is used whenever we need to remove a certain node from selection
/// </summary>
public class RemoveNodeMessage : EventManagerEvent {
	public RxGukey nodeID;
	public RxGukey regionID;

	public RemoveNodeMessage(RxGukey regionID, RxGukey nodeID) {
		this.regionID = regionID;
		this.nodeID = nodeID;
	}
}

/// <summary>
/// This message is sent out when the player is ejected from the region view
/// </summary>
public class CoopRegionKickedMessage : EventManagerEvent {
	/// <summary>
	/// Listeners receive the callback and decide when to run it; it may be null.
	/// </summary>
	public System.Action callback;

	public CoopRegionKickedMessage(System.Action callback) {
		this.callback = callback;
	}
}

/// <summary>
/// This message is used whenever we need to lock a region because it was explored
/// </summary>
public class ExploredRegionMessage : EventManagerEvent {
	public RxGukey regionID;

	public ExploredRegionMessage(RxGukey regionID) {
		this.regionID = regionID;
	}
}

/// <summary>
/// This message is used whenever we need to lock a region because they won the fight
/// </summary>
public class MineWonMessage : EventManagerEvent {
	public RxGukey nodeID;

	public MineWonMessage(RxGukey nodeID) {
		this.nodeID = nodeID;
	}
}

/// <summary>
/// This message is used whenever we need to lock a region because they lost the fight
/// </summary>
public class MineLostMessage : EventManagerEvent {
	public RxGukey nodeID;
	/// <summary>
	/// Tells listeners whether rewards are still to be shown after the loss.
	/// </summary>
	public bool hasRewards;

	public MineLostMessage(RxGukey nodeID, bool hasRewards) {
		this.nodeID = nodeID;
		this.hasRewards = hasRewards;
	}
}

/// <summary>
/// This message is used whenever we need to lock a region because it expired
/// </summary>
public class ExpiredMineRegionMessage : EventManagerEvent {
	public bool hasRewards;

	public ExpiredMineRegionMessage(bool hasRewards) {
		this.hasRewards = hasRewards;
	}
}

/// <summary>
/// This message is sent when a different, harder difficulty has been unlocked by clearing a level on the current difficulty
/// </summary>
public class DifficultyUnlockedMessage : EventManagerEvent {
	public string difficulty;

	public DifficultyUnlockedMessage(string difficulty) {
		this.difficulty = difficulty;
	}
}

/// <summary>
/// This message is sent when a raid has begun in a region
/// </summary>
public class RaidBeganMessage : EventManagerEvent {
	public BaseRiftRegion region;

	public RaidBeganMessage(BaseRiftRegion region) {
		this.region = region;
	}
}

/// <summary>
/// When a guild levels up, we send this out
/// </summary>
public class GuildLevelUpMessage : EventManagerEvent { public GuildLevelUpMessage() { } }

/// <summary>
/// Usually sent after you complete your first mission; announce new regions are open
/// </summary>
public class WorldMapBeginMessage : EventManagerEvent { public WorldMapBeginMessage() { } }

/// <summary>
/// This message is sent when arena features are unlocked
/// </summary>
public class ArenaUnlockedMessage : EventManagerEvent { public ArenaUnlockedMessage() { } }

/// <summary>
/// This message is sent when POTA features are unlocked
/// </summary>
public class POTAUnlockedMessage : EventManagerEvent { public POTAUnlockedMessage() { } }

/// <summary>
/// This message is sent when tournament features are unlocked
/// </summary>
public class TournamentUnlockedMessage : EventManagerEvent { public TournamentUnlockedMessage() { } }

/// <summary>
/// This message is sent when coop dungeon features are unlocked
/// </summary>
public class CoopDungeonUnlockedMessage : EventManagerEvent { public CoopDungeonUnlockedMessage() { } }

/// <summary>
/// This message is sent when map features require a "Coming Soon!" message
/// </summary>
public class ShowMapUnlockMessage : EventManagerEvent {
	public string msg;
	public GameObject target;

	public ShowMapUnlockMessage(GameObject target, string msg) {
		this.target = target;
		this.msg = msg;
	}
}

/// <summary>
/// This message is sent when a temple has been unlocked
/// </summary>
public class TempleUnlockedMessage : EventManagerEvent {
	public string templeKey;

	public TempleUnlockedMessage(string templeKey) {
		this.templeKey = templeKey;
	}
}

/// <summary>
/// This message is sent when a story region has been unlocked
/// </summary>
public class StoryUnlockedMessage : EventManagerEvent {
	public StoryRegion storyRegion;

	public StoryUnlockedMessage(StoryRegion storyRegion) {
		this.storyRegion = storyRegion;
	}
}

////////////
// SysMsg //
////////////
//

/// <summary>
/// This message is used whenever the events have been updated
/// </summary>
public class EventsUpdatedEvent : EventManagerEvent { public EventsUpdatedEvent() { } }

/// <summary>
/// This message is used whenever we want to show the daily login rewards
/// </summary>
public class DailyLoginRewardsEvent : EventManagerEvent {
	/// <summary>
	/// Both flags may be true or false together; the constructor places no rule between them.
	/// </summary>
	public bool isNewPlayerCalendar							= false;
	public bool isLapsedPlayerCalendar						= false;

	public DailyLoginRewardsEvent(bool newPlayerCalendar, bool lapsedPlayerCalendar) {
		isNewPlayerCalendar = newPlayerCalendar;
		isLapsedPlayerCalendar = lapsedPlayerCalendar;
	}
}

///////////////
// Automaton //
///////////////
//

/// <summary>
/// Message which asks the game to prompt the player to rate it
/// </summary>
public class RateGameEvent : EventManagerEvent { public RateGameEvent() { } }

/// <summary>
/// Message which asks the game to play a given mission
/// </summary>
public class PlayMissionEvent : EventManagerEvent {
	public RxGukey regionID;
	public string nodeKey;

	public PlayMissionEvent(RxGukey regionID, string nodeKey) {
		this.regionID = regionID;
		this.nodeKey = nodeKey;
	}
}

/// <summary>
/// This message is used whenever we need to show raids on the story rift
/// </summary>
public class ViewRaidsEvent : EventManagerEvent {
	public RxGukey startRegion;

	public ViewRaidsEvent(RxGukey startRegion) {
		this.startRegion = startRegion;
	}
}
