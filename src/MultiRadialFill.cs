/*
 * Drives a stack of radial Image fills. Awake reverses the array once, so index 0 becomes the last
 * Image assigned in the inspector. setFills lays out segments cumulatively, so each fill reaches
 * past the one before it. setFill shows only the first Image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiRadialFill : MonoBehaviour
{
    public Image[] radialFills = null;
    private bool reversed = false;

    private void Awake()
    {
        if(!reversed)
        {
            reversed = true;
            // The flag keeps a second Awake call from flipping the order back.
            Array.Reverse(radialFills);
        }
    }

    public void incrementFills(float amount)
    {
        for(int i = 0;i < radialFills.Length;i++)
        {
            radialFills[i].fillAmount += amount;           
        }
    }

    public void setFill(float amount)
    {
        if(radialFills.Length > 0)
        {
            radialFills[0].fillAmount = amount;
            radialFills[0].NullSafeSetActive(true);
        }
        for(int i = 1;i < radialFills.Length;i++)
        {
            radialFills[i].NullSafeSetActive(false);
        }
    }

    public void setFills(float[] amounts)
    {
        float cumulativeAmount = 0f;
        int i;
        for(i = 0;i < amounts.Length;i++)
        {
            if(i >= radialFills.Length)
            {
                break;
            }
            if (amounts[i] < 0)
            {
                radialFills[i].NullSafeSetActive(false);
            }
            else
            {
                // Example: amounts {0.2, 0.3} give fills of 0.2 and 0.5. A negative amount hides
                // its Image and adds nothing to the running total.
                cumulativeAmount += amounts[i];
                radialFills[i].NullSafeSetActive(true);
                radialFills[i].fillAmount = cumulativeAmount;
            }
        }
        // i continues from where the first loop stopped, so every Image without a matching amount
        // is hidden.
        for (; i < radialFills.Length; i++)
        {
            radialFills[i].NullSafeSetActive(false);
        }
    }
}
