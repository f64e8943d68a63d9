/*
 * Hosts the friends screen: a tab group whose tab contents may carry FriendsBasePanel components,
 * plus the gift voucher panel and the refer-a-friend panels. BeginScreen forwards
 * ParentScreenDidBegin to every such panel, sets up the other panels, selects the default tab and
 * requests the friend list. When that request completes or a FriendsUpdated event arrives, Refresh
 * forwards ParentScreenDidRefresh to each panel and updates the friend count text. EndScreen
 * forwards ParentScreenWillEnd and removes the event listener before the base class ends the
 * screen. FriendsBasePanel holds the sort state and the sorter building that its subclasses share.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Messages.friends;
using Assets.Scripts.Logic;



public class FriendsScreenController : ScreenController
{
	public TabButtonGroup tabButtonGroup;
	public VoucherPanel giftsPanel;
	public ReferAFriendPanel rafPanel;
	public ReferAFriendRewardsPanel rafRewardsPanel;
    public ReferAFriendReferralsPanel rafReferralsPanel;

    public TextMeshProUGUI numFriendsText;

	/// <summary>
	/// Base for the tab content panels: it keeps the list of sort styles, the selected style, the
	/// sort direction and the comparer built from them, and its virtual hooks do nothing unless a
	/// subclass overrides them.
	/// </summary>
	public class FriendsBasePanel : MonoBehaviour
    {
        public enum SortDirection
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Pairs a sort style with the localization key for its label.
        /// </summary>
        protected class SortStyleInfo
        {
            public enum SortStyle
            {
                Level,
                LastSessionStartDate,
            }

            private SortStyle _sortStyle;
            private string _stringID;

            public SortStyleInfo(SortStyle sortStyle, string stringID)
            {
                _sortStyle = sortStyle;
                _stringID = stringID;
            }

            public SortStyle GetSortType()
            {
                return _sortStyle;
            }
            public string GetStringID()
            {
                return _stringID;
            }
        }

        protected bool _needsRefresh = false;
        protected List<SortStyleInfo> _sortStyleInfos;
        protected SortStyleInfo _currentSortStyleInfo;
        protected PlayerSummarySorter _sorter;
        /// <summary>
        /// Lists start out Descending; FriendsRequestPanel's direction button toggles this value.
        /// </summary>
        protected SortDirection _sortDirection = SortDirection.Descending;

        /// <summary>
        /// Replaces the list each time, so the order here (Level, then last login) is both the
        /// order of the dropdown options and the meaning of the indexes passed to
        /// OnSortValueChanged.
        /// </summary>
        protected void BuildSortStyleInfo()
        {
            _sortStyleInfos = new List<SortStyleInfo>();

            _sortStyleInfos.Add(new SortStyleInfo(SortStyleInfo.SortStyle.Level, "panel_friends_list_sort_by_level"));
            _sortStyleInfos.Add(new SortStyleInfo(SortStyleInfo.SortStyle.LastSessionStartDate, "panel_friends_list_sort_by_login"));
        }

        /// <summary>
        /// Needs _currentSortStyleInfo to be set first. Maps the direction to 1 for Ascending and
        /// -1 for Descending and passes it to the comparer for the current style; for example,
        /// Ascending with Level gives SortByAccountLevel(1).
        /// </summary>
        protected void BuildSorter()
        {

            int compareDirection = -1;
            switch (_sortDirection)
            {
                case SortDirection.Ascending:
                    compareDirection = 1;
                    break;
                case SortDirection.Descending:
                    compareDirection = -1;
                    break;
                default:
                    Dictionary<string,string> properties = new Dictionary<string,string>();
                    properties.Add("sortDirection", _sortDirection.ToString());
                    RxLog.Log("invalid sort direction", RxLog.ReportingMethod.LocalAndRemote, properties);
                break;
            }

            switch (_currentSortStyleInfo.GetSortType())
            {
                case SortStyleInfo.SortStyle.Level:
                    _sorter = new PlayerSummarySorters.SortByAccountLevel(compareDirection);
                    break;

                case SortStyleInfo.SortStyle.LastSessionStartDate:
                    _sorter = new PlayerSummarySorters.SortByLastSessionStartDate(compareDirection);
                    break;
                
                // An unknown style is reported and leaves _sorter null, which SortSummaries in
                // FriendsRequestPanel treats as keeping the current order.
                default:
                    Dictionary<string,string> properties = new Dictionary<string,string>();
                    properties.Add("sortType", _currentSortStyleInfo.GetSortType().ToString());
                    RxLog.Log("invalid sort type", RxLog.ReportingMethod.LocalAndRemote, properties);
                    _sorter = null;
                break;
            }
        }

        public virtual void ParentScreenDidBegin()
        {
            
        }

        public virtual void ParentScreenWillEnd()
        {
            
        }

        public virtual void ParentScreenDidRefresh()
        {
        }

        public virtual void OnSelected()
        {
            
        }
    }

    public override void BeginScreen()
	{
		base.BeginScreen();

		tabButtonGroup.onSelected.AddListener(OnTabButtonSelected);

        // Only tab contents with a FriendsBasePanel get the lifecycle calls; the null check skips
        // the others.
        foreach (TabButton tabButton in tabButtonGroup.tabButtonList)
        {
            FriendsBasePanel panel = tabButton.tabContentObject.GetComponent<FriendsBasePanel>(true);
            if(panel != null)
            {
                panel.ParentScreenDidBegin();
            }
        }

	    // The gift panel lists only vouchers that VoucherManager reports as social.
	    giftsPanel.SetVoucherFilter( voucher=> VoucherManager.IsSocialVoucher(voucher));
		giftsPanel.ParentScreenDidBegin();

		// raf settings
		rafPanel.SetupPanel();
		rafRewardsPanel.SetupPanel();
        rafReferralsPanel.SetupPanel();

		tabButtonGroup.SetDefaultTabSelected();

		EventManager.addListener<FriendsManager.FriendsUpdated>(OnFriendsUpdated);

		// Refresh(true) runs when the friend list request completes, so the count text and the tab
		// panels update from that reply.
		ClientAccountData.LocalPlayer.GetFriendsManager().RequestListFriends(()=>Refresh(true));
	}
		
	public override void EndScreen()
	{
        foreach (TabButton tabButton in tabButtonGroup.tabButtonList)
        {
            FriendsBasePanel panel = tabButton.tabContentObject.GetComponent<FriendsBasePanel>(true);
            if(panel != null)
            {
                panel.ParentScreenWillEnd();
            }
        }

		giftsPanel.ParentScreenWillEnd();

		EventManager.removeListener<FriendsManager.FriendsUpdated>(OnFriendsUpdated);

		base.EndScreen();
	}

	public void ShowReferFriend()
	{
		// Finds the tab whose content is rafPanel and selects it through the group, as a click
		// would.
		foreach (TabButton tabButton in tabButtonGroup.tabButtonList) {
			ReferAFriendPanel referAFriendPanel = tabButton.tabContentObject.GetComponent<ReferAFriendPanel>(true);
			if (referAFriendPanel == rafPanel) {
				tabButtonGroup.OnTabButtonClicked(tabButton, false);
				break;
			}
		}
	}

	private void OnFriendsUpdated(FriendsManager.FriendsUpdated updatedEvent)
	{
		RxLog.Log("OnFriendsUpdated");
		Refresh(true);
	}

	/// <summary>
	/// refreshChildren decides whether the tab panels also get ParentScreenDidRefresh; both callers
	/// shown pass true.
	/// </summary>
	private void Refresh(bool refreshChildren)
	{
        if (refreshChildren)
        {
            foreach (TabButton tabButton in tabButtonGroup.tabButtonList)
            {
                FriendsBasePanel panel = tabButton.tabContentObject.GetComponent<FriendsBasePanel>(true);
                if (panel != null)
                {
                    panel.ParentScreenDidRefresh();
                }
            }
        }

		if (numFriendsText.NonNull()) {
			FriendsManager friendsManager = ClientAccountData.LocalPlayer.GetFriendsManager();
			// The localized string takes two arguments in this order: the current friend count,
			// then the maximum.
			numFriendsText.text = GameDataManager.getLocalizedString("panel_friends_num_friends", new object[] { friendsManager.GetNumFriends(), friendsManager.GetMaxNumFriends() });
		}
	}

	private void OnTabButtonSelected(ITabButton iTabButton)
	{
        TabButton tabButton = iTabButton as TabButton;
        RxLog.Log("OnTabButtonSelected " + tabButton.tabContentObject.name);

        // Only panels deriving from FriendsBasePanel react to selection; other tabs get just the
        // log line.
        FriendsBasePanel panel = tabButton.tabContentObject.GetComponent<FriendsBasePanel>();
        if(panel != null)
        {
            panel.OnSelected();
        }
	}
}
