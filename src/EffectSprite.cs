using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Manages how status icons appear
/// </summary>
public class EffectSprite : MonoBehaviour
{
    private GameObject _root;
    private Image _image;

    public TextMeshProUGUI durationText;
    public Image outlineImage;

    private CombatEffect _currentEffect;
    private string _lastvalue = string.Empty;

    /// <summary>
    /// Initialize the root and outline
    /// </summary>
    private void Awake()
    {
        _root = gameObject;
        _image = _root.GetComponent<Image>();
        outlineImage.NullSafeSetActive( false );
    }

    private void Start()
    {
        // Hidden until setEffect is first called with an effect.
        _root.SetActive(false);
    }

    /// <summary>
    /// Sets the icon and its timer to a given effect
    /// </summary>
    public void setEffect(CombatEffect eff)
    {
        if (eff == null)
        {
            _root.SetActive(false);
            return;
        }

        _root.SetActive(true);

        if(_currentEffect == null || _currentEffect.getTextureSource() != eff.getTextureSource())
        {
            // _currentEffect is replaced only on a texture change, so an effect with the same
            // texture keeps the earlier effect's critical outline.
            _currentEffect = eff;
            _image.SafeSetSpriteAsync("combat-ui", eff.getTextureSource());
            outlineImage.NullSafeSetActive( eff.critical );
        }

        string val = eff.getBillboardValue();
        if(val!=_lastvalue)
        {
            _lastvalue = val;
            durationText.text = val;
        }
    }
}
