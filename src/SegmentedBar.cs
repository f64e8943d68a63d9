/*
 * Sizes and colours a row of bar segments inside a horizontal layout. Each amount is a fraction of
 * the bar's inner width and becomes that segment's minimum width; an amount of zero or less hides
 * the segment. Amounts and colours are applied in list order, and supplying more values than there
 * are segments throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class SegmentedBar : MonoBehaviour {

	[SerializeField] private List<BarSegment> bars;

	public float Width
	{
		// The inner width excludes left and right padding, so amounts that sum to 1 fill it.
		get { return _rectTransform.rect.width - (_horizontalLayoutGroup.padding.left + _horizontalLayoutGroup.padding.right); }
	}


	private RectTransform _rectTransform;
	private HorizontalLayoutGroup _horizontalLayoutGroup;
	void Awake () {
		_rectTransform = GetComponent<RectTransform>();
		if (_rectTransform == null)
		{
			throw new Exception("SegmentedBar must have a Rect Transform: " + name);
		}
		_horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();
	}

	public int GetNumberOfSegments()
	{
		return bars.Count;
	}

	public void SetAmountsForSegments(IEnumerable<float> amounts)
	{
		// Segments past the last supplied amount keep their current state.
		int currentSegment = 0;
		foreach (var amount in amounts)
		{
			if (bars.Count > currentSegment)
			{
				if (amount > 0)
				{
					bars[currentSegment].NullSafeSetActive(true);
					// Example: an inner width of 200 and an amount of 0.25 give a minimum width of
					// 50.
					var newSize = Width * amount;
					bars[currentSegment].layoutElement.minWidth = newSize;
				}
				else
				{

					bars[currentSegment].NullSafeSetActive(false);
				}
			}
			else
			{
				// Segments before the extra value have already been updated when this throws.
				throw new ArgumentOutOfRangeException("More amounts were provided than there are segments");
			}
			currentSegment++;
		}
	}

	public void SetAmountsForSegments(params float[] amounts)
	{
		SetAmountsForSegments((IEnumerable<float>)amounts);
	}

	public void SetColorForSegment(int segmentIndex, Color color)
	{
		bars[segmentIndex].fillImage.color = color;
	}

	public void SetColorsForSegments(IEnumerable<Color> colors)
	{
		int currentSegment = 0;
		foreach (var color in colors)
		{
			if (bars.Count > currentSegment)
			{
				SetColorForSegment(currentSegment, color);
			}
			else
			{
				throw new ArgumentOutOfRangeException("More colors were provided than there are segments");
			}
			currentSegment++;
		}
	}

	public void SetColorsForSegments(params Color[] colors)
	{
		SetColorsForSegments((IEnumerable<Color>)colors);
	}
}
