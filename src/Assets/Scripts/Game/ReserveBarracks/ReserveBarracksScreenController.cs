/*
 * Runs the reserve barracks screen, which moves heroes between the active roster and the inactive
 * reserve. BeginScreen waits for the reserve data to load, then registers event listeners, gathers
 * the hero IDs to show as busy, and sets up two chooser lists with their action buttons and count
 * labels. Each button sends an RxHero_ActivateRequest for the current selection after an
 * inventory-capacity check by BuyInventoryCapacityDialogPresenter. Roster-change events rebuild
 * both lists and the counts, and inventory changes refresh only the counts. EndScreen removes the
 * two listeners that BeginScreen added.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.hero;
using Messages.item;

namespace Assets.Scripts.Game.ReserveBarracks
{
  public class ReserveBarracksScreenController : ScreenController
  {
    /// <summary>
    /// activeChooser lists getAllHeroes and marks busy heroes. inactiveChooser lists
    /// getAllInactiveHeroes with no busy set.
    /// </summary>
    [RequiredForScreen]
    public CharacterChooserScrollViewController activeChooser;
    [RequiredForScreen]
    public CharacterChooserScrollViewController inactiveChooser;
    [RequiredForScreen]
    public UnityEngine.UI.Button deactivateButton;
    [RequiredForScreen]
    public UnityEngine.UI.Button activateButton;

    public override void BeginScreen()
    {
      // Logs the counts before forceReserveBarracksLoaded completes, so the inactive figures may
      // predate the load.
      DEBUG_PrintSummary();

      // Everything below runs only once the reserve data is loaded, including listener
      // registration.
      ClientAccountData.LocalPlayer.forceReserveBarracksLoaded(
        () =>
        {
          EventManager.addListener<CharacterRosterChangeMessage>(OnCharacterRosterChangeMessage);
          EventManager.addListener<InventoryDataChangeMessage>(OnInventoryDataChangeMessage);

          // Starts from IDs busy in any context. Team members and the friends representative are
          // then added to it.
          var additionalOccupiedItemIDs =
            ClientAccountData.LocalPlayer.getOccupiedItemIDsByContext(ClientAccountData.BusyContext.Any);

          // Heroes used in teams stay visible but not selectable, so they show up as busy:
          var occupiedHeroes = new HashSet<RxGukey>();
          // A HashSet is used so that a hero who appears in several teams is added only once.
          foreach (var v in ClientAccountData.LocalPlayer.teams.Values)
          {
            foreach (var c in v.getCharacters())
            {
              occupiedHeroes.Add(c.uniqueID);
            }
          }

          foreach (var occupiedItem in occupiedHeroes)
          {
            additionalOccupiedItemIDs.Add(occupiedItem);
          }

          // default(RxGukey) means no representative hero is set, so nothing is added.
          var heroAwaitingInvite = ClientAccountData.LocalPlayer.GetFriendsManager().GetLocalRepresentativeHeroGukey();
          if (heroAwaitingInvite != default(RxGukey))
          {
            additionalOccupiedItemIDs.Add(heroAwaitingInvite);
          }

          // Only the active list receives the busy IDs, because heroes in teams or awaiting an
          // invite are in the active roster.
          activeChooser.Init(
            30,
            ScreenKey,
            (character, selected) =>
            {
              // The button tracks the selection size. Selecting one hero makes Count 1 and shows
              // it; deselecting it makes Count 0 and hides it.
              deactivateButton.NullUnsafeSetActive(activeChooser.SelectedCharacterIDs.Count > 0);
            },
            () =>
            {
              return ClientAccountData.LocalPlayer.getAllHeroes();
            },
            additionalOccupiedItemIDs,
            null, null, 
            false,
            new List<string>()
            {
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_stars"),
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_level"),
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_element"),
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_hero"),
            });

          inactiveChooser.Init(
            30,
            ScreenKey,
            (character, selected) =>
            {
              activateButton.NullUnsafeSetActive(inactiveChooser.SelectedCharacterIDs.Count > 0);
            },
            () =>
            {
              return ClientAccountData.LocalPlayer.getAllInactiveHeroes();
            },
            null, null, null, 
            false,
            new List<string>()
            {
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_stars"),
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_level"),
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_element"),
              GameDataManager.getLocalizedString("panel_character_chooser_sort_by_hero"),
            });

          // Both buttons start hidden because nothing is selected yet.
          deactivateButton.NullUnsafeSetActive(false);
          activateButton.NullUnsafeSetActive(false);

          UpdateChooserHeroCounts();
          
          // Create cells up-front so the player doesn't see blank areas when they scroll 
          // into areas that have not been displayed yet.
          activeChooser.RecreateAllCells();
          inactiveChooser.RecreateAllCells();
        });
    }

    /// <summary>
    /// Writes a line such as "active 12 / 20  inactive 3 / 10", using the inventory limits for Hero
    /// and HeroInactive.
    /// </summary>
    private void DEBUG_PrintSummary()
    {
      var heroesActive = ClientAccountData.LocalPlayer.getHeroesCount();
      var heroesInactive = ClientAccountData.LocalPlayer.getAllInactiveHeroes().Count;
      var inventoryData = ClientAccountData.LocalPlayer.GetInventoryData();
      var inventoryLimitActive = inventoryData.GetInventoryLimit(RxItem_InventoryType.Hero);
      var inventoryLimitReserve = inventoryData.GetInventoryLimit(RxItem_InventoryType.HeroInactive);

      RxLog.Log(string.Format(
        "reserve barracks: active {0} / {1}  inactive {2} / {3}",
        heroesActive,
        inventoryLimitActive,
        heroesInactive,
        inventoryLimitReserve));
    }

    /// <summary>
    /// Matches the two addListener calls made in BeginScreen's load callback.
    /// </summary>
    public override void EndScreen()
    {
      EventManager.removeListener<InventoryDataChangeMessage>(OnInventoryDataChangeMessage);
      EventManager.removeListener<CharacterRosterChangeMessage>(OnCharacterRosterChangeMessage);
    }

    /// <summary>
    /// A roster change can move heroes between the lists, so both lists are rebuilt, not just
    /// relabeled.
    /// </summary>
    private void OnCharacterRosterChangeMessage(CharacterRosterChangeMessage msg)
    {
      activeChooser.RecreateAllCells();
      inactiveChooser.RecreateAllCells();
      UpdateChooserHeroCounts();
    }

    /// <summary>
    /// Inventory changes can alter the limits, so only the count labels need refreshing.
    /// </summary>
    private void OnInventoryDataChangeMessage(InventoryDataChangeMessage message)
    {
      UpdateChooserHeroCounts();
    }

    public void OnDeactivateButtonClicked()
    {
      if (ClientAccountData.LocalPlayer.getAllInactiveHeroes().IsNull())
      {
        RxLog.Warning("missing inactive hero list");
        return;
      }

      var inventoryData = ClientAccountData.LocalPlayer.GetInventoryData();
      if (inventoryData.IsNull())
      {
        RxLog.Warning("missing inventory data");
        return;
      }

      // heroIds is taken straight from the active chooser's selection at click time.
      var req = new RxHero_ActivateRequest
      {
        activate = false,
        heroIds = activeChooser.SelectedCharacterIDs
      };

      int inactiveHeroCount = req.heroIds.Count;
      // The request must leave at least one active hero. For example, with 10 active heroes,
      // selecting 9 proceeds, but selecting all 10 shows the abandoned barracks dialog instead.
      if (inactiveHeroCount < ClientAccountData.LocalPlayer.getHeroesCount())
      {
        // As in OnActivateButtonClicked, the lambda is the path taken when capacity allows. Here
        // it is checked against the reserve inventory for the number of heroes moving in.
        BuyInventoryCapacityDialogPresenter.ConsiderPresentBuyInventoryDialog(
          RxItem_InventoryType.HeroInactive,
          inactiveHeroCount,
          () => {

          CommsManager.Instance.RequestServerResponse<RxHero_ActivateResponse>(req,
            new CommsManagerNetMessageResponse<RxHero_ActivateResponse>((receivedResponse, response) =>
            {
              // receivedResponse false is handled as a timeout. It shows the connection error
              // dialog, which also forces logout by default.
              if (receivedResponse)
              {
                if (response.success)
                {
                  activeChooser.ClearSelectedCharacters();
                  // Recomputed from the cleared selection, which hides the button.
                  deactivateButton.NullUnsafeSetActive(activeChooser.SelectedCharacterIDs.Count > 0);

                  // Only the deactivate path resyncs the hero collection. The inactive list's
                  // cells are reconfigured only when the sync succeeds and the collection is
                  // non-empty.
                  ClientAccountData.LocalPlayer.SyncHeroCollectionInfo((success) =>
                  {
                    if (success && ClientAccountData.LocalPlayer.getHeroCollection() != string.Empty)
                    {
                      inactiveChooser.ReconfigureAllCells();
                    }
                  });
                }
                else
                {
                  RxLog.Error("** deactivate heroes error: " + response.failReasonStr);
                }
              }
              else
              {
                RxLog.Error("** deactivate heroes error: timed out", RxLog.ReportingMethod.LocalOnly);
                BasicDialogPresenter.PresentBasicConnectionErrorDialog();
              }
            }));

          },
          null);
      }
      else
      {
        // Cancel stays hidden here because PresentDefaultBasicDialog defaults showsCancelButton to
        // false.
        BasicDialogPresenter.PresentDefaultBasicDialog(
          GameDataManager.getLocalizedString("abandoned_barracks_title"),
          GameDataManager.getLocalizedString("abandoned_barracks_message"));
      }
    }

    public void OnActivateButtonClicked()
    {
      if (ClientAccountData.LocalPlayer.getAllHeroes().IsNull())
      {
        RxLog.Warning("missing hero list");
        return;
      }

      var inventoryData = ClientAccountData.LocalPlayer.GetInventoryData();
      if (inventoryData.IsNull())
      {
        RxLog.Warning("missing inventory data");
        return;
      }

      var req = new RxHero_ActivateRequest
      {
        activate = true,
        heroIds = inactiveChooser.SelectedCharacterIDs
      };

      // Activation has no minimum-count rule. Only the capacity check against the Hero inventory
      // gates it.
      int activeHeroCount = req.heroIds.Count;
      BuyInventoryCapacityDialogPresenter.ConsiderPresentBuyInventoryDialog(
        RxItem_InventoryType.Hero,
        activeHeroCount,
        // do this when we have enough inventory space:
        () => {
          CommsManager.Instance.RequestServerResponse<RxHero_ActivateResponse>(
            req,
            new CommsManagerNetMessageResponse<RxHero_ActivateResponse>((receivedResponse, response) =>
            {
              if (receivedResponse)
              {
                if (response.success)
                {
                  inactiveChooser.ClearSelectedCharacters();
                  activateButton.NullUnsafeSetActive(inactiveChooser.SelectedCharacterIDs.Count > 0);
                }
                else
                {
                  RxLog.Error("** activate heroes error: " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote);
                }
              }
              else
              {
                RxLog.Error("** activate heroes error: timed out", RxLog.ReportingMethod.LocalOnly);
                BasicDialogPresenter.PresentBasicConnectionErrorDialog();
              }
            })
          );
        },
        null);
    }

    /// <summary>
    /// If the hero list, inactive list or inventory data is missing, the method logs a warning and
    /// leaves both labels unchanged.
    /// </summary>
    private void UpdateChooserHeroCounts()
    {
      if (ClientAccountData.LocalPlayer.getAllHeroes().IsNull())
      {
        RxLog.Warning("missing hero list");
        return;
      }

      if (ClientAccountData.LocalPlayer.getAllInactiveHeroes().IsNull())
      {
        RxLog.Warning("missing inactive hero list");
        return;
      }

      var inventoryData = ClientAccountData.LocalPlayer.GetInventoryData();
      if (inventoryData.IsNull())
      {
        RxLog.Warning("missing inventory data");
        return;
      }

      var heroesCount = ClientAccountData.LocalPlayer.getHeroesCount();
      var heroesMax = inventoryData.GetInventoryLimit(RxItem_InventoryType.Hero);
      var heroesInactiveMax = inventoryData.GetInventoryLimit(RxItem_InventoryType.HeroInactive);

      activeChooser.heroCountText.NullSafeSetActive(true);
      // The localized format receives the active hero count and the Hero inventory limit. The
      // inactive label uses the reserve list size and the HeroInactive limit.
      activeChooser.heroCountText.text = GameDataManager.getLocalizedString("reserve_barracks_hero_count", heroesCount, heroesMax);

      inactiveChooser.heroCountText.NullSafeSetActive(true);
      inactiveChooser.heroCountText.text = GameDataManager.getLocalizedString("reserve_barracks_inactive_hero_count", ClientAccountData.LocalPlayer.getAllInactiveHeroes().Count, heroesInactiveMax);
    }
  }
}
