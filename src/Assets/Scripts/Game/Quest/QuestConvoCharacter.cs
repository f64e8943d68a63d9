/*
 * Drives one character in a quest conversation. Start turns off autoplay and autokill on the
 * DOTweenAnimation components of the character and of its speech bubble, so their tweens stay
 * alive and run only when this class calls them. Show activates the character with the bubble
 * hidden. Speak reveals the bubble, restarts its tweens and sets the spoken text. Both can also
 * play a named animation through playAnim, which searches the character's own tweens first; if
 * none matches, it calls CloneAnimsFromPrefab on a DOTweenAdditions component once and searches
 * again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.Scripts.Game.Quest {
    [System.Serializable]
    public class QuestConvoCharacter : MonoBehaviour {
        [Tooltip("Name of the quest giver, used in QuestConvo.csv.  Name should not include 'left' or 'right'.")]
        public string characterName;
        public Image speechBubble;
        public TextMeshProUGUI spokenText;
        /// <summary>
        /// Set true before CloneAnimsFromPrefab runs, so the clone happens at most once per
        /// character, even when the id is still not found afterwards.
        /// </summary>
        bool hasClonedAnimPrefabAnims = false;

        private void Start()
        {
            // make sure they dont start running
            foreach ( DOTweenAnimation doTweenAnim in this.gameObject.GetComponents<DOTweenAnimation>() ) {
                // autoKill off keeps each tween alive after it finishes, so later DOPlay calls can
                // replay it.
                doTweenAnim.autoPlay = false;
                doTweenAnim.autoKill = false;
            }
            if (speechBubble != null)
            {
                foreach ( DOTweenAnimation doTweenAnim in speechBubble.gameObject.GetComponents<DOTweenAnimation>() ) {
                    doTweenAnim.autoPlay = false;
                    doTweenAnim.autoKill = false;
                }
            }
        }

        public void Show( string withAnimID = null ) {
            this.gameObject.SetActive(true);
            if (speechBubble != null)
            {
                // The bubble always starts hidden after Show; only Speak makes it visible.
                speechBubble.gameObject.SetActive(false);
            }

            if( !withAnimID.IsNullOrEmpty() ) {
                playAnim( withAnimID );
            }
        }

        public void Speak( string textToShow, string withAnimID = null ) {
            if ( speechBubble != null ) {
                speechBubble.gameObject.SetActive( true );
                foreach ( DOTweenAnimation doTweenAnim in speechBubble.gameObject.GetComponents<DOTweenAnimation>() ) {
                    // Rewinding first restarts the bubble's tween from its start on every line,
                    // instead of leaving it at its finished end state.
                    doTweenAnim.DORewind();
                    doTweenAnim.DOPlay();
                }
            }
            if ( spokenText != null ) {
                spokenText.text = textToShow;
            }

            if( !withAnimID.IsNullOrEmpty() ) {
                playAnim( withAnimID );
            }
        }

        public void Hide() {
            this.gameObject.SetActive( false );
        }

        private bool playAnim( string animID ) {
            bool didPlay = false;

            if( !animID.IsNullOrEmpty() ) {
                foreach ( DOTweenAnimation doTweenAnim in this.gameObject.GetComponents<DOTweenAnimation>() ) {
                    if ( doTweenAnim.id == animID ) {
                        // DOPlayAllById plays every tween carrying this id, not just the matched
                        // component; the loop only confirms that one exists before the first
                        // break.
                        doTweenAnim.DOPlayAllById( animID );
                        didPlay = true;
                        break;
                    }
                }
            }

            if ( !didPlay ) {
                DOTweenAdditions objAnimsComp = this.gameObject.GetComponent<DOTweenAdditions>();
                if ( objAnimsComp != null && objAnimsComp.animPrefab != null ) {
                    // first time, lets clone every animation in the prefabs list to the instance this type refers to
                    if ( !hasClonedAnimPrefabAnims ) {
                        hasClonedAnimPrefabAnims = true;
                        // Only reached when the first search failed and a prefab is assigned; the
                        // second search below sees any components this call adds.
                        objAnimsComp.CloneAnimsFromPrefab();
                    }

                    foreach ( DOTweenAnimation doTweenAnim in this.gameObject.GetComponents<DOTweenAnimation>() ) {
                        if ( doTweenAnim.id == animID ) {
                            doTweenAnim.DOPlayAllById( animID );
                            didPlay = true;
                            break;
                        }
                    }
                }
            }

            // False when no tween with the id was found in either search; Show and Speak ignore
            // this value.
            return didPlay;
        }
    }
}
