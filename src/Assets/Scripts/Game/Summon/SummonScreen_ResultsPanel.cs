/*
 * Shows summon results. Show hides the OK button and plays the given characters one at a time
 * through the HeroViewer, updating the name, element icon and star rank for each one; only the
 * last character plays the celebrate animation. The viewer is turned on and off along with the
 * panel, and the OK button forwards to whatever confirm callback has been set.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Summon
{
    public class SummonScreen_ResultsPanel : MonoBehaviour
    {
        public Button okButton;

        public TextMeshProUGUI heroNameText;
        public TextMeshProUGUI heroDescText;
        
        public Image heroImage;
        public Image heroFactor;
        public StarRankWidget stars;

        public HeroViewer heroViewer;

        public delegate void OnConfirm();

        private OnConfirm _confirmCallback;

        void Awake()
        {
            okButton.onClick.AddListener(() =>
            {
                if (_confirmCallback.NonNull())
                {
                    _confirmCallback();
                }
            });

			var background = this.gameObject.GetComponent<Image>();
			if (background != null) {
				background.enabled = false;
			}
        }

        public void OnEnable()
        {
            heroViewer.NullSafeSetActive(true);
        }

        public void OnDisable()
        {
            heroViewer.NullSafeSetActive(false);
        }

        public void SetConfirmCallback(OnConfirm callback)
        {
            _confirmCallback = callback;
        }

        public void Show(List<Character> characters)
        {
            this.gameObject.SetActive(true);
            
            okButton.NullSafeSetActive(false);
            var hero = characters[0];
            if (characters.Count > 0)
            {
                heroViewer.setPlayOnCelebrate(false);
                // The coroutine consumes the list, so the caller's list is empty once the sequence
                // finishes.
                StartCoroutine(showHeroesInSequence(characters));
            }
            else
            {
                ShowHero(hero);
                characters.RemoveAt(0);
            }
        }

        /// <summary>
        /// Stops every coroutine on this component, which halts the sequence partway through the
        /// list and leaves the current hero shown.
        /// </summary>
        public void StopShowingHeroesInSequence()
        {
            StopAllCoroutines();
        }

        IEnumerator showHeroesInSequence(List<Character> characters)
        {
            while(characters.Count > 0)
            {
                // Clearing a viewer that already holds a hero with the same xmlName makes the next
                // SetHero start from an empty viewer.
                if (heroViewer.loadedHero != null && (heroViewer.loadedHero.xmlName == characters[0].xmlName))
                {
                    heroViewer.SetHero(null);   // force unload character
                }

                if(characters.Count == 1)   // run mvp anim on last one
                {
                    heroViewer.setPlayOnCelebrate(true);
                }


                ShowHero(characters[0]);
                characters.RemoveAt(0);

                // Waits one frame at a time until the model has loaded, then holds it for one
                // second before moving on; three heroes take at least their load time plus three
                // seconds.
                while(heroViewer.IsLoadingHero)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(1.0f);
            }
        }

        private void ShowHero(Character hero)
        {
            if(heroNameText.NonNull())
                heroNameText.text = hero.localizedName;

            // The element icon's sprite name is "icon" plus the element's string form, loaded from
            // the shared-dynamic set.
            heroFactor.SafeSetSpriteAsync("shared-dynamic", "icon" + hero.element.convertToString());

            if(stars.NonNull())
                stars.SetHero(hero, SpecialStarRanks.None);

            if(heroViewer.NonNull())
                heroViewer.SetHero(hero);
        }

    }
}
