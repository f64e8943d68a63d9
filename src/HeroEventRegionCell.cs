/*
 * Region list cell for one hero event region. SetView does nothing until SetRegion has stored a
 * region whose key exists in the daily region data. It then sets the title and hero icon, decides
 * from the required hero list whether the region is unlocked, and either lays out the node views
 * or shows a locked message. While the region is unlocked, Update switches every frame between the
 * node list and a raid progress bar, depending on whether the region has a raid task. Both buttons
 * fire the same ViewRaidsEvent for the region.
 */
using System.Collections.Generic;
using Assets.Scripts.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class HeroEventRegionCell : BasicRegionCell
{
	public GameObject progressContainer;
	public Button viewProgressButton;
	public Button completeButton;
	public TextMeshProUGUI progressText;
	public TextMeshProUGUI dropsText;
	public Slider progressSlider;
	private HeroEventRegion region;

	protected override void Awake()
	{
		// Progress UI starts hidden; Update shows it once a raid task exists.
		progressContainer.NullSafeSetActive(false);
		completeButton.onClick.AddListener(delegate
		{
			if (region != null)
			{
				EventManager.fire(new ViewRaidsEvent(region.regionID));
			}
		});
		viewProgressButton.onClick.AddListener(delegate
		{
			if (region != null)
			{
				EventManager.fire(new ViewRaidsEvent(region.regionID));

			}
		});
	}

	public void SetRegion(HeroEventRegion region)
	{
		this.region = region;
		// The region is also stored in the inherited temple region field, so base class code works
		// with the same region.
		_templeRegion = region;
	}

	protected override void SetView()
	{
		
		// A region with no daily data row leaves the cell as it was.
		if (region != null && GameDataManager.dailyRegionsData.ContainsKey(region.regionKey))
		{
			CSVDataRow heroEventRegionData = GameDataManager.dailyRegionsData[region.regionKey];
			CSVDataRow regionData = GameDataManager.regionTypesData[region.regionKey];
			titleText.text = GameDataManager.getLocalizedString(regionData.GetStringWithDefault("title", "Hero Event"));

			var heroImageKey = heroEventRegionData.GetStringWithDefault("awardedHeroIcon", string.Empty);
			if (!heroImageKey.IsNullOrEmpty())
			{
				templeImage.SafeSetSpriteAsync("atlas-avatars", heroImageKey);
			}

			// A region is unlocked when the player owns any one of the required hero types. Only
			// ownership counts here, unlike the busy check done when a node launches.
			_unlocked = false;
			List<Character> heroesOwned = new List<Character>(ClientAccountData.LocalPlayer.getAllHeroes());

			
			var requiredHeroesXMLStr = heroEventRegionData.GetStringWithDefault("requiredHeroes", string.Empty);

			if (!requiredHeroesXMLStr.IsNullOrEmpty())
			{
				var split = requiredHeroesXMLStr.Replace(" ",string.Empty).Split(',');
				statusText.gameObject.SetActive(true);
				string requiredHeroesString = GameDataManager.getLocalizedString("event_requires");
				for (int a = 0; a < split.Length; a++)
				{
					var xmlName = split[a];
					var xmlNameSub = xmlName;
					if (GameDataManager.heroData.ContainsKey(xmlName))
					{
						// Names found in hero data are swapped for their display name key before
						// localisation; unknown names are localised as they stand.
						xmlNameSub = GameDataManager.heroData[xmlName].GetStringWithDefault("heroName");
					}
					requiredHeroesString += GameDataManager.getLocalizedString(xmlNameSub);
					if (a < split.Length - 1 )
					{
						requiredHeroesString += ", ";
					}
					bool found = false;
					for (int i = 0; i < heroesOwned.Count; i++)
					{
						if (heroesOwned[i].baseXMLName == xmlName )
						{
							found = true;
							break;
						}
					}

					if (found)
					{
						_unlocked = true;              
					}			
				}

				// A configured summary string key replaces the built list, which is shown only
				// when no such key is set.
				var heroIconKey = heroEventRegionData.GetStringWithDefault("requiredHeroesString", string.Empty);
				if (!heroIconKey.IsNullOrEmpty())
				{
					statusText.text = GameDataManager.getLocalizedString(heroIconKey);
				}else
				{
					statusText.text = requiredHeroesString;
				}
			}else{
				statusText.gameObject.SetActive(false);
				// With no required heroes, the region is open to everyone and the status line is
				// hidden.
				_unlocked = true;
			}

			if (_unlocked)
			{
				nodesContainer.gameObject.SetActive(true);
				unlockText.gameObject.SetActive(false);
				SetUpNodes();
				
				// An active raid hides the nodes and shows the progress bar instead.
				if (region.raidTask != null)
				{
					nodesContainer.SetActive(false);
					progressContainer.NullSafeSetActive(true);
				}
			}
			else
			{
				nodesContainer.gameObject.SetActive(false);
				progressContainer.NullSafeSetActive(false);
				unlockText.gameObject.SetActive(true);
				unlockText.text = GameDataManager.getLocalizedString("hero_event_heroes_error");
			}
		}       
	}

	/// <summary>
	/// Fills node views by position. Views beyond the node count, or slots holding other node
	/// types, keep their earlier state. The two flags passed are i &lt;= highestNode and i + 1
	/// &lt;= highestNode: with highestNode 2, the first is true for indices 0 to 2 and the second
	/// for 0 and 1.
	/// </summary>
	private void SetUpNodes()
	{
		List<BaseRiftNode> nodeList = region.GetNodes();
		for (int i = 0; i < nodeVisList.Count; i++)
		{
			if (i < nodeList.Count && nodeList[i] is HeroEventNode)
			{
				
				HeroEventNode heroNode = nodeList[i] as HeroEventNode;
				int heroEventEnergyRequired = heroNode.HeroEventEnergyRequired();
				nodeVisList[i].gameObject.SetActive(true);
				nodeVisList[i].SetUp(_parent, nodeList[i], i <= region.highestNode, i + 1 <= region.highestNode, MissionType.HeroEventBattle, "hero_event_energy", heroEventEnergyRequired);
				// The stored index is what TryOpenMissionScreen compares against highestNode to
				// decide whether the node is raidable.
				nodeVisList[i].index = i;
			}
			
		}
	}

	/// <summary>
	/// Polls every frame, so the progress display follows the raid task without relying on events.
	/// </summary>
	private void Update()
	{
		if (region != null && _unlocked)
		{
			if (region.raidTask != null)
			{
				progressContainer.NullSafeSetActive(true);
				nodesContainer.NullSafeSetActive(false);
				difficultiesLabel.NullSafeSetActive(false);

				if (region.raidTask.IsComplete())
				{
					viewProgressButton.NullSafeSetActive(false);
					completeButton.NullSafeSetActive(true);
					progressText.text = "100%";
					progressSlider.value = 1;
				}
				else
				{
					viewProgressButton.NullSafeSetActive(true);
					completeButton.NullSafeSetActive(false);
					float progress = region.raidTask.GetRaidProgress();
					// Progress is a fraction; 0.456 shows as 45% because the cast truncates.
					progressText.text = (int)(progress*100) + "%";
					progressSlider.value = progress;
				}
			}
			else
			{
				progressContainer.NullSafeSetActive(false);
				nodesContainer.NullSafeSetActive(true);
				difficultiesLabel.NullSafeSetActive(true);
			}
		}
	}
}
