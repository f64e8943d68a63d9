/*
 * One pooled floating text element. Awake records its starting alphas, positions and scale and
 * stops its tweens from playing or dying automatically. Reset restores those recorded values and
 * restarts the tweens, so one instance can be reused many times. The manager calls tick each
 * frame: the text rises, fades once fadeDelay runs out, and sets complete so that the manager can
 * return the prefab to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG;
using DG.Tweening;

/// <summary>
/// An instance of a floatyText that can be seen when attacking, healing, etc.
/// Utilize FloatyTextManager.instance to create instances.
/// </summary>
public class FloatyTextPrefab : MonoBehaviour
{
    // values to customize
    public bool inuse = false;
    public FloatyTextManager.FloatyTextType type;
    /// <summary>
    /// Added to the local y position on every tick call, so the rise speed depends on frame rate
    /// rather than elapsed time.
    /// </summary>
    public float speed = 0.3f;
    /// <summary>
    /// Seconds before fading starts. reset puts it back to 0.7 regardless of the serialized value.
    /// </summary>
    public float fadeDelay = 0.7f;
    public List<TextMeshProUGUI> texts = new List<TextMeshProUGUI>();
    [SerializeField]
    public Image image = null;

    // support
    private RectTransform rt;
    [HideInInspector]
    public float spawnTime;
    [HideInInspector]
    public bool complete;


    /// <summary>
    /// Cache a reference to the RectTransform and keep track of starting properties
    /// </summary>
    public void Awake()
    {
        rt = gameObject.GetComponent<RectTransform>();

        foreach (TextMeshProUGUI t in texts)
        {
            initialAlphas.Add(t.alpha);
        }

        initialPos = transform.localPosition;
        initialScale = transform.localScale;
        if (rt != null)
        {
            rtinitialPos = rt.localPosition;
        }

        animations = gameObject.GetComponents<DOTweenAnimation>();

        foreach( DOTweenAnimation dota in animations )
        {
            // Tweens must not be killed or autoplayed, because Reset restarts them on every reuse.
            dota.autoKill = false;
            dota.autoPlay = false;
            dota.tween.SetAutoKill( false );
        }

        // The image starts hidden and is shown only when setImage gets a bundle and an asset name.
        image.NullSafeSetActive( false );
    }

    private Vector3 initialPos;
    private Vector3 initialScale;
    private Vector3 rtinitialPos;
    private DOTweenAnimation[] animations;
    /// <summary>
    /// Indexed in step with texts, so texts must not change after Awake.
    /// </summary>
    private List<float> initialAlphas = new List<float>();

    /// <summary>
    /// Assigns the arguement text to the first TMP_Text local component
    /// </summary>
    public void setText( string text )
    {
        // Only the first text component is set, so texts needs at least one entry.
        texts[0].text = text;
    }


    /// <summary>
    /// Sets the image on the floaty
    /// </summary>
    public void setImage(string spriteBundle, string assetName)
    {
        // If either name is empty, the image is hidden and nothing is loaded.
        bool validImage = spriteBundle.NonEmpty() && assetName.NonEmpty();
        image.NullSafeSetActive( validImage );
        if( validImage )
        {
            image.SafeSetSpriteAsync( spriteBundle, assetName );
        }
    }
    

    /// <summary>
    /// Restarts animations and resets internal parameters for this floaty.
    /// </summary>
    public void Reset()
    {
        // reset first jumps every tween to its end and restores the recorded values; DORestart
        // then plays the tweens from the start.
        reset();

        foreach ( DOTweenAnimation dota in animations )
        {
            dota.DORestart(false);
        }
    }


    /// <summary>
    /// Resets internal parameters for this floaty.
    /// </summary>
    private void reset()
    {
        try
        {
            fadeDelay = 0.7f;
            complete = false;

            if ( texts.NonNull( ) )
            {
                for ( int i = 0; i < texts.Count; i++ )
                {
                    if ( texts[ i ].IsNull( ) )
                    {
                        throw new Exception( );
                    }

                    texts[ i ].alpha = initialAlphas[ i ];
                    // Sets the renderer alpha back to 1, undoing the CrossFadeAlpha to 0 started
                    // in tick.
                    texts[ i ].canvasRenderer.SetAlpha( 1f );
                }
            }

            if ( transform.NonNull( ) )
            {
                transform.localPosition = initialPos;
                transform.localScale = initialScale;
            }

            if ( rt.NonNull( ) )
            {
                rt.localPosition = rtinitialPos;
            }

            if ( animations.NonNull( ) )
            {
                foreach ( DOTweenAnimation dota in animations )
                {
                    dota.autoKill = false;
                    dota.autoPlay = false;
                    dota.DOComplete( );
                }
            }

            // Missing references are turned into an exception so that the catch logs them with
            // which references were present. Nothing is rethrown, so Reset still restarts the
            // tweens.
            if ( texts.IsNull( ) || transform.IsNull( ) || rt.IsNull( ) || animations.IsNull( ) )
            {
                throw new Exception( );
            }
        }
        catch ( Exception e )
        {
            RxLog.Error("Error in FloatyTextPrefab's reset( )", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "stackTrace", e.StackTrace }, { "message", e.Message }, { "source", e.Source },
                { "non-null: animations", animations.NonNull( ) + string.Empty }, { "non-null: texts", texts.NonNull( ) + string.Empty },
                { "non-null: transform", transform.NonNull( ) + string.Empty }
            });
        }
    }


    /// <summary>
    /// Called to play out floaty text sequencing
    /// </summary>
    public void tick(float amt)
    {
        if (rt == null)
        {
            complete = true;
            return;
        }

        // Assumes one call per frame, so the rise accumulates per call rather than per second.
        rt.localPosition += new Vector3(0, speed, 0);

        fadeDelay -= amt;

        // fadeDelay doubles as a phase marker. When it first drops below 0, it jumps to -1000 and
        // a 0.5 second fade starts. It then keeps decreasing, and complete is set below -1002,
        // about 2 seconds later. With the default 0.7, a floaty therefore lives roughly 2.7
        // seconds.
        if (fadeDelay < 0 && fadeDelay > -1000)
        {
            fadeDelay = -1000;

            foreach (TextMeshProUGUI text in texts)
            {
                text.CrossFadeAlpha(0, .5f, false);
            }
        }
        else if (fadeDelay < -1002)
        {
            complete = true;
        }
    }

    /// <summary>
    /// Reparents rectrTransform and moves it to a new location
    /// </summary>
    public void attachToGameObject(GameObject newParent, Vector3 localOffset)
    {
        // The offset is set before reparenting, and SetParent without keeping world position
        // preserves it as the local position under the new parent.
        rt.localPosition = localOffset;
        transform.localScale = Vector3.one;
        transform.SetParent( newParent.transform, false );
    }
}
