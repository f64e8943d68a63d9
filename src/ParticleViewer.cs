/*
 * Renders particle systems through a separate camera into an offscreen texture and shows the
 * result in a UI Image. Start finds the camera and instantiates each child particle system of each
 * prefab under this object. Each copy gets this object's layer, a scaled size and the sorting
 * order, and the copies start playing if autoStart is set. Each Update renders the camera into the
 * supplied RenderTexture or a pooled temporary one. It then copies the pixels into a Texture2D,
 * sized on first use, and gives that texture to the Image's canvas renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParticleViewer : MonoBehaviour
{
    [Tooltip("Optional camera to use.  If not specified, a camera in the scene called UIParticlesCamera will be used!  Also, be sure to set the Culling Mask is set to only render the particles!")]
    public Camera particlesCamera;
    [Tooltip("Particles render to this image.  Make sure this image has a material with the desired blend mode!")]
    public Image particlesRenderTargetImage;

    [Tooltip("Optional; if not specified, a temp texture of the size given below will be used.  You should use this though because it prevents memory thrashing.")]
    public RenderTexture tempRenderTextureToUse;

    public List<GameObject> particleSystemPrefabs = new List<GameObject>();

    public Vector3 posOffset = new Vector3(0, 0, 0);
    public int sortingOrder = 15;

    private List<ParticleSystem> particleSystems = new List<ParticleSystem>();
    private Texture2D tempTexture;
    private int tempTextureWidth;
    private int tempTextureHeight;

    public bool autoStart = true;
    public float particleScale = 1.0f;

    [Tooltip("Used if Temp RenderTexture To Use is not specified. This must be a power of 2!")]
    public int renderTextureWidth = 256;

    [Tooltip("Used if Temp RenderTexture To Use is not specified. This must be a power of 2!")]
    public int renderTextureHeight = 256;


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        if (particlesCamera == null)
        {
            // The fallback lookup is by exact object name and runs only once, in Start.
            particlesCamera = GameObject.Find("UIParticlesCamera").GetComponent<Camera>();
        }

        // If either the camera or the Image is missing, nothing is spawned and Update draws
        // nothing. The Image test uses Unity's bool conversion, so a destroyed Image also counts
        // as missing.
        if (particlesCamera != null && particlesRenderTargetImage)
        {
            // These components are turned off so the extra camera does not act as a second audio
            // listener or draw flares and legacy GUI.
            if (particlesCamera.gameObject.GetComponent<FlareLayer>() != null)
            {
                particlesCamera.gameObject.GetComponent<FlareLayer>().enabled = false;
            }
            if (particlesCamera.gameObject.GetComponent<GUILayer>() != null)
            {
                particlesCamera.gameObject.GetComponent<GUILayer>().enabled = false;
            }
            if (particlesCamera.gameObject.GetComponent<AudioListener>() != null)
            {
                particlesCamera.gameObject.GetComponent<AudioListener>().enabled = false;
            }

            Transform parentTransform = this.gameObject.transform;

            foreach (var particlePrefab in particleSystemPrefabs)
            {

                // Only the direct children of each prefab are instantiated. The root's local scale
                // is folded into each copy's scale below.
                Transform rootT = particlePrefab.transform;

                for (int i = 0; i < rootT.childCount; i++)
                {
                    Transform child = rootT.GetChild(i);

                    ParticleSystem prefab = child.gameObject.GetComponent<ParticleSystem>();
                    ParticleSystem newPS = Instantiate(prefab);
                    // The null check skips a child whose copy came back null.
                    if (newPS != null)
                    {
                        newPS.gameObject.transform.SetParent(parentTransform);
                        newPS.transform.localPosition = new Vector3(0, 0, 0);

                        newPS.gameObject.layer = this.gameObject.layer;
                        // Example: particleScale 2 with a prefab root scale of (0.5, 0.5, 1) gives
                        // (1, 1, 2).
                        newPS.transform.localScale = new Vector3(particleScale * rootT.localScale.x, particleScale * rootT.localScale.y, particleScale * rootT.localScale.z);
                        particleSystems.Add(newPS);

                        Renderer renderer = newPS.GetComponent<Renderer>();
                        renderer.sortingOrder = sortingOrder;

                        // GetComponentsInChildren includes newPS itself, hence the inequality
                        // test. Nested systems get particleScale uniformly, without the root's
                        // scale, and are moved to their parent's origin.
                        ParticleSystem[] cpsArray = newPS.gameObject.GetComponentsInChildren<ParticleSystem>();
                        foreach (var cps in cpsArray)
                        {
                            if (cps != newPS)
                            {
                                cps.transform.localScale = new Vector3(particleScale, particleScale, particleScale);
                                cps.transform.localPosition = new Vector3(0, 0, 0);
                                cps.gameObject.layer = this.gameObject.layer;
                                Renderer childRenderer = cps.GetComponent<Renderer>();
                                childRenderer.sortingOrder = sortingOrder;
                            }
                        }
                    }
                }
            }

            if (autoStart)
            {
                foreach (var psys in particleSystems)
                {
                    // Activating first lets Play work even if the prefab child was saved inactive.
                    psys.gameObject.SetActive(true);
                    psys.Play();
                }
            }




        }
    }

    public void StartParticles()
    {
    }

    public void StopParticles()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (particlesCamera != null && particlesRenderTargetImage)
        {
            bool isTempTexture = false;
            if (tempRenderTextureToUse == null)
            {
                // A temporary texture is taken from the pool every frame and returned further down
                // once its pixels are copied.
                particlesCamera.targetTexture = RenderTexture.GetTemporary(renderTextureWidth, renderTextureHeight);
                isTempTexture = true;
            }
            else
            {
                particlesCamera.targetTexture = tempRenderTextureToUse;
            }


            if (particlesCamera.targetTexture != null)
            {
                // The Texture2D size is fixed by the first target texture seen. Later frames read
                // a rectangle of that same size.
                if (tempTexture == null)
                {
                    tempTextureWidth = particlesCamera.targetTexture.width;
                    tempTextureHeight = particlesCamera.targetTexture.height;
                    tempTexture = new Texture2D(tempTextureWidth, tempTextureHeight);
                }

                // Clearing to transparent black leaves alpha zero everywhere except where
                // particles are drawn, so the Image blends only the particles.
                particlesCamera.targetTexture.DiscardContents();
                particlesCamera.clearFlags = CameraClearFlags.SolidColor;
                particlesCamera.backgroundColor = new Color(0, 0, 0, 0);
                particlesCamera.Render();

                // ReadPixels reads from RenderTexture.active, so the target is made active just
                // for the copy and the previous active texture is restored afterwards.
                RenderTexture prevActive = RenderTexture.active;
                RenderTexture.active = particlesCamera.targetTexture;
                tempTexture.ReadPixels(new Rect(0, 0, tempTexture.width, tempTexture.height), 0, 0);
                // Apply uploads the copied pixels so the canvas renderer shows this frame.
                tempTexture.Apply();
                RenderTexture.active = prevActive;

                if (isTempTexture)
                {
                    // Release must come after ReadPixels, because the pooled texture may be reused
                    // once it is returned.
                    RenderTexture.ReleaseTemporary(particlesCamera.targetTexture);
                }

                particlesRenderTargetImage.gameObject.SetActive(true);
                // The texture goes straight to the canvas renderer, not through the Image's
                // sprite.
                particlesRenderTargetImage.canvasRenderer.SetTexture(tempTexture);
            }
        }
    }
}
