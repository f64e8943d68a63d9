/*
 * Builds a quest definition from one CSV data row and answers questions about it at runtime. The
 * constructor reads each column once. Flag columns become booleans, number columns become integers
 * that fall back to 0, and up to three item/amount column pairs become reward entries. The type
 * checks compare against the lowercased questType. IsActiveForTimespan tests the client clock
 * against the active and inactive timespan lists and reuses its last answer for a minute between
 * recomputations.
 */
using System.Collections.Generic;
using System;

namespace Assets.Scripts.Game.Quest {		
	public class QuestInfo {
		public string questKey;
		public bool isLive;
		public string questType;
		public string questSubType;
		public string goButtonLink;
		public bool ignoreInventorySpaceCheck;
		public bool isIntroTutorial;
		public string tutorialFlowID;
		public string questTrackingType;
		public string titleTextKey;
		public string summaryTextKey;
		public string prereqQuestComplete;
		public int prereqAccountLevel;
		public Messages.quest.RxQuest_ObjectiveType questObjective;
		public string questArgument;
		/// <summary>
		/// Split on commas with no trimming, so "a, b" yields "a" and " b".
		/// </summary>
		public string[] questArgumentsSplit;
		public string questArgumentLower;
		public int questQuantity;
		public int questAccountXpReward;
		public string questIcon;
		public List<QuestRewardItem> questRewardItems = new List<QuestRewardItem>();
		public bool autoShowIntroConvo;
		public bool autoShowQuestInfo;
		public string questIntroConvo;
		public string questOutroConvo;
		public string activeTimespan;
		public string inactiveTimespan;
		public string claimableTimespan;
		public string tutorialOnActivate;
		public string tutorialOnComplete;
		public bool syncClientState;

		/// <summary>
		/// Each flag column counts as true only for "1", "yes" or "true", the last two in any
		/// letter case; any other text leaves the flag false.
		/// </summary>
		public QuestInfo( CSVDataRow aQuest ){

			isLive = false;
			string isLiveStr = aQuest["isLive"].ToString();
			if( isLiveStr != null ) {
				if( isLiveStr == "1" || isLiveStr.ToLower() == "yes" || isLiveStr.ToLower() == "true" ) {
					isLive = true;
				}
			}
			questKey = aQuest.GetStringWithDefault( "questKey" );
			// Lowercased here so IsStoryQuest, IsClientQuest and the daily check in
			// IsActiveForTimespan can compare against lowercase literals.
			questType = aQuest.GetStringWithDefault( "questType" ).ToLower();
			questSubType = aQuest.GetStringWithDefault( "questSubType" );
			goButtonLink = aQuest.GetStringWithDefault( "goButtonLink" );
			questTrackingType = aQuest.GetStringWithDefault( "trackingType" );
			titleTextKey = aQuest.GetStringWithDefault( "titleText" );
			summaryTextKey = aQuest.GetStringWithDefault( "summaryText" );
			prereqQuestComplete = aQuest.GetStringWithDefault( "prereqQuestComplete" );

			isIntroTutorial = false;
			string isIntroTutorialStr = aQuest.GetStringWithDefault( "isIntroTutorial" );
			if( isIntroTutorialStr != null ) {
				if( isIntroTutorialStr == "1" || isIntroTutorialStr.ToLower() == "yes" || isIntroTutorialStr.ToLower() == "true" ) {
					isIntroTutorial = true;
				}
			}
			ignoreInventorySpaceCheck = false;
			string ignoreInventorySpaceCheckStr = aQuest.GetStringWithDefault( "ignoreInventorySpaceCheck" );
			if( ignoreInventorySpaceCheckStr != null ) {
				if( ignoreInventorySpaceCheckStr == "1" || ignoreInventorySpaceCheckStr.ToLower() == "yes" || ignoreInventorySpaceCheckStr.ToLower() == "true" ) {
					ignoreInventorySpaceCheck = true;
				}
			}
			tutorialFlowID = aQuest.GetStringWithDefault( "tutorialFlowID" );

			string prereqAccountLevelStr = aQuest.GetStringWithDefault( "prereqAccountLevel" );
			// Blank or non-numeric text makes TryParse fail, and the level falls back to 0;
			// questQuantity and questAccountXpReward follow the same pattern.
			if( !int.TryParse( prereqAccountLevelStr, out prereqAccountLevel ) ) {
				prereqAccountLevel = 0;
			}
			// Enum.Parse is case-sensitive here and throws if the column text is not a name or
			// value of RxQuest_ObjectiveType, so a bad objective stops the whole row from loading.
			questObjective = (Messages.quest.RxQuest_ObjectiveType)Enum.Parse( typeof( Messages.quest.RxQuest_ObjectiveType ), aQuest.GetStringWithDefault( "questObjective" ) );
			questArgument = aQuest.GetStringWithDefault( "questArgument" );
			questArgumentLower = questArgument.ToLower();
			questArgumentsSplit = questArgument.Split(',');

			string questQuantityStr = aQuest.GetStringWithDefault( "questQuantity" );
			if( !int.TryParse( questQuantityStr, out questQuantity ) ) {
				questQuantity = 0;
			}

			questIcon = aQuest.GetStringWithDefault("icon");
			questIntroConvo = aQuest.GetStringWithDefault("introConvo");
			questOutroConvo = aQuest.GetStringWithDefault("outroConvo");
			activeTimespan = aQuest.GetStringWithDefault("activeTimespan");
			inactiveTimespan = aQuest.GetStringWithDefault("inactiveTimespan");
			claimableTimespan = aQuest.GetStringWithDefault("claimableTimespan");
			tutorialOnActivate = aQuest.GetStringWithDefault("tutorialOnActivate");
			tutorialOnComplete = aQuest.GetStringWithDefault("tutorialOnComplete");

			syncClientState = false;
			string syncClientStateStr = aQuest.GetStringWithDefault("syncClientState");
			if( syncClientStateStr != null ) {
				if( syncClientStateStr == "1" || syncClientStateStr.ToLower() == "yes" || syncClientStateStr.ToLower() == "true" ) {
					syncClientState = true;
				}
			}

			autoShowIntroConvo = false;
			string autoShowIntroConvoStr = aQuest.GetStringWithDefault( "autoShowIntroConvo" );
			// The intro conversation is only auto-shown when one is actually set, whatever the
			// flag column says.
			if( !questIntroConvo.IsNullOrEmpty() && autoShowIntroConvoStr != null ) {
				if( autoShowIntroConvoStr == "1" || autoShowIntroConvoStr.ToLower() == "yes" || autoShowIntroConvoStr.ToLower() == "true" ) {
					autoShowIntroConvo = true;
				}
			}

			autoShowQuestInfo = false;
			string autoShowQuestInfoStr = aQuest.GetStringWithDefault( "autoShowQuestInfo" );
			if( autoShowQuestInfoStr != null ) {
				if( autoShowQuestInfoStr == "1" || autoShowQuestInfoStr.ToLower() == "yes" || autoShowQuestInfoStr.ToLower() == "true" ) {
					autoShowQuestInfo = true;
				}
			}

			string accountXpRewardStr = aQuest.GetStringWithDefault( "accountXpReward" );
			if( !int.TryParse( accountXpRewardStr, out questAccountXpReward ) ) {
				questAccountXpReward = 0;
			}
			
			//parse up to 3 reward items
			for( int i=1; i<=3; i++ ) {
				// Reads rewardItem1/rewardAmt1 through rewardItem3/rewardAmt3. A pair is added
				// only when both columns have text, and column order is kept: with pairs 1 and 3
				// filled and pair 2 blank, the list holds two entries.
				string rewardItemName = aQuest.GetStringWithDefault( "rewardItem" + i.ToString() );
				string rewardItemAmount = aQuest.GetStringWithDefault( "rewardAmt" + i.ToString() );
				if( rewardItemName != null && rewardItemName != string.Empty && rewardItemAmount != null && rewardItemAmount != string.Empty ) {
					QuestRewardItem questReward = new QuestRewardItem();
					questReward.name = rewardItemName;
					// int.Parse throws on non-numeric amount text, unlike the TryParse fallbacks
					// above.
					questReward.amount = int.Parse( rewardItemAmount );
					questRewardItems.Add( questReward );
				}
			}

			
			
		}

		/// <summary>
		/// Starts in 1970 so the first IsActiveForTimespan call always computes a fresh result.
		/// </summary>
		private System.DateTime nextTimespanCheckTime = new System.DateTime( 1970, 1, 1 );
		private static System.TimeSpan timeBetweenTimespanChecks = new System.TimeSpan( 0, 1, 0 );
		/// <summary>
		/// Last computed answer, returned between recomputations.
		/// </summary>
		private bool isWithinTimespan_cached;

		/// <summary>
		/// Main and side quests are the story quests.
		/// </summary>
		public bool IsStoryQuest() {
			return(
				this.questType == "main" ||
				this.questType == "side"
				);
		}

		public bool IsClientQuest() {
			return this.questType == "client";
			
		}

		/// <summary>
		/// Whether an active quest should be considered within its valid timespan/time window, where the quest is invalidated if outside this window.
		/// </summary>
		public bool IsActiveForTimespan() {
			System.DateTime curTime = ClientTime.CurrentTime();

			// return cached result, if not time to check again
			if( curTime >= this.nextTimespanCheckTime ) {
				// The next check is scheduled before evaluating. A call at 12:00:30 recomputes,
				// and calls up to 12:01:29 return the cached value.
				this.nextTimespanCheckTime = curTime + timeBetweenTimespanChecks;
				bool isWithinTimespan = true;
				
				// if daily quest, wait until activeTimespan starts it
				if( this.questType == "daily" && this.activeTimespan.IsNullOrEmpty() ) {
					// A daily quest with no activeTimespan gets false here instead of going
					// through the span checks.
					return false;
				}
				
				// check inactive tiempspans
				if( !this.inactiveTimespan.IsNullOrEmpty() ) {
					// Spaces are stripped and the list is split on commas, so "a, b" checks "a"
					// and then "b". Each piece is interpreted by
					// GameDataManager.IsTimeWithinTimespan.
					var inactiveSpans = this.inactiveTimespan.Replace(" ", string.Empty); // remove whitespaces
					foreach( var curTimespan in inactiveSpans.Split(',') ) {
						// Any matching inactive span makes the result false, even if an active
						// span also matches, because the active check below is then skipped.
						if( GameDataManager.IsTimeWithinTimespan( curTime, curTimespan ) ) {
							isWithinTimespan = false;
							break;
						}
					}
				}
				
				// check active timespans
				if( isWithinTimespan && !this.activeTimespan.IsNullOrEmpty() ) {
					// When active spans are listed, the quest is in its window only if at least
					// one matches. When none are listed, it stays in its window unless an inactive
					// span matched.
					isWithinTimespan = false;
					var activeSpans = this.activeTimespan.Replace(" ", string.Empty); // remove whitespaces
					foreach( var curTimespan in activeSpans.Split(',') ) {
						if( GameDataManager.IsTimeWithinTimespan( curTime, curTimespan ) ) {
							isWithinTimespan = true;
							break;
						}
					}
				}

				this.isWithinTimespan_cached = isWithinTimespan;
			}
			return this.isWithinTimespan_cached;
		}
	}
}
