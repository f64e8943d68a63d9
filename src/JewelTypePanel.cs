using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Keeps its shape buttons mutually exclusive and shows the selected shape's name.
/// </summary>
public class JewelTypePanel : MonoBehaviour
{
    public TextMeshProUGUI          panelText;
    public List<JewelTypeButton>    jewelTypeButtons    = new List<JewelTypeButton>();

    private void Start()
    {
        // each one will need to set the other to be inactive, so lets have them all keep a reference to this
        for (int i = 0; i < jewelTypeButtons.Count; i++) 
        {
            jewelTypeButtons[i].SetOwner(this);
        }
    }

    public void SetActiveType(Messages.equipment.RxEquipment_JewelShape shapeType, bool active)
    {
        // A deactivate call changes nothing, so one active button remains.
        if (active)
        {
            for (int i = 0; i < jewelTypeButtons.Count; i++)
            {
                if (jewelTypeButtons[i].jewelType != shapeType)
                {
                    jewelTypeButtons[i].SetActive(false);
                }
                else
                {
                    jewelTypeButtons[i].SetActive(true);
                }
            }

            // Update the panel text to the name of the selected jewel shape
            if (panelText != null)
            {
                panelText.text = GameDataManager.getLocalizedString("jewel_shape_displayname_" + GeneralUtils.convertToString(shapeType));
            }
        }
    }
}
