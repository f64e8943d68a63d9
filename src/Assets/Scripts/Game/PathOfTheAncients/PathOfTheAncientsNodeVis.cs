using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Game.PathOfTheAncients
{
	// this class is subclassed for the various types of path of the ancients rooms:
	// regular, checkpoint, and reward scene
	public class PathOfTheAncientsNodeVis : MonoBehaviour 
	{
		public Button button;
		public Image checkmark;
		public Image lockImage;
		public TextMeshProUGUI titleText;
		public RewardItemVis rewardVis;

		public Image nodeImage;
		public Sprite clearedSprite;

		private string _nodeID;
		private Sprite originalSprite;
		private CSVDataRow _dataRow;
		
		/// <summary>
		/// The listener is added once in Awake, while _nodeID is read when the click happens, so
		/// SetNodeID may be called after Awake.
		/// </summary>
		void Awake() {
			// if this node has a button...
			if (button.NonNull()) {
				// ...subscribe to the click event
				button.onClick.AddListener(() => {
					// let the group know and fire it off
					PathOfTheAncientsNodeClickedMessage msg = new PathOfTheAncientsNodeClickedMessage(_nodeID);
					EventManager.fire(msg);
				});
			}
		}

		public void SetChecked(bool isChecked) {
			// if we have a checkmark for the node...
			if (checkmark.NonNull()) {
				// set check mark visibility to whatever we were passed in
				checkmark.NullSafeSetActive(isChecked);
			}
			
			// if we have an image for the node...
			if (nodeImage.NonNull()) {
				// only do this first time through (since SetChecked
				// is called multiple times after list loads)
				if (originalSprite == null) {
					// cache off the originalSprite (so we can come and go)
					originalSprite = nodeImage.sprite;
				}
			
				// if we are checked and were passed in a checked image...
				if (isChecked && clearedSprite.NonNull()) {
					// ...switch to the checked image
					nodeImage.sprite = clearedSprite;
				}
				else {
					// otherwise back to the original image
					nodeImage.sprite = originalSprite;
				}
			}
			
		}
		
		public void SetLocked(bool isLocked) {
			lockImage.NullSafeSetActive(isLocked);
		}

		public void SetClickable(bool clickable) {
			// This hides the whole button object rather than just disabling interaction.
			button.NullSafeSetActive(clickable);
		}

		public void SetNodeID(string nodeID) {
			_nodeID = nodeID;
		}
		
		public string GetNodeID() {
			return _nodeID;
		}

		/// <summary>
		/// Stores the row first because subclasses or callers can read it back through
		/// GetCSVDataRow.
		/// </summary>
		public void SetCSVDataRow(CSVDataRow dataRow) {
			_dataRow = dataRow;
			
			// populate the title text from the CSV data row; this is the defaul function for a regular node room
			SetTitleStringID(_dataRow.GetStringWithDefault("nodeTitleStringID"));

			// populate the reward, if we have one
			if (rewardVis.NonNull()) {
				string rewards = _dataRow.GetStringWithDefault("rewards");

				List<RewardItem> rewardItems = GameDataManager.getRewardItemPairsFromString(rewards);

				// since we only have a podium with one item, just populate the reward with item zero
				if(rewardItems.Count > 0)
				{
					int starLevel = ItemManager.GetItemStarLevel(rewardItems[0].rewardItemKey);
					// Only the first parsed reward is shown; any further rewards in the string are
					// not displayed.
					rewardVis.SetRewardByKey(rewardItems[0].rewardItemKey, starLevel, rewardItems[0].quantity);
				}
			}
		}

		public CSVDataRow GetCSVDataRow() {
			return _dataRow;
		}
		
		private void SetTitleStringID(string stringID) {
			if (titleText.NonNull()) {
				titleText.text = GameDataManager.getLocalizedString(stringID);
			}
		}
	}
}
