/*
 * Drives the single world-map entry for hero event regions. It keeps a list of the current hero
 * event region keys, finds a multi-raid billboard under one of those regions' controllers, and
 * feeds it the regions that have a raid task. It also sets its label and button sprites from the
 * current hero event data row. Button clicks, play-mission events and queued play-mission requests
 * all end by firing ShowHeroEventMessage; a queued request adds a callback that finds the matching
 * region cell in the shown view and plays the node. The explore, raid-all and claim overrides are
 * left empty.
 */
using Assets.Scripts.Game.WorldMapScreen;
using Assets.Scripts.Game.MissionLaunch;
using AssetBundles;
using Messages;
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using Engine.Network;
using Assets.Scripts.Core_Library.Screen_Management;

using UnityEngine;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// Marker component that lets the controller find its rift image among its children.
/// </summary>
public class HeroEventRiftImage : MonoBehaviour
{
    public UnityEngine.UI.Image riftImage;
}

public class HeroEventRegionsController : RiftRegionController
{
	public delegate void HeroEventRegionsViewShownCallback(HeroEventRegionsView view);

	private List<string> _regionKeys = new List<string>();
	private MultiRaidBillboard _billBoard;
	private bool _needsRefresh;
	private TextMeshProUGUI _textLabel;
	private HeroEventRiftImage _riftImage;

	/// <summary>
	/// Static, so a request can be queued before any instance exists; the next Update on any
	/// instance picks it up and clears it.
	/// </summary>
	static private PlayMissionEvent queuedPlayMissionEvent = null;

	void Start()
	{
		EventManager.addListener<RaidBeganMessage>(OnRaidBegan);
		EventManager.addListener<PlayMissionEvent>(OnPlayMission);
		EventManager.addListener<AddHeroEventRegionMessage>(OnAddHeroEventRegionMessage);
		EventManager.addListener<RemoveRegionMessage>(OnRemoveRegionMessage);
		EventManager.addListener<UpdateHeroRegionProgressMessage>(OnUpdateHeroRegionProgressMessage);

		// Refreshes at once so the view is built even if no message ever arrives.
		Refresh();
	}

	protected override void OnDestroy()
	{
		EventManager.removeListener<RaidBeganMessage>(OnRaidBegan);
		EventManager.removeListener<PlayMissionEvent>(OnPlayMission);
		EventManager.removeListener<AddHeroEventRegionMessage>(OnAddHeroEventRegionMessage);
		EventManager.removeListener<RemoveRegionMessage>(OnRemoveRegionMessage);
		EventManager.removeListener<UpdateHeroRegionProgressMessage>(OnUpdateHeroRegionProgressMessage);
	}

	public static void QueuePlayMissionEvent(PlayMissionEvent msg)
	{
		// Only one event is held, so a second call before the next Update replaces the first.
		queuedPlayMissionEvent = msg;
	}

	public void OnAddHeroEventRegionMessage(AddHeroEventRegionMessage msg)
	{
		// Keys stay unique, and a duplicate add still refreshes the view.
		if (!_regionKeys.Contains(msg.region.regionKey))
		{
			_regionKeys.Add(msg.region.regionKey);
		}

		UpdateView();
	}

	public void OnRemoveRegionMessage(RemoveRegionMessage msg)
	{
		// The message's contents are ignored; every tracked key is checked again against the world
		// map. Keys are collected first and removed afterwards, because removing inside the
		// foreach would break the enumeration.
		List<string> removeThese = new List<string>();
		foreach (string regionKey in _regionKeys)
		{
			if (ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(regionKey) == null)
			{
				removeThese.Add(regionKey);
			}
		}

		foreach (string regionKey in removeThese)
		{
			_regionKeys.Remove(regionKey);
		}

		if (removeThese.Count > 0)
			UpdateView();
	}

	public void OnUpdateHeroRegionProgressMessage(UpdateHeroRegionProgressMessage msg)
	{
		Refresh();
	}

	public void Refresh()
	{
		// The key list is rebuilt from scratch from the world map, which drops any keys added
		// earlier by messages.
		_regionKeys.Clear();

		List<HeroEventRegion> everyHeroEventRegion = ClientAccountData.LocalPlayer.worldMap.GetHeroEventRegions();
		foreach (HeroEventRegion region in everyHeroEventRegion)
		{
			_regionKeys.Add(region.regionKey);
		}

		UpdateView();
	}

	private void UpdateView()
	{
 		// The billboard is looked up again on each call rather than cached.
 		_billBoard = findBillboardInHeroRegions();
		if (_billBoard != null)
		{
			// The billboard is activated only when at least one hero event region has a raid task,
			// and each such region is added to it.
			_billBoard.Init(null, gameObject, OnBillboardClick);
			List<HeroEventRegion> allHEregions = ClientAccountData.LocalPlayer.worldMap.GetHeroEventRegions();
			foreach (HeroEventRegion he in allHEregions)
			{
				if (he.raidTask != null)
				{
					_billBoard.gameObject.SetActive(true);
					_billBoard.AddRegion(he);
				}
			}
		}

        // Without current hero event data, the label and icon are left as they are.
        var dataRow = GameDataManager.GetCurrentHeroEventData();
        if (dataRow == null)
            return;

        if (_textLabel != null)
        {
            // The "eventTitleKey" value falls back to "Hero Rift", and the result is passed
            // through localization.
            _textLabel.text = GameDataManager.getLocalizedString(dataRow.GetStringWithDefault("eventTitleKey", "Hero Rift"));
        }

        if (_riftImage != null && _riftImage.riftImage != null)
        {
            var iconSpriteName = dataRow.GetStringWithDefault("riftIcon");
            if (!iconSpriteName.IsNullOrEmpty())
            {
                _riftImage.riftImage.SafeSetSpriteAsync("ui-worldmap", iconSpriteName, SpriteExtensions.DEFAULT_PIVOT, true);

                if (button != null)
                {
                    // The button transition is turned off until the selected sprite loads; if that
                    // sprite name is empty or the load fails, the button keeps no transition.
                    button.transition = Selectable.Transition.None;

                    var selectedSpriteName = dataRow.GetStringWithDefault("riftIconSelected");
                    if (!selectedSpriteName.IsNullOrEmpty())
                    {
                        AssetBundleManager.RequestAssetFromBundle("ui-worldmap", selectedSpriteName, (bool success, float secondsSinceRequest, UnityEngine.Object asset, string error) =>
                        {
                            if (success)
                            {
                                Sprite selectedSprite = null;
                                //Fix the texture2D to be a sprite temporarily
                                if (asset is Texture2D)
                                {
                                    Texture2D tex2D = asset as Texture2D;
                                    selectedSprite = Sprite.Create(tex2D, new Rect(0f, 0f, tex2D.width, tex2D.height), SpriteExtensions.DEFAULT_PIVOT);
                                }
                                else
                                {
                                    selectedSprite = asset as Sprite;
                                }

                                if (selectedSprite != null)
                                {
                                    var selectedState = new SpriteState();
                                    selectedState.disabledSprite = null;
                                    selectedState.highlightedSprite = selectedSprite;
                                    selectedState.pressedSprite = selectedSprite;



                                    // Checked again because the sprite arrives asynchronously.
                                    if (button != null)
                                    {
                                        button.transition = Selectable.Transition.SpriteSwap;
                                        button.spriteState = selectedState;

                                    }
                                }
                            }
                        }, true
                        );
                    }
                }
            }
        }
    }

	/// <summary>
	/// Returns the first MultiRaidBillboard found in the children of any controller for any tracked
	/// key, searched in key order. It returns null when the current screen is not the world map or
	/// no billboard exists. When the world map is shown, _billBoard is cleared until the caller
	/// assigns the result.
	/// </summary>
	MultiRaidBillboard findBillboardInHeroRegions()
	{
		MultiRaidBillboard billboard = null;
		WorldMapScreenController WMSC = ScreenDirector.Director.currentScreen as WorldMapScreenController;
		if (WMSC != null)
		{
			_billBoard = null;
			foreach (string regionKey in _regionKeys)
			{
				List<RiftRegionController> HERRCs = WMSC.GetRiftRegionControllersForRegionKey(regionKey);
				if (HERRCs != null && HERRCs.Count > 0)
				{
					foreach (RiftRegionController HERRC in HERRCs)
					{
						billboard = HERRC.gameObject.GetComponentInChildren<MultiRaidBillboard>();
						if (billboard != null)
						{
							break;
						}
					}

					if (billboard != null)
					{
						break;
					}
				}
				// Together with the two breaks above, this stops every loop at the first billboard
				// found.
				if (billboard != null)
				{
					break;
				}
			}
		}
		return billboard;
	}

	public override void SetRegion(RiftRegion region)
	{
		base.SetRegion(region);


        // Only the first TextMeshProUGUI and the first HeroEventRiftImage in the children are
        // kept.
        foreach (TextMeshProUGUI text in gameObject.GetComponentsInChildren<TextMeshProUGUI>())
        {
            _textLabel = text;
            break;
        }

        foreach (HeroEventRiftImage image in gameObject.GetComponentsInChildren<HeroEventRiftImage>())
        {
            _riftImage = image;
            break;
        }

        // Runs after both fields are set, so UpdateView can fill the label and the image.
        Refresh();
	}

	public override void OnExplore()
	{

	}

	protected override void OnRegionExplored(ExploredRegionMessage msg)
	{

	}

	public override void OnCancelExplore()
	{

	}

	protected override void OnCancelExploreConfirmed(ScreenDialogController controller)
	{

	}

	public override void OnClaimExploreRewards(ExploreRewardsCallback callback)
	{

	}

	public override void OnRaidAll()
	{

	}

	void OnPlayMission(PlayMissionEvent msg)
	{
		BaseRiftRegion baseRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(msg.regionID);
		if (baseRegion != null)
		{
			// Only events for tracked regions open the view, and no cell callback is passed.
			if (_regionKeys.Contains(baseRegion.regionKey))
			{
				showHeroEventRegionsView();
			}
		}
	}

	void OnRaidBegan(RaidBeganMessage msg)
	{
		// A raid that begins in a tracked region is added to the current billboard right away,
		// without waiting for a refresh.
		if (_billBoard != null && _regionKeys.Contains(msg.region.regionKey))
		{
			_billBoard.gameObject.SetActive(true);
			_billBoard.AddRegion(msg.region);
		}
	}

	protected override void BeginRaidAll(MissionLaunchScreenResult missionLaunchResponse)
	{

	}

	public override void onButtonClicked()
	{
		showHeroEventRegionsView();
	}

	void showHeroEventRegionsView(HeroEventRegionsViewShownCallback callback = null)
	{
		// Button and play-mission paths pass false, while the billboard click passes true.
		EventManager.fire(new ShowHeroEventMessage(false, callback));
	}

	public void OnBillboardClick()
	{
		EventManager.fire(new ShowHeroEventMessage(true));
	}

	void Update()
	{
		if (_needsRefresh)
		{
			Refresh();
			_needsRefresh = false;
		}

		CheckQueuedEvents();
	}

	private void CheckQueuedEvents()
	{
		if (queuedPlayMissionEvent != null)
		{
			// The values are copied and the static cleared before the view is requested, so the
			// callback uses the copies and the event is not replayed on the next frame.
			RxGukey playMissionRegionID = queuedPlayMissionEvent.regionID;
			string playMissionNodeKey = queuedPlayMissionEvent.nodeKey;
			queuedPlayMissionEvent = null;

			showHeroEventRegionsView((HeroEventRegionsView view) =>
			{
				BaseRiftRegion baseRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(playMissionRegionID);
				if (baseRegion != null)
				{
					if (_regionKeys.Contains(baseRegion.regionKey))
					{
						HeroEventRegion heroEventRegion = baseRegion as HeroEventRegion;
						if (heroEventRegion != null)
						{
							// The queued node key is played on the first cell whose region key
							// matches.
							foreach (HeroEventRegionCell cell in view.scrollView.GetCells())
							{
								if (cell.GetRegionKey() == baseRegion.regionKey)
								{
									cell.PlayMission(playMissionNodeKey);
									break;
								}
							}
						}
					}
				}
			});
		}
	}
}
