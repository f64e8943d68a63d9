/*
 * Base controller for screens where the player picks a team before a mission. Initialize stores
 * the mission and result delegate, shows the item-drop and tips buttons only when their data keys
 * exist, and fills currentTeam with one empty slot per team member. Subclasses fill those slots
 * through toggleCharacter and portrait clicks. LoadEnemyData builds the last stage's enemies into
 * the bsu portraits, and the two leader-panel methods read currentTeam and bsu to show crown
 * synergy. LaunchMission packs the filled slots into a MissionLaunchScreenResult for the stored
 * delegate; CheckCurrencyAndGo runs an action only once the needed currency is on hand or bought.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.MissionLaunch
{
	public abstract class MissionLaunchBaseScreenController : ScreenController
	{
		public override void BeginScreen () {}

		public override void EndScreen () {}

		[RequiredForScreen]
		[SerializeField]
		protected TextMeshProUGUI titleText = null;

		[RequiredForScreen]
		[SerializeField]
		protected Button confirmButton = null;
	
		[RequiredForScreen]
		[SerializeField]
		protected CharacterChooserScrollViewController _characterChooser;
	
		/// <summary>
		/// Set by Initialize and invoked by LaunchMission, so Initialize must run before a launch.
		/// </summary>
		protected MissionLaunchScreenResultDelegate _result;
		protected ClientAccountData.BusyContext		_busyContext = ClientAccountData.BusyContext.RiftExploreMission;

		[SerializeField]
		protected LeaderAbilityTabControl			_enemyLeaderPanel = null;

		[SerializeField]
		protected GameObject			bst = null;

		protected MissionXML 						_missionXML = null;
		string 										_itemDropsKey = null;
		string 										_missionHelpKey = null;

		[SerializeField]
		protected LeaderAbilityTabControl			_leaderPanel = null;
		/// <summary>
		/// One entry per team slot, in slot order; empty slots stay null and are skipped when
		/// launching and when computing synergy.
		/// </summary>
		public List<Character> 						currentTeam = new List<Character>();
		protected List<int> 						lastStageAttackOrder;

		[SerializeField]
		private Button								itemDropsButton = null;

		[SerializeField]
		private Button								tipsButton = null;

		/// <summary>
		/// Wires each non-null portrait button to clickedPlayerPortrait. The lambda captures the
		/// container, so each button reports the portrait it belongs to.
		/// </summary>
		protected virtual void ConfigureCharacterPortraitContainerCallbacks(List<CharacterPortraitContainer_Clickable_MissionLaunch> containers) {
			foreach(CharacterPortraitContainer_Clickable_MissionLaunch cpc in containers) {		
				if(cpc.NonNull())  {
					var cpcTemp = cpc;
					cpc.button.onClick.AddListener(() => { this.clickedPlayerPortrait(cpcTemp); });
				}
			}
		}

		public void Initialize(
			MissionType 							type,
			ClientAccountData.BusyContext 			context,
			MissionXML 								missionXML,
			string 									itemDropsKey,
			string 									missionHelpKey,
			int 									nodeLevel,
			List<RxGukey> 							initialIDs,
			MissionLaunchScreenResultDelegate 		result) 
		{

			this._result = result;
			this._busyContext = context;
			this._missionXML = missionXML;
			this._itemDropsKey = itemDropsKey;
			this._missionHelpKey = missionHelpKey;

			if(this.itemDropsButton != null) {
				// The button is shown only when a key is given and matching drop data exists;
				// otherwise it is hidden but still gets its click listener.
				if(itemDropsKey != null && GameDataManager.itemDropsData.ContainsKey(itemDropsKey)) {
					this.itemDropsButton.gameObject.SetActive(true);
				} else {
					this.itemDropsButton.gameObject.SetActive(false);
				}

				this.itemDropsButton.onClick.AddListener(this.onItemDropsButtonClicked);
			}

			if(this.tipsButton != null) {
				if(missionHelpKey != null && GameDataManager.missionHelpData.ContainsKey(missionHelpKey)) {
					this.tipsButton.gameObject.SetActive(true);
				} else {
					this.tipsButton.gameObject.SetActive(false);
				}
			}
	
			// Resets the team to TeamSize null slots, e.g. TeamSize 4 gives [null, null, null,
			// null], so slot indices stay stable as heroes are placed.
			this.currentTeam.Clear();
	
			for(int i = 0; i < _missionXML.TeamSize; i++) {
				this.currentTeam.Add(null);
			}
		}

		private void onItemDropsButtonClicked() {
			ScreenDirector.Director.PushDialogWithKey("ItemDrops",
				(ScreenDialogController controller) => {
					ItemDropsDialogController drops = controller as ItemDropsDialogController;
					drops.SetRowKey(this._itemDropsKey);
				}
			);
		}

		/// <summary>
		/// Subclasses implement the launch requirements and report the chosen airship through the
		/// callback.
		/// </summary>
		protected abstract void CheckRequirements(CheckRequirementsResultDelegate callback);

		protected delegate void CheckRequirementsResultDelegate(RxGukey airshipId);

		protected abstract void toggleCharacter(Character c, bool selected);
		
		/// <summary>
		/// Removing a hero from a slot both deselects it in the chooser and lets the subclass
		/// update its own team state.
		/// </summary>
		protected virtual void clickedPlayerPortrait(CharacterPortraitContainer_Clickable_MissionLaunch ppc) {
			if(ppc.character != null) {
				this._characterChooser.DeselectCharacter(ppc.character);
				this.toggleCharacter(ppc.character, false);
			}
		}

		/// <summary>
		/// Names the game-definition keys, currency key and localization keys used to check one
		/// currency and offer a gem refill for it.
		/// </summary>
		public struct CurrencyCheckVariables {
			public string currencyKey;
			public string currencyCostGD;
			public long currencyCostDefault;
			public string refillEnabledGD;
			public string gemCostPerCurrencyGD;
			public string titleLoc;
			public string messageLoc;
			public string purchaseErrorLoc;
			public string errMessage;
			public string contextualStoreEnabledGD;

			public long GetCurrencyCost() {
				return GameDataManager.gameDefs.GetLongWithDefault(this.currencyCostGD, this.currencyCostDefault);
			}

			public long GetCurrentCurrency() {
				return ClientAccountData.LocalPlayer.currency.getCurrency(this.currencyKey);
			}

			public bool RefillEnabled() {
				return GameDataManager.gameDefs.GetBool(this.refillEnabledGD, true);
			}

			public int GetMaxCurrency() {
				return ClientAccountData.LocalPlayer.GetMaxForCurrency(this.currencyKey);
			}

			public float GetGemCostPerCurrency() {
				return GameDataManager.gameDefs.GetFloat(this.gemCostPerCurrencyGD, 0);
			}

			/// <summary>
			/// Counts up to the maximum, not up to the cost: max 100 and current 40 gives 60. The
			/// current amount is narrowed from long to int.
			/// </summary>
			public int GetMissingCurrency() {
				return this.GetMaxCurrency() - (int)this.GetCurrentCurrency();
			}

			/// <summary>
			/// Rounds the per-unit gem price times the missing amount, e.g. 0.5 × 60 = 30 gems.
			/// </summary>
			public int GetGemCost() {
				return Mathf.RoundToInt(this.GetGemCostPerCurrency() * this.GetMissingCurrency());
			}
		}

		/// <summary>
		/// Calls callback at once when the player has at least the cost. When short and refill is
		/// enabled, a dialog offers to buy the missing currency with gems. Confirming it sends
		/// messageBase, and callback runs only if the request succeeds and the server reports
		/// success. When short and refill is disabled, it opens the contextual store if that is
		/// enabled; otherwise nothing happens and callback is not run.
		/// </summary>
		protected static void CheckCurrencyAndGo(Action callback, Engine.Network.RxNetMessageBase messageBase, CurrencyCheckVariables ccv) {
			long currencyCost = ccv.GetCurrencyCost();
			if(ccv.GetCurrentCurrency() < currencyCost) {
				if(ccv.RefillEnabled()) {
					int missingCurrency = ccv.GetMissingCurrency();
					int gemCost = ccv.GetGemCost();
					string dialogTitle = GameDataManager.getLocalizedString(ccv.titleLoc);
					string currencyTitlePlural = GameDataManager.getLocalizedString(GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural"));
					string dialogBody = GameDataManager.getLocalizedString(ccv.messageLoc, gemCost, currencyTitlePlural);

					BasicDialogPresenter.PresentDefaultBasicDialog(
						dialogTitle,
						dialogBody,
						(BasicDialogController confirmationDialog) => {
							confirmationDialog.onDialogConfirmed.AddListener((a) => {
								CommsManager.Instance.RequestServerResponse<Messages.message.RxServerResponse>(messageBase, new CommsManagerNetMessageResponse<Messages.message.RxServerResponse>(
									(bool success, Messages.message.RxServerResponse response) => {
											// The outer flag reports whether the request
											// completed; a failed request gets the connection
											// error dialog, while a server refusal shows the
											// localized fail reason instead.
											if(success) {
												if(response.success) {
													callback();
												}
												else {
													BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString(ccv.purchaseErrorLoc), GameDataManager.getLocalizedString(response.failReasonStr));
												}
											} else {
												BasicDialogPresenter.PresentBasicConnectionErrorDialog(ccv.errMessage);
											}

										}
								)
								, true , 10);
							});
						}
					);
				}
				else if(GameDataManager.gameDefs.GetBool(ccv.contextualStoreEnabledGD, false)) {
					StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", ccv.currencyKey);
				}
			}
			else {
				callback();
			}
		}

		/// <summary>
		/// Shows the last stage's enemies in the bsu slots, between requesting and releasing the
		/// waiting shield. It runs as a coroutine and yields one frame after each pool-built enemy.
		/// </summary>
		protected virtual IEnumerator LoadEnemyData(int nodeLevel, int enemyRankModifier=1) {
			ScreenDirector.Director.RequestWaitingShield(false);
			int i = 0;
			confirmButton.GetComponentInChildren<TextMeshProUGUI>(true).text = GameDataManager.getLocalizedString("missionlaunch_button_battle");
			titleText.text = GameDataManager.getLocalizedString("missionlaunch_title_battle");
				
			List<string> poolArchetypes = new List<string>();
			List<string> poolFactors = new List<string>();
			// Expands weights into repeated entries: enemies A weight 2 and B weight 1 give [A, A,
			// B]. Factors are lowercased to match the name suffix.
			if(this._missionXML.Pool.Enemies != null) {
				foreach (MissionXML.EnemyWeight ew in this._missionXML.Pool.Enemies){
					for(i = 0; i < ew.Weight; i++) {
						poolArchetypes.Add(ew.BaseCharacter);
					}
				}

				foreach (MissionXML.FactorWeight fw in this._missionXML.Pool.Factors){
					for(i = 0; i < fw.Weight; i++) {
						poolFactors.Add((""+fw.Factor).ToLower());
					}
				}
			}
			int archetypeIndex = 0;
			int factorIndex = 0;

			i = 0;

			string poolTag = string.Empty;
			int 	poolStars = 1;
			int 	poolLevel = 1;
			int		poolRank = 1;

			// Pool values default to 1 with no tag, and the pool rank is raised to at least 1.
			if(!this._missionXML.Pool.IsNull()) {
				poolTag = this._missionXML.Pool.Tag;
				poolStars = this._missionXML.Pool.Stars;
				poolLevel = this._missionXML.Pool.Level;
				poolRank = this._missionXML.Pool.Rank;
				if(poolRank < 1) 
					poolRank = 1;
			}

			// Only the final stage's enemy list is shown.
			foreach (StageXML.EnemyEntry ee in this._missionXML.Stages[this._missionXML.Stages.Length - 1].Enemies) {
				int 		stars 	= poolStars;
				int 		level 	= poolLevel;
				int			rank 	= poolRank;
				string 		enemyTag = string.Empty;
				if(!ee.Tag.IsNullOrEmpty())
					enemyTag = ee.Tag;

				RxGukey		uniq = new RxGukey();
				if(!ee.HeroGukey.IsNullOrEmpty()) {
					uniq = new RxGukey(ee.HeroGukey);
				}

				Character 	enemy;

				// Pool enemies take archetypes and factors round-robin from the expanded lists.
				// With [A, A, B] and [fire, water], the first three are A_fire, A_water and
				// B_fire, and both indices wrap to 0 when they reach the end. A tag, the enemy's
				// own or else the pool's, replaces stars, level and rank from the node level.
				if(ee.Pool == 1) {
					if(enemyTag == string.Empty)
						enemyTag = poolTag;
					if(enemyTag != string.Empty) {
						MissionInfo.getStarsLevelFromTag(nodeLevel, enemyTag, out stars, out level, out rank);
					}
					enemy = Character.factoryBaseCharacterWithLevel(poolArchetypes[archetypeIndex++] + "_" + poolFactors[factorIndex++], stars, level, ee.Ascended, rank, false, uniq, false);
					yield return null;

					if(archetypeIndex >= poolArchetypes.Count)
						archetypeIndex = 0;
					if(factorIndex >= poolFactors.Count)
						factorIndex = 0;
				}
				else {
					// Fixed enemies use their own values, but a tag replaces stars and level with
					// tag averages while rank stays the entry's. Only here is rank multiplied by
					// enemyRankModifier.
					stars 	= ee.Stars;
					level 	= ee.Level;
					rank 	= ee.Rank;
					if(enemyTag != string.Empty) {
						MissionInfo.getAvgStarsLevelFromTag(nodeLevel, enemyTag, out stars, out level);
					}
					
					enemy = Character.factoryBaseCharacterWithLevel(ee.Character + "_" + ee.Factor.ToString().ToLower(), stars, level, ee.Ascended, rank * enemyRankModifier, false, uniq, false);
				}

				// A failed build skips the enemy without using a slot, so later enemies move up
				// and i counts only placed enemies.
				if(enemy == null)
					continue;

				enemy.artifactEquipped = ee.ArtifactEquippedOnBackingCharacter;
				enemy.SetNodeLevel(nodeLevel);
				enemy.applyNPCStatMods();
				enemy.OwnerGukey = ee.OwnerGukey;
				//if its the first character, set as leader
				if(i == 0) {
					enemy.leader = true;
				}
				bsu[i].gameObject.SetActive(true);
				bsu[i].setCharacter(enemy, enemyRankModifier);
				i++;
			}
			ScreenDirector.Director.ReleaseWaitingShield();
		}

		/// <summary>
		/// Enemy portrait slots, filled in order by LoadEnemyData.
		/// </summary>
		[SerializeField]
		protected List<CharacterPortraitContainer> bsu = new List<CharacterPortraitContainer>();

		/// <summary>
		/// Player heroes go into selectedHeroIDs. Allies go into both selectedHeroIDs and
		/// allyHeroIDs. Other team types and empty slots are left out, and the order follows the
		/// slots.
		/// </summary>
		protected void LaunchMission(RxGukey airshipID) {
			MissionLaunchScreenResult tmpResult = new MissionLaunchScreenResult();
			tmpResult.selectedAirshipID = airshipID;
			tmpResult.lastStageAttackOrder = lastStageAttackOrder;
			foreach(Character c in currentTeam) {
				if(c != null) {
					if(c.teamType == Team.TeamType.Player)
						tmpResult.selectedHeroIDs.Add(c.uniqueID);
					else if(c.teamType == Team.TeamType.Ally) {
						tmpResult.selectedHeroIDs.Add(c.uniqueID);
						tmpResult.allyHeroIDs.Add(c.uniqueID);
					}
				}
			}

			// Stores the same list object as the result's selectedHeroIDs.
			ClientAccountData.LocalPlayer.lastTeamUsed = tmpResult.selectedHeroIDs;
			tmpResult.visualize = true;
			// confirmed is never changed here, so the delegate receives its default of true.
			this._result(tmpResult.confirmed, tmpResult);
		}

		public void setTitle(string localizedTitle) {
			// A null or empty title keeps the current text.
			if(!localizedTitle.IsNullOrEmpty())
				this.titleText.text = localizedTitle;
		}

		/// <summary>
		/// Passed through unchanged to the launch result by LaunchMission.
		/// </summary>
		public void setInitialAttackOrder(List<int> order) {
			this.lastStageAttackOrder = order;
		}

		public void displayMissionHelp() {
			ScreenDirector.Director.PushDialogWithKey("MissionHelp",
				(ScreenDialogController controller) => {
					MissionHelpDialogController missionHelp = controller as MissionHelpDialogController;
					missionHelp.Init(this._missionHelpKey);
				}
			);
		}

		/// <summary>
		/// Synergy comes from the leader in slot 0. Every later member whose crown has the same
		/// ability key adds that crown's level. With a leader crown X and members holding X at
		/// level 3, Y, and X at level 5, the list is [3, 5]. With no leader or no leader crown, the
		/// list is empty and the panel still gets the possibly null leader.
		/// </summary>
		protected virtual void updateLeaderPanel() {
			List<int> synergyBonusLevels = new List<int>(); 
			Character first = currentTeam.Count > 0 ? currentTeam[0] : null;
			if(first != null) {
				Equipment firstCrown = first.getEquipmentInSlot(Messages.equipment.RxEquipment_SlotType.crown);
				if(firstCrown != null) {
					for(int i = 1; i < currentTeam.Count; i++) {
						Character curr = currentTeam[i];
						if(curr != null) {
							Equipment currCrown = curr.getEquipmentInSlot(Messages.equipment.RxEquipment_SlotType.crown);
							if(currCrown != null && currCrown.abilityKey == firstCrown.abilityKey) {
								synergyBonusLevels.Add(currCrown.level); 
							}
						}
					}
				}
			}

			if(this._leaderPanel != null)
				this._leaderPanel.setCharacter(first, synergyBonusLevels);
		}

		/// <summary>
		/// Same crown synergy rule as updateLeaderPanel, applied to the enemy portraits in bsu.
		/// </summary>
		protected virtual void updateOpponentLeaderPanel() {
			List<int>	synergyBonusLevels = new List<int>(); 
			Character 	first = bsu.Count > 0 ? bsu[0].character : null;
			if(first != null) {
				Equipment	firstCrown = first.getEquipmentInSlot(Messages.equipment.RxEquipment_SlotType.crown);
				if(firstCrown != null) {
					for(int i = 1; i < bsu.Count; i++) {
						Character curr = bsu[i].character;
						if(curr != null) {
							Equipment currCrown = curr.getEquipmentInSlot(Messages.equipment.RxEquipment_SlotType.crown);
							if(currCrown != null && currCrown.abilityKey == firstCrown.abilityKey) {
								synergyBonusLevels.Add(currCrown.level); 
							}
						}
					}
				}
			}

			if(this._enemyLeaderPanel != null)
				this._enemyLeaderPanel.setCharacter(first, synergyBonusLevels);
		}
	}
}
