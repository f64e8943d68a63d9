/*
 * Serializable pairing of a temple button with its key and currency.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TempleRegionView {
	public UnityEngine.UI.Button templeButton;
	public string templeKey;
    public FestivalManager.FestivalCurrency festivalCurrency;
}
