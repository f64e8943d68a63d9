/*
 * Shows a connection line between two sides in a guild war and replays its arrow, fade and impact
 * animations whenever the two sides' colors are set. SetColors applies the colors at a fixed alpha
 * to both arrows and the gradient. It then decides which arrows and the impact marker are visible
 * by comparing each color with the default color, and sets how far each arrow travels. Finally it
 * resets the arrows to their first recorded positions and restarts every tween, so each call plays
 * the animation from the beginning.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class GuildWarLineScript : MonoBehaviour {
    public Image arrowLeft;
	public Image arrowRight;
	public Image impactImage;
	public Gradient gradient;

	public DOTweenAnimation arrowLeftAnimation;
    public DOTweenAnimation arrowLeftFadeAnimation;
    public DOTweenAnimation arrowRightAnimation;
    public DOTweenAnimation arrowRightFadeAnimation;
    public DOTweenAnimation impactAnimation;

    public float lineAlpha = 0.8f;

    /// <summary>
    /// World positions of the arrows, recorded on the first SetColors call and restored before each
    /// replay.
    /// </summary>
    private Vector3 _arrowLeftStart = Vector3.zero;
    private Vector3 _arrowRightStart = Vector3.zero;

    public GuildWarLineScript() {
    }

    public void SetColors(Color color1, Color color2, Color defaultColor) {
	    // Vector3.zero means "not yet recorded", so if the left arrow really sits at the world
	    // origin, both positions are re-read on every call.
	    if (_arrowLeftStart == Vector3.zero) {
	        _arrowLeftStart = arrowLeft.transform.position;
	        _arrowRightStart = arrowRight.transform.position;
	    }


        Color newColor1 = color1;
		Color newColor2 = color2;
		// The input colors' own alpha is discarded; both arrows and the gradient always use
		// lineAlpha.
		newColor1.a = lineAlpha;
		newColor2.a = lineAlpha;

		arrowLeft.color = newColor1;
		arrowRight.color = newColor2;
		gradient.setColors (newColor1, newColor2);

		// Identical colors mean there is no contest on this line, so the arrows and impact are
		// hidden and no tween is restarted.
		if (color1 != color2)
		{
		    arrowLeft.gameObject.NullSafeSetActive(color1 != defaultColor);
            arrowRight.gameObject.NullSafeSetActive(color2 != defaultColor);

            RectTransform rTrans = (RectTransform)transform;
		    float maxRadius = rTrans.sizeDelta.x;

			if (color2 != defaultColor)
			{
				// When the far side is also held, the arrows meet near the middle. For example, a
				// width of 200 gives an end offset of 110 instead of the full 200.
				arrowLeftAnimation.endValueV3 = new Vector3 (maxRadius * 0.55f, 0, 0);
			} 
			else 
			{
				arrowLeftAnimation.endValueV3 = new Vector3 (maxRadius, 0, 0);
			}

			if (color1 != defaultColor)
			{
				arrowRightAnimation.endValueV3 = new Vector3 (-maxRadius * 0.55f, 0, 0);
			} 
			else 
			{
				arrowRightAnimation.endValueV3 = new Vector3 (-maxRadius, 0, 0);
			}

			bool impactIsActive = color1 != defaultColor && color2 != defaultColor;
			impactAnimation.gameObject.NullSafeSetActive(impactIsActive);

			// The arrows are put back at their start before ReInitialize, so the rebuilt tweens
			// start from there and not from where the last run ended.
			arrowLeft.transform.position = _arrowLeftStart;
			arrowRight.transform.position = _arrowRightStart;

			arrowLeftAnimation.ReInitialize ();
			arrowRightAnimation.ReInitialize ();
			arrowLeftAnimation.DOPlay ();
			arrowRightAnimation.DOPlay ();

		    arrowLeftFadeAnimation.ReInitialize();
		    arrowRightFadeAnimation.ReInitialize();
		    arrowLeftFadeAnimation.DOPlay();
		    arrowRightFadeAnimation.DOPlay();

            // The impact scale is zeroed before replay so its tween grows it from nothing each
            // time.
            impactAnimation.transform.localScale = Vector3.zero;
		    impactAnimation.ReInitialize();
		    impactAnimation.DOPlay();
		} else
		{
		    arrowLeft.gameObject.NullSafeSetActive(false);
		    arrowRight.gameObject.NullSafeSetActive(false);
		    impactAnimation.gameObject.NullSafeSetActive(false);
		}
    }
}
