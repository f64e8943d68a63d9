using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine.Events;
using Assets.Scripts.Game.Tutorial;
using Assets.Scripts.Game.EquipmentManagement;
using ScreenDirector = Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using ScreenController = Assets.Scripts.Core_Library.Screen_Management.ScreenController;

/// <summary>
/// Hub screen controller; the loaded outpost scene object is static, so it outlives this controller
/// and is shared by every instance.
/// </summary>
public class OutpostScreenController : Assets.Scripts.Core_Library.Screen_Management.ScreenController
{
	#region Screen Required Properties
	// these are special properties--any public scriptable object field annotated with a
	// required_for_screen_attribute will make the director automatically check that the field gets set up
	[Assets.Scripts.Core_Library.Screen_Management.RequiredForScreen]
	public Button SpireButton;
    #endregion Screen Required Properties

    /// <summary>
    /// Null means the outpost prefab is not instantiated yet, or was destroyed by the culling step
    /// and must be loaded again.
    /// </summary>
    private static GameObject _outpostObj;

	public override void BeginScreen()
	{
		base.BeginScreen();
	
        // hide super star summons spire button for now since it's not hooked up to the FE yet.
		RxExtensions.NullSafeSetActive(SpireButton, false);
	}

	public override void ScreenDidAppear()
	{
        // kill any load requests that are still in progress
		StopAllCoroutines();
		// load up the outpost--the callback will actually activate the outpost gameobject when it's loaded
		// the outpost may already be loaded though--in that case we need to activate it manually
		if(NeedsOutpostObjectLoad)
		{
			// The callback runs only after instantiation, which leaves the object inactive, so
			// activation waits until the load completes.
			StartCoroutine(LoadOutpost( delegate{ RxExtensions.NullSafeSetActive(_outpostObj, true); }));
		}
		else
		{
			RxExtensions.NullSafeSetActive(_outpostObj, true);
		}
		
		//trigger dialog only if not in tutorial land! Or a contextual offer is popping
		if (!TutorialManager.Instance.ScriptIsActive() && !ClientAccountData.LocalPlayer.storeManager.HandleContextualOfferScheduled())

        {
           
            // Runs only when no tutorial script is active and no contextual offer was scheduled,
            // so queued dialogs never stack on top of those.
            ClientAccountData.LocalPlayer.timedDialogsManager.TriggerNextDialog("outpost");
        }

	}
	public void testEventDialog()
	{
		EventDialog.SpawnFromData("test_hero", true);
	}
	/// <summary>
	/// Stopping coroutines here means a load still in flight never finishes, so its activation
	/// callback never fires after the screen has gone.
	/// </summary>
	public override void ScreenWillDisappear()
	{		
        // kill any load requests that are still in progress
		StopAllCoroutines();
		
		RxExtensions.NullSafeSetActive(_outpostObj, false);
	}
	
	/// <summary>
	/// True whenever the static object is missing, including after DestroyStaticOutpostBoardObject
	/// has cleared it.
	/// </summary>
	public static bool NeedsOutpostObjectLoad
	{
		get
		{
			return _outpostObj == null;
		}
	}
	/// <summary>
	/// Unknown subscene IDs fall through to the default case and are ignored.
	/// </summary>
	public override void NavigateToSubscene(string subsceneID, string extraData)
	{
		switch(subsceneID)
		{
			case "store":
				StorePresenter.PresentStore("Gem", extraData);
				break;
			case "equipment":
				string screenKey = "Equipment";
				// The setup delegate casts without checking, so if the "Equipment" key yields
				// another controller type, equipmentDialog is null and the next call throws.
				ScreenDirector.Director.PushScreenWithKey(screenKey, delegate(ScreenController controller) {
					EquipmentDialogControllerV2 equipmentDialog = controller as EquipmentDialogControllerV2;
					// extraData must hold the hero ID here, while in the store case it is passed
					// on as store data.
					Character hero = ClientAccountData.LocalPlayer.getHeroByID(new RxGukey(extraData), true);
					equipmentDialog.InitializeEquipmentScreen(hero, Messages.equipment.RxEquipment_SlotType.none);
				});
				break;
			case "barracks":
				screenKey = "Barracks";
				ScreenDirector.Director.PushScreenWithKey(screenKey, delegate(ScreenController controller) {});
				break;
			case "fusion":
				ScreenDirector.Director.PushScreenWithKey("Fusion", delegate(ScreenController controller) {});
				break;
			case "summon":
				ScreenDirector.Director.PushScreenWithKey("Summon", delegate(ScreenController controller) {});
				break;
			case "artifactSummon" :
				ScreenDirector.Director.PushScreenWithKey("ArtifactSummon", delegate(ScreenController controller) {});
				break;
			default:
				break;
		}
	}
		
	public delegate void OnOutpostObjectLoaded();
		
	/// <summary>
	/// Static so the outpost can be loaded without a controller instance; the asset is requested
	/// from the "outpost_prefab" bundle.
	/// </summary>
	public static IEnumerator LoadOutpost(OnOutpostObjectLoaded callback = null)
	{
		AssetBundleLoadAssetOperation loadOperation = AssetBundleManager.LoadAssetAsync("outpost_prefab", "OutpostPrefab2", typeof(GameObject), false);
		yield return loadOperation;

		GameObject prefab = loadOperation.GetAsset<GameObject>();
		
		// The object is left inactive after instantiation; the caller decides when to show it.
		_outpostObj = GameObject.Instantiate(prefab);
		RxExtensions.NullSafeSetActive(_outpostObj, false);
		
		if(callback != null)
		{
			callback();
		}
	}
	#region Culling
	// since we now have this outpost object loading in screen director, it should always be present in the scene while that's the current screen
	// and will work out of the box with screen director for culling, etc.
	public static void DestroyStaticOutpostBoardObject()
	{
		// The object is kept while the outpost is the current screen, so culling never removes the
		// board that is being shown.
		if(_outpostObj != null && ScreenDirector.Director.currentScreen.ScreenKey != "Outpost")
		{
			// bai-bai!
			GameObject.DestroyImmediate(_outpostObj);
			// when we navigate back to the outpost our local object will be null
			// and we'll need to reload from asset bundles.
            _outpostObj = null;
		}
	}
	#endregion Culling

	#region Game Directing
	/// <summary>
	/// Goes through the building's button click rather than pushing the screen directly, so the
	/// button's own listeners run; if the outpost is not loaded, nothing happens.
	/// </summary>
	public void GoToBarracksScreen()
	{
		BuildingControllerV2 barracksBuildingController = findBuildingControllerForBuildingKey("barracks");
		if(barracksBuildingController != null)
		{
			Button barracksButton = barracksBuildingController.gameObject.GetComponent<Button>();
			if(barracksButton != null)
			{
				barracksButton.onClick.Invoke();
			}
		}
	}
	public void GoToFusionScreen()
	{
		BuildingControllerV2 fusionBuildingController = findBuildingControllerForBuildingKey("fusion");
		if(fusionBuildingController != null)
		{
			Button fusionButton = fusionBuildingController.gameObject.GetComponent<Button>();
			if(fusionButton != null)
			{
				fusionButton.onClick.Invoke();
			}
		}
	}
	
	public void GoToSummonScreen()
	{
		BuildingControllerV2 summonBuildingController = findBuildingControllerForBuildingKey("summon");
		if(summonBuildingController != null)
		{
			Button summonButton = summonBuildingController.gameObject.GetComponent<Button>();
			if(summonButton != null)
			{
				summonButton.onClick.Invoke();
			}
		}
	}

	public BuildingControllerV2 GetBarracksBuildingController()
	{
		return findBuildingControllerForBuildingKey("barracks");
	}
	
	public BuildingControllerV2 GetFusionBuildingController()
	{
		return findBuildingControllerForBuildingKey("fusion");
	}
	
	public BuildingControllerV2 GetSummonBuildingController()
	{
		return findBuildingControllerForBuildingKey("summon");
	}
	
	/// <summary>
	/// Returns the first child building whose key matches, or null when there is no match or no
	/// outpost is loaded. Inactive children are skipped by GetComponentsInChildren.
	/// </summary>
	private BuildingControllerV2 findBuildingControllerForBuildingKey(string buildingKey)
	{
		BuildingControllerV2 buildingController = null;
		if(_outpostObj != null)
		{
			BuildingControllerV2[] buildingControllers = _outpostObj.GetComponentsInChildren<BuildingControllerV2>();
			foreach(BuildingControllerV2 buildingCtrl in buildingControllers)
			{
				if(buildingCtrl.buildingKey == buildingKey)
				{
					buildingController = buildingCtrl;
					break;
				}
			}
		}
		return buildingController;
	}
	#endregion Game Directing
}
