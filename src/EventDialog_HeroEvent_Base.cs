/*
 * Extends the event dialog with hero portraits. Portrait i reads column str(i+1) in the form
 * "xmlName|value". The name is resolved to a hero collection template, and an empty column hides
 * the portrait.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventDialog_HeroEvent_Base : EventDialog
{
	public List<HeroCollectionPortraitContainer> portraits = new List<HeroCollectionPortraitContainer>();

	public override void InitFromData(CSVDataRow data, bool isActiveNow)
	{
		base.InitFromData(data, isActiveNow);
		string xmlName = string.Empty;
		for(int i = 0; i < portraits.Count; i++)
		{
			string collectionString = data.GetStringWithDefault("str" + ( i + 1), string.Empty);
			if(collectionString == string.Empty)
			{
				portraits[i].NullSafeSetActive(false);
				continue;
			}
			string[] collectionArray = collectionString.Split(new char[] {'|'});

			xmlName = collectionArray[0];
			bool isAscended = false;
			// A "_a" suffix marks an ascended hero and is stripped before lookup. For example,
			// "hero_a" gives lookup name "hero" with isAscended true.
			if(xmlName.EndsWith("_a"))
			{
				isAscended = true;
				xmlName = xmlName.Substring(0, xmlName.Length - 2);
			}

			portraits[i].NullSafeSetActive(true);

			// The dictionary indexer throws if no template has that XML name.
			portraits[i].init(GameDataManager.heroCollectionTemplatesByXMLName[xmlName], collectionArray[1], isAscended);
		}
	}
}
