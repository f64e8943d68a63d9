/*
 * Scroll-list cell for one fusion recipe, showing the destination currency's icon and the player's
 * current balance of it, plus a check mark toggled by setSelected. setRecipeID fills the cell from
 * the recipe row and is also what recipeID later reports.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyFusionContentCell : ScrollViewContentCell
{
	public Image destinationCurrencyImage;
	public TextMeshProUGUI destinationCurrencyTotalCountText;
	public Image checkMark;
	private string _recipeID = string.Empty;

	protected override void Awake()
	{
		base.Awake();
		checkMark.NullSafeSetActive(false);
	}

	public void setSelected(bool selected)
	{
        checkMark.NullSafeSetActive(selected);
	}

	public void setRecipeID(string recipeID)
	{
		this._recipeID = recipeID;
		
		CSVDataRow recipeData = GameDataManager.essenceFusionData[recipeID];

        string destinationCurrencyID = recipeData["destination_currency_key"].ToString();
		// The long balance is cast to int for display, so values above int range do not display
		// correctly.
		int destinationCurrencyTotalCount = (int) ClientAccountData.LocalPlayer.currency.getCurrency(destinationCurrencyID);
		destinationCurrencyTotalCountText.text = "x"+destinationCurrencyTotalCount;
		destinationCurrencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(destinationCurrencyID));
	}

	public string recipeID
	{
		get { return _recipeID; }
	}
}
