/*
 * Lazily creates one festival indicator from a prefab under this object, placed startHeight up and
 * at z -1, and holds a currency list created in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class FestivalWidget : MonoBehaviour
{
	[SerializeField]
	protected GameObject _festivalIndicatorPrefab;

	[SerializeField]
	private float startHeight;

	private GameObject widget_;

	public List<FestivalManager.FestivalCurrency> festivalCurrencies { get; set; }

	public GameObject widget
	{
		get
		{
			if (IsNull(widget_))
			{
				// Returns null without caching while the prefab is missing or inactive, so a later
				// read can still create the indicator.
				if (IsNull(_festivalIndicatorPrefab) || !_festivalIndicatorPrefab.NullSafeIsActive())
				{
					return null;
				}
				widget_ = Object.Instantiate(_festivalIndicatorPrefab, base.transform);
				widget_.transform.localPosition = new Vector3(0f, 0f, -1f) + Vector3.up * startHeight;
				widget_.name = "festivalWidget";
			}
			return widget_;
		}
	}

	public void Awake()
	{
		festivalCurrencies = new List<FestivalManager.FestivalCurrency>();
	}

	private static bool IsNull(object value)
	{
		return RxExtensions.IsNull(value);
	}
}
