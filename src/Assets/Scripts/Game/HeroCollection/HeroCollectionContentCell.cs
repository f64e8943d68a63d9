/*
 * Shows one hero slot in the collection grid. init stores the template, sets star colors, hides
 * the portrait and stars, and shows the coming-soon marker until the hero's release check passes.
 * SetCollected then reveals the portrait and stars. It tints the portrait white when collected and
 * disabledColor otherwise, and switches to the ascended sprite and HighRank stars when ascended is
 * requested and the template has an ascended name.
 */
using UnityEngine;
using System;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;

namespace Assets.Scripts.Game.HeroCollection
{
	public class HeroCollectionContentCell : ScrollViewContentCell
	{
		public GameDataManager.HeroCollectionTemplate template;
		public Image heroImage;
		public StarRankWidget starWidget;
		public StarRankWidget2 starWidget2;
		public Color disabledColor;
		public GameObject comingSoonContainer;
	
		protected override void Awake()
		{
			base.Awake();
		}
		
		public void init(GameDataManager.HeroCollectionTemplate template)
		{
			this.template = template;
			
			// Templates with a non-empty ascended name get Normal star color and others LowRank;
			// SetCollected may later change this to HighRank.
			if(template.ascendedXMLName != string.Empty)
			{
				if(starWidget != null)
				{
					starWidget.SetStars(template.natStars, 1, StarRankWidgetColor.Normal);
				}
				if(starWidget2 != null)
				{
					starWidget2.SetStars(template.natStars, 1, StarRankWidgetColor.Normal);
				}
			}
			else
			{
				if(starWidget != null)
				{
					starWidget.SetStars(template.natStars, 1, StarRankWidgetColor.LowRank);
				}
				if(starWidget2 != null)
				{
					starWidget2.SetStars(template.natStars, 1, StarRankWidgetColor.LowRank);
				}
			}
			
			// These stay hidden until SetCollected turns them back on, so init must be followed by
			// SetCollected for them to appear.
			heroImage.NullSafeSetActive(false);
			starWidget.NullSafeSetActive(false);
			
			var templateData = GameDataManager.heroData[template.xmlName];
			var releasedTimespanStart = templateData.GetStringWithDefault("releasedTimespanStartOrBool", "false");
			// The stored value may be a timespan start or a boolean; when it is absent the string
			// "false" is passed.
			var releasedTimespanStartBool = ClientAccountData.IsAfterOrAtEarliestTimespanStartOrBoolean(releasedTimespanStart);
			
			comingSoonContainer.NullSafeSetActive(!releasedTimespanStartBool);
		}
		
		public void SetCollected( bool collected, bool ascended )
		{
			heroImage.NullSafeSetActive(true);
			starWidget.NullSafeSetActive(true);
			
			Color heroColor = disabledColor;
			if(collected)
			{
				heroColor = Color.white;
			}
			
			// Both this sprite choice and the HighRank stars below need ascended requested and a
			// non-empty ascendedXMLName; otherwise the base bundleName sprite is used and init's
			// star colors stay.
			if(ascended && !template.ascendedXMLName.IsNullOrEmpty())
			{
				heroImage.SafeSetSpriteAsync("atlas-avatars", template.ascendedBundleName.ToLower(), new Vector2(0.5f, 0.5f), heroColor , false);
			}
			else
			{
				heroImage.SafeSetSpriteAsync("atlas-avatars", template.bundleName.ToLower() , new Vector2(0.5f, 0.5f), heroColor , false);
			}
			
			if(ascended && !template.ascendedXMLName.IsNullOrEmpty())
			{
				if(starWidget != null)
				{
					starWidget.SetStars(template.natStars, 1, StarRankWidgetColor.HighRank);
				}
				if(starWidget2 != null)
				{
					starWidget2.SetStars(template.natStars, 1, StarRankWidgetColor.HighRank);
				}
			}
		}
	}
}
