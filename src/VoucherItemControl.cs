/*
 * Shows a voucher reward's image, name and stars in a press-and-release control, skipping any part
 * left unassigned. SetData always hides the fragment badge, so SetFragmentData must be called
 * after it to show the badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoucherItemControl : PressAndReleaseTrigger
{
    public Image image;
    public Image rewardFragmentIcon;
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI desc;
    public StarRankWidget3 stars;

    public void SetData(string bundleName, string imageName, string nameString, int starCount)
    {
        if (image != null)
        {
            image.SafeSetSpriteAsync(bundleName, imageName);
        }

        if (title != null)
        {
            title.SetText(nameString);
        }

        if(stars != null)
        {
            stars.SetStars(starCount, 1);
        }

        rewardFragmentIcon.NullSafeSetActive(false);
    }

    public void SetFragmentData(bool isActive)
    {
        rewardFragmentIcon.NullSafeSetActive(isActive);
    }
}
