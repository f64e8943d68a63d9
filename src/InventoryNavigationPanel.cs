/*
 * Slides a UI panel up from its starting position by up to its height minus its text's height,
 * easing toward a target visibility fraction each frame. Start records the starting anchored
 * position and that travel distance. Hide, Unhide, SetScrollVisibility and a click on the panel
 * set the target, and Update moves the panel toward it at 5 visibility units per second. A click
 * also fires SetNavPanelClickedEvent.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryNavigationPanel : MonoBehaviour
{
    public TextMeshProUGUI panelText;

    [HideInInspector]
    public Button showPanelButton;

    private bool initialPosSet = false;
    private Vector2 initialPos = Vector2.zero;

    private float panelHeight = 0f;
    private float panelTextHeight = 0f;
    /// <summary>
    /// For example, a panel 200 high with text 40 high travels 160 units between visibility 1 and
    /// 0.
    /// </summary>
    private float maxScrollAmount = 0f;

    /// <summary>
    /// A value of 1 puts the panel at initialPos; 0 puts it maxScrollAmount above that.
    /// </summary>
    private float scrollVisibilityTarget = 1.0f;
    private const float scrollBackTime = 0.5f;
    private const float scrollFullSpeed = 0.2f;

    void Start()
    {
        showPanelButton = gameObject.GetComponent<Button>();
        if (showPanelButton != null)
        {
            showPanelButton.onClick.AddListener(onShowPanelButtonClicked);
        }

        if (!initialPosSet)
        {
            RectTransform rt = gameObject.GetComponent<RectTransform>();
            if (rt != null)
            {
                initialPos = rt.anchoredPosition;
                initialPosSet = true;

                panelHeight = rt.rect.height;
                if (panelText != null)
                {
                    RectTransform rtText = panelText.gameObject.GetComponent<RectTransform>();
                    if (rtText != null) 
                    { 
                        panelTextHeight = rtText.rect.height;
                    }
                }
                maxScrollAmount = panelHeight - panelTextHeight;
            }
        }

        if (initialPos != Vector2.zero)
        {
            RectTransform rt = gameObject.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.anchoredPosition = initialPos;
            }
        }
    }

    public void SetScrollVisibility(float pct)
    {
        // Clamped because internalSetScrollVisibility ignores values outside 0 to 1.
        pct = Mathf.Clamp(pct, 0f, 1f);
        scrollVisibilityTarget = pct;
    }

    public void Hide()
    {
        scrollVisibilityTarget = 0.0f;
    }
    public void Unhide()
    {
        scrollVisibilityTarget = 1.0f;
    }

    public float GetVisibilityPct()
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        if (rt != null)
        {
            Vector2 pos = rt.anchoredPosition;
            float diff = pos.y - initialPos.y;
            // This is the inverse of internalSetScrollVisibility: an offset of 40 out of a travel
            // of 160 gives 0.75.
            float pct = 1.0f - (diff / maxScrollAmount);
            return pct;
        }

        return 0.0f;
    }

    private void internalSetScrollVisibility(float pct)
    {
        // Values outside this range leave the position unchanged.
        if (pct >= 0.0f && pct <= 1.0f)
        {
            float y = (1.0f - pct) * maxScrollAmount;
            Vector2 newPos = new Vector2(initialPos.x, initialPos.y + y);

            RectTransform rt = gameObject.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.anchoredPosition = newPos;
            }
        }
    }

    private void onShowPanelButtonClicked()
    {
        scrollVisibilityTarget = 1.0f;
        EventManager.fire(new SetNavPanelClickedEvent());
    }

    void Update()
    {
        float dt = Time.deltaTime;
        RectTransform rt = gameObject.GetComponent<RectTransform>();

        if (rt != null)
        {
            Vector2 pos = rt.anchoredPosition;
            float diff = pos.y - initialPos.y;
            float pct = 1.0f - (diff / maxScrollAmount);

            if (pct != scrollVisibilityTarget)
            {
                // Gives +1 when the panel must show more and -1 when it must hide.
                float dir = (scrollVisibilityTarget - pct) / Math.Abs(scrollVisibilityTarget - pct);

                float scrollBackTimeAmount = scrollVisibilityTarget - pct;
                // The largest step this frame is 5 per second times deltaTime, about 0.083 at 60
                // frames per second.
                float scrollBackMax = dir * 5.0f * dt;

                float scrollDelta = scrollBackMax;

                // The last step lands exactly on the target, so the inequality check stops
                // movement. For example, at 0.95 with a target of 1, a step of 0.083 is cut to
                // 0.05.
                if (Math.Abs(scrollDelta) > Math.Abs(scrollBackTimeAmount))
                {
                    scrollDelta = scrollVisibilityTarget - pct;
                }

                pct += scrollDelta;
                internalSetScrollVisibility(pct);
            }
        }
    }
}
