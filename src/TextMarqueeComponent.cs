/*
 * Scrolls a TextMeshProUGUI label inside a masked rect at Velocity. It loops seamlessly by placing
 * a duplicate of the label one text length behind it. CalculateFinalPosition measures the text
 * along the scroll direction and creates or destroys the duplicate. LateUpdate reruns it when the
 * label's RectTransform reports a change, and advances a wrapped offset from the label's starting
 * position. Text that fits on both axes stays still when StationaryIfFullyContained is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TMPro;

[RequireComponent(typeof(Mask))]
public class TextMarqueeComponent : MonoBehaviour
{
    public Vector2 Velocity;
    public TextMeshProUGUI textLabel;
        
    public int Padding = 1;
    public bool StationaryIfFullyContained = true;

    private Vector2 scrolledOffset = Vector2.zero;
    private Vector2 _initialPosition;
    private Vector2 _totalPositionDelta;
    private bool _fullyContainsChildren;
    private TextMeshProUGUI _childTextLabel;

    private void Start()
    {
        var rt = textLabel.GetComponent<RectTransform>();
        _initialPosition = rt.localPosition;
        CalculateFinalPosition();
    }

    private void LateUpdate()
    {
        if (textLabel.rectTransform.hasChanged)
        {
            if (_childTextLabel != null)
            {
                // Keeps the duplicate's text in step with the label.
                _childTextLabel.text = textLabel.text;
            }
                
            CalculateFinalPosition();
        }

        if (!_fullyContainsChildren || !StationaryIfFullyContained)
        {
            if (_totalPositionDelta.x != 0)
            {
                // Example: Velocity (-50, 0), text width 200 and Padding 1 give a delta of -201.
                // The offset drops by 50 per second, and the remainder keeps it in (-201, 0], so
                // it snaps back to the start just as the copy reaches the original's place.
                scrolledOffset.x = (scrolledOffset.x + Velocity.x * Time.deltaTime) % _totalPositionDelta.x;
            }
                
            if (_totalPositionDelta.y != 0)
            {
                scrolledOffset.y = (scrolledOffset.y + Velocity.y * Time.deltaTime) % _totalPositionDelta.y;
            }
                
            var rt = textLabel.GetComponent<RectTransform>();
            rt.localPosition = _initialPosition + scrolledOffset;
        }
    }

    public void CalculateFinalPosition()
    {
        var parentRect = GetComponent<RectTransform>();
            
        var rt = textLabel.GetComponent<RectTransform>();
        var currentAxis = Velocity.normalized;
        var textSize = textLabel.GetPreferredValues();
            
        // Only the direction of Velocity counts here, so changing the speed does not change the
        // loop length.
        _totalPositionDelta = textSize.ComponentMultiply(currentAxis);
        _totalPositionDelta.x += currentAxis.x * Padding;
        _totalPositionDelta.y += currentAxis.y * Padding;

        var parentSizeX = parentRect.rect.width;
        var parentSizeY = parentRect.rect.height;
        // The comparisons are strict, so text exactly as wide or as tall as the rect counts as not
        // contained.
        _fullyContainsChildren = parentSizeX > textSize.x && parentSizeY > textSize.y;

        if (!_fullyContainsChildren || !StationaryIfFullyContained)
        {
            if (_childTextLabel == null)
            {
                _childTextLabel = Instantiate(textLabel);
                // The copy is parented to the label itself, so it moves with every offset change.
                _childTextLabel.rectTransform.SetParent(rt, false);
                _childTextLabel.name = textLabel.name + "-TextMarqueeExtender";

                var tmc = _childTextLabel.GetComponent<TextMarqueeComponent>();
                // Removes any copied marquee component, so the duplicate does not run a marquee of
                // its own.
                DestroyImmediate(tmc);
            }
                
            // In the earlier example this puts the copy at x = 201, just after the original's text
            // plus padding.
            var finalPosition = textSize.ComponentMultiply(-1f * currentAxis);
            finalPosition.x += -1 * currentAxis.x * Padding;
            finalPosition.y += -1 * currentAxis.y * Padding;
                
            _childTextLabel.rectTransform.localPosition = finalPosition;
        }
        else
        {
            if (_childTextLabel != null)
            {
                DestroyImmediate(_childTextLabel.gameObject);
            }
        }
    }
}
