/*
 * Shows a row of set-type buttons and a text describing the selected set. Start registers the
 * panel as owner of each button. SetActiveType with active true turns on only the matching button
 * and fills the text with the set's required piece count, its localized title and its bonus
 * description.
 */
using Messages.equipment;
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;


public class EquipmentSetPanel : MonoBehaviour {
    public TextMeshProUGUI panelText;

    public List<SetTypeButton> setTypeButtons = new List<SetTypeButton>();

    private void Start()
    {
        if (setTypeButtons != null)
        {
            for (int i = 0; i < setTypeButtons.Count; i++)
            {
                if (setTypeButtons[i] != null)
                    setTypeButtons[i].SetOwner(this);
            }
        }
    }

    public void SetActiveType(RxEquipment_SetType setType, bool active)
    {
        // A call with active false changes nothing.
        if ( active ) {

            for (int i = 0; i < setTypeButtons.Count; i++)
            {
                if (setTypeButtons[i].setType != setType)
                {
                    setTypeButtons[i].SetActive(false);
                }
                else {
                    setTypeButtons[i].SetActive(true);
                }
            }

            if (panelText != null)
            {
                // The none type clears the text instead of looking up set data.
                if (setType == RxEquipment_SetType.none)
                {
                    panelText.text = string.Empty;
                }
                else
                {
                    var sb = new StringBuilder();

                    CSVDataRow rowData = GameDataManager.equipmentSetData[setType.convertToString()];
                    // The required piece count falls back to 2 when the set data has no value.
                    sb.Append(GameDataManager.getLocalizedString("equipment_set_count_desc", rowData.GetIntWithDefault("equipmentCountRequired", 2)));
                    sb.Append(" ");
                    sb.Append(GameDataManager.getLocalizedString(rowData["title"] as String));

                    EnhancementBonus bonus = EnhancementBonusSource_EquipmentSet.factory(setType, null);
                    // The bonus description is added only when the factory returns a bonus.
                    if ( bonus != null )
                    {
                        sb.Append("  ");
                        sb.Append(bonus.getDesc());
                    }

                    panelText.text = sb.ToString();
                }
            }
        }
    }
}
