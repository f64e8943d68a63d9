/*
 * Runs the hero collection dialog, filling a scroll view with the templates for the selected
 * element tab and marking each as collected or not. On begin it syncs the player's hero
 * collection, parses it into _ownedTemplates, then opens the first tab. The ascended toggle
 * reloads the templates and reconfigures the existing cells, while a tab change recreates all
 * cells. Selecting a cell pushes a summary dialog for that template.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Game;

namespace Assets.Scripts.Game.HeroCollection
{
	public class HeroCollectionDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
	{
		public TabButtonGroup tabGroup;
		public TextMeshProUGUI heroCountText;
		public ScrollViewContentController scrollView;
		public TextMeshProUGUI showAscendedText;
		
		bool _showAscended = false;
		
		List<GameDataManager.HeroCollectionTemplate> _templates = new List<GameDataManager.HeroCollectionTemplate>();
		/// <summary>
		/// Owned template names; every value is true and only the keys are checked.
		/// </summary>
		Dictionary<string, bool> _ownedTemplates = new Dictionary<string, bool>();
	
		public override void BeginScreen()
		{
			heroCountText.text = string.Empty;
			showAscendedText.text = GameDataManager.getLocalizedString("hero_collection_show_ascended");
			
			base.BeginScreen();
			tabGroup.onSelected.AddListener((button)=>
			{
				string tabName = (button as TabButton).tabData;
				SetTab(tabName);
			});
			
			ClientAccountData.LocalPlayer.SyncHeroCollectionInfo((success) => {
				if(success)
				{
					if(ClientAccountData.LocalPlayer.getHeroCollection() != string.Empty)
					{
						string serialed = ClientAccountData.LocalPlayer.getHeroCollection();
						// Drops the first and last characters before splitting on commas, so a
						// 9-character string keeps its middle 7; Dictionary.Add throws if a name
						// appears twice.
						serialed = serialed.Substring(1, serialed.Length-2);
						string[] splits = serialed.Split(',');
						foreach(string split in splits)
						{
							_ownedTemplates.Add(split, true);
						}
					}
				}
				
				// The first tab opens whether or not the sync succeeded, and after a failed sync
				// every hero shows as not collected.
				SetTab(tabGroup.tabButtonList[0].tabData);
			});
		}
		
		public void ToggleShowAscended()
		{
			_showAscended = !_showAscended;
			
			if(_showAscended)
			{
				showAscendedText.text = GameDataManager.getLocalizedString("hero_collection_show_base");
			}
			else
			{
				showAscendedText.text = GameDataManager.getLocalizedString("hero_collection_show_ascended");
			}
			
			// Only existing cells are reconfigured, because the same element yields the same
			// template list and so the same cell count.
			SetTemplates(tabGroup.CurrentlySelectedTabButton.tabData);
			scrollView.ReconfigureAllCells();
		}
		
		private void SetTab( string elementName )
		{
			SetTemplates(elementName);
			scrollView.RecreateAllCells(false, false);
		}
		
		private void SetTemplates( string elementName )
		{
			Character.Element element = Character.elementFromString(elementName);
			_templates = GameDataManager.heroCollectionTemplates[element];
		}

		public int NumberOfCellsInTable()
		{
			return _templates.Count;
		}
		
		public void ConfigureCellForIndex( ScrollViewContentCell cell, int index )
		{
			GameDataManager.HeroCollectionTemplate template = _templates[index];
			HeroCollectionContentCell heroCell = cell as HeroCollectionContentCell;
			heroCell.init(template);

			// In base view a hero is collected if its xmlName is owned. In ascended view its
			// ascended name must be owned, or, when it has no ascended name, its base name.
			if( (!_showAscended && _ownedTemplates.ContainsKey(template.xmlName))
				|| (_showAscended && (_ownedTemplates.ContainsKey(template.ascendedXMLName) || (template.ascendedXMLName.IsNullOrEmpty() && _ownedTemplates.ContainsKey(template.xmlName))))
			)
			{
				heroCell.SetCollected(true, _showAscended);
			}
			else
			{
				heroCell.SetCollected(false, _showAscended);
			}
		}
		
		public void CellSelected( ScrollViewContentCell cell, int index )
		{
			ScreenDirector.Director.PushDialogWithKey( "HeroCollectionHeroInfo" , (sdc)=>
			{
				var hcDialog = sdc as HeroCollectionCharacterSummaryDialog;
				//we send them the element because the index values can be multiple things
				hcDialog.SetElement(_templates[index].element);
				hcDialog.SetCharacter(index, _showAscended, false);
			});
		}
	}
}
