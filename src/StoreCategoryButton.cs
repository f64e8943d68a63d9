/*
 * Button that shows a store category's localized title and, when clicked, raises
 * onStoreCatergoryButtonSelected with itself. Assigning StoreCategoryKey points the optional
 * new-count control at that one category and looks up the title in GameDataManager's category
 * data.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class StoreCategoryButton : MonoBehaviour {

    public TextMeshProUGUI categoryTitleText;

    public StoreOfferNewCountControl newCount;

    private string _storeCategoryKey;
    public string StoreCategoryKey
    {
        get { return _storeCategoryKey; }
        set {
            _storeCategoryKey = value;

            // The list is replaced rather than appended to, so the control tracks only the current
            // key.
            if(newCount.NonNull())
            {
                newCount.categoryNames = new List<string>();
                newCount.categoryNames.Add(value);
            }
            ConfigureText();
        } 
    }

    private void Awake()
    {
        // The listener passes this button, so one handler can serve many category buttons.
        GetComponent<Button>().onClick.AddListener(() => { 
            onStoreCatergoryButtonSelected.Invoke(this);
        });
    }

    [System.Serializable]
    public class OnStoreCategoryButtonSelected : UnityEvent<StoreCategoryButton>
    {

    }

    public OnStoreCategoryButtonSelected onStoreCatergoryButtonSelected;

    private void ConfigureText()
    {
        CSVDataRow row = GameDataManager.storeCategoryData[_storeCategoryKey];

        string categoryTitleID = (string)row["titleTextId"];
        categoryTitleText.text = GameDataManager.getLocalizedString(categoryTitleID); 
    } 
}
