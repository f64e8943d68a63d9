/*
 * Fills a fixed set of hero portrait slots from a list of hero names. Awake hides every slot, and
 * Init then shows one slot per name in order. Slots without a name stay hidden, and names beyond
 * the slot count are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Shared
{
    public class RecommendedHeroes : MonoBehaviour
    {
        [SerializeField]
        public List<HeroCollectionPortraitContainer> portraits = new List<HeroCollectionPortraitContainer>(4);

        void Awake()
        {
            foreach(HeroCollectionPortraitContainer portrait in portraits)
            {
                portrait.NullSafeSetActive(false);
            }
        }

        public void Init(List<string> heroNames)
        {
            for(int i = 0;i < portraits.Count;i++)
            {
                if(i < heroNames.Count)
                {
                    // Each name builds the display-name localization ID and is also the key into
                    // the hero template lookup, so both must match the same spelling.
                    string localizationID = "hero_displayname_" + heroNames[i];
                    portraits[i].NullSafeSetActive(true);
                    portraits[i].init(GameDataManager.heroCollectionTemplatesByXMLName[heroNames[i]], localizationID, false);
                }
                else
                {
                    portraits[i].NullSafeSetActive(false);
                }
            }
        }
    }
}
