/*
 * Turns its Button into a shortcut that opens the contextual store dialog named by
 * storeDialogName, for the currency chosen by type.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.store;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class StoreContextualCurrencyPresenter : MonoBehaviour
{

    public CurrencyTextControl.CurrencyTextControlType type;
    public string storeDialogName = "StoreContextual";

    private void Awake()
    {
        Button button = GetComponent<Button>();
        if(button != null)
        {
            // A type of None adds no listener, so the button has no store action; otherwise the
            // enum's name is passed as the currency ID.
            if(type != CurrencyTextControl.CurrencyTextControlType.None)
            {
                button.onClick.AddListener(() => {
                    StorePresenter.PresentStoreContextualDialogForCurrencyID(storeDialogName, type.ToString());
                });
            }            
        }        
    }
}
