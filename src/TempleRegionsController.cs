/*
 * Drives one temple building on the world map, which groups several temple regions behind one
 * button, a shroud and a raid billboard. Awake spawns the billboard, records each view's region
 * key and subscribes to map, unlock, raid and mission events, which are removed again in
 * OnDestroy. _activeTempleRegions holds which of those regions the local player's world map
 * currently has. Refresh and the add/remove handlers change that set and call UpdateView, which
 * picks the button to show. On an unlock notice the controller moves the camera, shows a dialog
 * and fades the shroud in coroutines.
 */
using static FestivalManager;
using Messages.quest;
using Assets.Scripts.Core_Library.Screen_Management;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Assets.Scripts.Game.Tutorial;

public class TempleRegionsController : MonoBehaviour
{
    private List<FestivalCurrency> festivalKeys_;
    /// <summary>
    /// Built lazily from the serialized views on first read and cached afterwards. Views whose
    /// currency is None are skipped.
    /// </summary>
    public List<FestivalCurrency> festivalKeys
    {
        get
        {
            if (festivalKeys_.IsNull())
            {
                festivalKeys_ = new List<FestivalCurrency>();
                foreach (var templeRegionView in _templeRegionViews)
                {
                    if (templeRegionView.festivalCurrency != FestivalCurrency.None)
                    {
                        festivalKeys_.Add(templeRegionView.festivalCurrency);
                    }
                }
            }
            return festivalKeys_;
        }
    }

    [SerializeField] private TempleType type;

    //Specific Temple Initialization:
    public GameObject billBoardPrefab = null;			//Prefab for the billboard object.
    public GameObject billBoardParent = null;			//Transform where the billboard will reside over.
    public GameObject shroud = null;								//Shroud to display while portals are locked/unlocked
    public Button allTemplesView = null;
    public Button noTemplesView = null;

    [SerializeField] private List<TempleRegionView> _templeRegionViews = null;
    private List<string> _regionKeys = new List<string>();

    //Portal Status/Display Variables:
    private HashSet<string> _activeTempleRegions = null;

    // Billboard
    private MultiRaidBillboard _billBoard = null;


    /// <summary>
    /// True only while FadeShroud is running. OnDisable uses it to finish the unlock state when
    /// that coroutine is cut short.
    /// </summary>
    protected bool _showingUnlocking = false;
    public string doTweenAnimName = "cloudOut";
    public float animationLength = 1f;

    private void Awake()
    {
        // The billboard sits under billBoardParent, placed at this controller's position. It is
        // only clickable while the shroud is not active.
        GameObject billBoard = Instantiate(billBoardPrefab);
        billBoard.transform.SetParent(billBoardParent.transform);
        billBoard.transform.position = transform.position;
        _billBoard = billBoard.GetComponent<MultiRaidBillboard>();
        ((TempleBillboard)_billBoard).SetFestivalCurrencies(festivalKeys);
        _billBoard.Init(null, this.gameObject, OnBillboardClick, () => { return !shroud.NullSafeIsActive(); });
        _billBoard.gameObject.SetActive(true);

        // Must exist before Refresh below, which adds to it. Refresh also needs _regionKeys, which
        // is filled next.
        _activeTempleRegions = new HashSet<string>();

        foreach (var templeRegionView in _templeRegionViews)
        {
            _regionKeys.Add(templeRegionView.templeKey);
        }

        EventManager.addListener<AddTempleRegionMessage>(OnAddTempleRegion);
        EventManager.addListener<TempleUnlockedMessage>(OnShowTempleUnlocked);
        EventManager.addListener<RemoveRegionMessage>(OnRemoveRegion);
        EventManager.addListener<WorldMapUpdatedMessage>(OnMapUpdated);
        EventManager.addListener<RaidBeganMessage>(OnRaidBegan);
        EventManager.addListener<PlayMissionEvent>(OnPlayMission);

        // Passing true is the only way UpdateView sets the shroud's state.
        Refresh(true);
    }

    protected virtual void OnDisable()
    {
        // If the fade coroutine is stopped here, it never reaches its final deactivate, so
        // ExitShowUnlock hides the shroud directly.
        StopAllCoroutines();
        if (_showingUnlocking)
        {
            ExitShowUnlock();
        }
    }

    void OnDestroy()
    {
        EventManager.removeListener<AddTempleRegionMessage>(OnAddTempleRegion);
        EventManager.removeListener<TempleUnlockedMessage>(OnShowTempleUnlocked);
        EventManager.removeListener<RemoveRegionMessage>(OnRemoveRegion);
        EventManager.removeListener<WorldMapUpdatedMessage>(OnMapUpdated);
        EventManager.removeListener<RaidBeganMessage>(OnRaidBegan);
        EventManager.removeListener<PlayMissionEvent>(OnPlayMission);
    }

    void OnMapUpdated(WorldMapUpdatedMessage msg)
    {
        Refresh(false);
    }

    void OnAddTempleRegion(AddTempleRegionMessage msg)
    {
        // Ignores regions that belong to other temples.
        if (_regionKeys.Contains(msg.region.regionKey))
        {
            _activeTempleRegions.Add(msg.region.regionKey);
            UpdateView(false);
        }
    }

    private void OnShowTempleUnlocked(TempleUnlockedMessage msg)
    {
        if (_regionKeys.Contains(msg.templeKey))
        {
            var templeKeys = new List<string>();
            templeKeys.Add(msg.templeKey);
            // StartCoroutine runs MoveToAndShowUnlock right away up to its first yield. Keys added
            // to this same list below are seen by the dialog text only if the coroutine yielded
            // for a camera move first.
            StartCoroutine(MoveToAndShowUnlock(templeKeys));

            List<EventManagerEvent> otherEvents = new List<EventManagerEvent>();
            EventManagerEvent clientNofif = null;
            // Drains every queued TempleUnlockedMessage notice. Notices for this temple are merged
            // into one dialog. The others are collected and queued back once the loop ends.
            while ((clientNofif = ClientAccountData.LocalPlayer.clientNotifsManager.NextNotifWithType(new HashSet<System.Type>() { typeof(TempleUnlockedMessage) })) != null)
            {
                TempleUnlockedMessage templeMsg = clientNofif as TempleUnlockedMessage;
                if (_regionKeys.Contains(templeMsg.templeKey))
                {
                    templeKeys.Add(templeMsg.templeKey);
                }
                else
                {
                    otherEvents.Add(clientNofif);
                }
            }
            foreach (var evt in otherEvents)
            {
                ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(evt);
            }
        }
    }

    private IEnumerator MoveToAndShowUnlock(List<string> templeKeys)
    {
        // Nothing is shown until the intro tutorials are completed.
        if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
        {
            // The camera moves only if its x or y differs from this controller's. The wait reuses
            // the move-speed constant as a duration in seconds.
            if (Camera.main.transform.position.x != transform.position.x ||
                Camera.main.transform.position.y != transform.position.y)
            {
                EventManager.fire(new CameraMoveToMessage(allTemplesView.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_ZOOM));
                yield return new WaitForSeconds(WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED);
            }

            string title = string.Empty;
            string msg = string.Empty;

            // With one key, the title names that region. With several, the title names the temple
            // type, and msg lists one region per line, so two keys give two lines joined by a
            // single newline.
            if (templeKeys.Count == 1)
            {
                title = GameDataManager.getLocalizedString("worldmap_unlocked_region", GameDataManager.getLocalizedString(GameDataManager.regionTypesData[templeKeys[0]].GetStringWithDefault("title")));
            }
            else
            {
                title = GameDataManager.getLocalizedString("worldmap_unlocked_region", type.GetTitle());

                for (int i = 0; i < templeKeys.Count; i++)
                {
                    msg += GameDataManager.getLocalizedString("worldmap_unlocked_region", GameDataManager.getLocalizedString(GameDataManager.regionTypesData[templeKeys[i]].GetStringWithDefault("title")));
                    if (i != templeKeys.Count - 1)
                    {
                        msg += "\n";
                    }
                }
            }

            ScreenDirector.Director.PushDialogWithKey("MapUnlockDialog", (controller) =>
            {
                var dialog = controller as MapUnlockDialog;
                dialog.titleText.text = title;
                dialog.msgText.text = msg;
                // Cancelling the dialog fires a camera move aimed at the camera's own current
                // position.
                dialog.onDialogCancelled.AddListener((sdc) =>
                {
                    EventManager.fire(new CameraMoveToMessage(Camera.main.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED, -1f));
                });
            });
            StartCoroutine(FadeShroud());
        }
    }

    private IEnumerator FadeShroud()
    {
        _showingUnlocking = true;
        if (shroud != null)
        {
            // Plays the animation with id doTweenAnimName on every DOTweenAnimation under the
            // shroud. It then waits animationLength seconds before hiding the shroud.
            var tweenAnimations = shroud.GetComponentsInChildren<DOTweenAnimation>();
            foreach (var anim in tweenAnimations)
            {
                anim.DOPlayById(doTweenAnimName);
            }
            yield return new WaitForSeconds(animationLength);
            shroud.NullSafeSetActive(false);
        }
        _showingUnlocking = false;
    }

    protected virtual void ExitShowUnlock()
    {
        _showingUnlocking = false;
        shroud.NullSafeSetActive(false);
    }

    void OnRemoveRegion(RemoveRegionMessage msg)
    {
        // Keys are collected first and removed afterwards, because removing from a HashSet while
        // enumerating it throws.
        List<string> toRemove = new List<string>();
        foreach (var templeKey in _activeTempleRegions)
        {
            // A region stays active only while the world map still returns a temple region for its
            // key.
            if (ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(templeKey) == null)
            {
                toRemove.Add(templeKey);
            }
        }
        foreach (var key in toRemove)
        {
            _activeTempleRegions.Remove(key);
        }
        // The view is rebuilt only when something was actually removed.
        if (toRemove.Count > 0)
        {
            UpdateView(false);
        }
    }

    void OnRaidBegan(RaidBeganMessage msg)
    {
        if (_regionKeys.Contains(msg.region.regionKey))
        {
            _billBoard.gameObject.SetActive(true);
            _billBoard.AddRegion(msg.region);
        }
    }

    void OnPlayMission(PlayMissionEvent msg)
    {
        // Acts only when the mission's region is active and is one of this temple's regions.
        var region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(msg.regionID);
        if (region != null)
        {
            if (_regionKeys.Contains(region.regionKey))
            {
                EventManager.fire(new ShowAndPlayTempleMessage(_regionKeys, _templeRegionViews, type.GetTitle(), region.regionKey, msg.nodeKey));
            }
        }
    }

    private void Refresh(bool isInit)
    {
        //Determine if the portal of this temple is being visited, and if so, display it as being active:
        foreach (var view in _templeRegionViews)
        {
            // Refresh only adds keys. Removal happens only in OnRemoveRegion, so a region missing
            // from the map on a later refresh stays in the set.
            var region = ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(view.templeKey);
            if (region != null)
            {
                _activeTempleRegions.Add(view.templeKey);
                // A region with a running raid is shown on the billboard.
                if (region.raidTask != null)
                {
                    _billBoard.gameObject.SetActive(true);
                    _billBoard.AddRegion(region);
                }
            }
        }
        UpdateView(isInit);
    }

    void UpdateView(bool isInit)
    {
        //Configure the portal button based on the active regions:
        if (_activeTempleRegions.Count == 0 || _activeTempleRegions.Count > 1) // if we have no available regions or tons of available regions
        {
            allTemplesView.gameObject.SetActive(_activeTempleRegions.Count > 1);

            if (noTemplesView != null)
            {
                noTemplesView.gameObject.SetActive(_activeTempleRegions.Count == 0);
            }

            foreach (var templeView in _templeRegionViews)
            {
                if (templeView.templeButton != null)
                {
                    templeView.templeButton.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            allTemplesView.gameObject.SetActive(true);
            if (noTemplesView != null)
            {
                noTemplesView.gameObject.SetActive(false);
            }

            // With exactly one active region, its own button replaces allTemplesView. If the
            // matching view has no button, allTemplesView stays visible.
            string templeKey = _activeTempleRegions.SafeGetFirstValue();

            foreach (var templeView in _templeRegionViews)
            {
                if (templeView.templeButton != null)
                {
                    if (templeView.templeKey == templeKey) // if we have one region and it matches...
                    {
                        allTemplesView.gameObject.SetActive(false);
                        templeView.templeButton.gameObject.SetActive(true); // this is our show
                    }
                    else
                    {
                        templeView.templeButton.gameObject.SetActive(false);
                    }
                }
            }
        }

        // Check if any of our regions are unlocked. If so, remove the shroud.
        bool isUnlocked = false;
        // The temple counts as unlocked if any of its regions is active in the daily regions data
        // and its unlock story region is completed at the listed difficulty. One match is enough.
        foreach (string regionKey in _regionKeys)
        {
            CSVDataRow dataRow = GameDataManager.dailyRegionsData[regionKey];
            bool active = dataRow.GetBoolWithDefault("active", false);
            if (active)
            {
                string unlockKey = dataRow.GetStringWithDefault("unlockKey");
                string unlockDiff = dataRow.GetStringWithDefault("unlockDifficulty");

                StoryRegion region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(unlockKey);
                if (region != null)
                {
                    if (region.completedDifficulties.Contains(unlockDiff))
                    {
                        isUnlocked = true;
                        break;
                    }
                }
            }
        }

        // Only the initial refresh sets the shroud. Later unlocks hide it through FadeShroud.
        if (isInit)
        {
            shroud.NullSafeSetActive(!isUnlocked);
        }
    }

    public void OnClick()
    {
        // The final false marks that the view was opened from the temple button, not the
        // billboard.
        EventManager.fire(new ShowTemplesRegionViewMessage(_regionKeys, _templeRegionViews, type, false));

        // Scores the local code-signal objective and the tutorial signal only for these two temple
        // types.
        if (type == TempleType.EquipmentDungeon)
        {
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnCodeSignal, "equipmentdungeon", null, null);
            TutorialManager.Instance.CountCodeSignal("equipmentdungeon");
        }
        else if(type == TempleType.ElementalTemple)
        {
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnCodeSignal, "elementaltemple", null, null);
            TutorialManager.Instance.CountCodeSignal("elementaltemple");
        }
    }

    public void OnBillboardClick()
    {
        // Same as OnClick, except the view is flagged as opened from the billboard.
        EventManager.fire(new ShowTemplesRegionViewMessage(_regionKeys, _templeRegionViews, type, true));

        if (type == TempleType.EquipmentDungeon)
        {
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnCodeSignal, "equipmentdungeon", null, null);
            TutorialManager.Instance.CountCodeSignal("equipmentdungeon");
        }
        else if (type == TempleType.ElementalTemple)
        {
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.OnCodeSignal, "elementaltemple", null, null);
            TutorialManager.Instance.CountCodeSignal("elementaltemple");
        }
    }
}
