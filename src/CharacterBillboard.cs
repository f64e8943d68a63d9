/*
 * Shows one character's status on screen: a health bar with trailing damage and burndown bars, an
 * initiative bar, the attack order, the level, an element badge, effect icons, an alliance arrow,
 * optional debug stats and an anchor for floaty text. setSpawner binds it to a
 * CharacterSpawnController's character. After that, tick must be called regularly to refresh the
 * display and, while is3dPos is true, to place the billboard over the character. Fields like
 * _lastInitPerc, _lastAttackOrder and _currentEffectSig carry over between ticks, so changes are
 * smoothed or skipped when nothing moved.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class CharacterBillboard : MonoBehaviour, IFloatyTextContainer
{
    /// <summary>
    /// All three sliders hold fractions: hp over the damage-adjusted maximum, the stat-damage
    /// share, and a bar that trails health on the way down.
    /// </summary>
    public Slider healthBarSlider;
    public Slider healthBarDamageSlider;
    public Slider healthBarBurndownSlider;
    /// <summary>
    /// This is the largest change per tick, not per second: a drop from 0.8 to 0.5 takes 0.3 /
    /// 0.005 = 60 ticks to burn down.
    /// </summary>
    public float HealthbarBurndownSpeed = 0.005f;
    public Slider initBarSlider;
    public Image factorImage;
    public Image highlightImage;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI attackOrderText;
    public Image arrow;
    public GameObject mainPanel;
    public Text debugText;
    protected GameObject offsetRoot;
    public enum ArrowType
    {
        Advantage,
        Neutral,
        Disadvantage,
        None
    }

    ArrowType _arrowType = ArrowType.None;
    bool _arrowEnabled = true;

    public bool arrowEnabled
    {
        get { return _arrowEnabled; }
        set {
            _arrowEnabled = value;
            if (arrow != null)
            {
                if (_arrowEnabled && _arrowType != ArrowType.None)
                {
                    arrow.gameObject.SetActive(true);
                }
                else
                {
                    arrow.gameObject.SetActive(false);
                }
            }
        }
    }

    protected CharacterSpawnController _targetSpawner;
    protected Character _target;
    float _lastTime;
    float _lastInitPerc = 0;
    /// <summary>
    /// Starts at -1 so the first tick writes the text, unless the attack order is itself -1.
    /// </summary>
    int _lastAttackOrder = -1;
    public bool forceHideArrow = false;
    /// <summary>
    /// While this is false, tick skips all bar, text and effect updates but still repositions the
    /// billboard.
    /// </summary>
    bool billboardActive = true;


    public virtual void setSpawner(CharacterSpawnController spawner)
    {
        // With a null spawner or no character, _target ends up null and the method returns early;
        // tick then does nothing.
        _targetSpawner = spawner;
        if (_targetSpawner == null)
        {
            _target = null;
        }
        else
        {
            _target = _targetSpawner.character;
        }

        if (_targetSpawner == null || _target == null)
        {
            return;
        }
        
        if (_targetSpawner.character != null)
        {
            if (_targetSpawner.character.showBillboardArrow == false)
            {
                forceHideArrow = true;
            }
            else
            {
                forceHideArrow = false;
            }
        }

        // A signature other than the target's current effectsSig makes the next tick see a change
        // and refill the effect icons.
        _currentEffectSig = "beepboop";
        if (highlightImage != null)
        {
            highlightImage.gameObject.SetActive(false);
        }
        setArrow(ArrowType.None);

        // Non-hero targets get no health bar and no arrow.
        if (_target.characterType != Character.CharacterType.hero)
        {
            if (healthBarSlider != null)
            {
                healthBarSlider.gameObject.SetActive(false);
            }
            if (arrow != null)
            {
                // New bosses have no alliances, so no arrows
                arrow.gameObject.SetActive(false);
            }

        }
        // level
        if (levelText != null)
        {
            levelText.text = GameDataManager.getLocalizedString("label_number", _target.level);
        }

        _lastInitPerc = 0;
        _lastTime = Time.time;
        factorImage.SafeSetSpriteAsync("shared-dynamic", "levelBadge" + GeneralUtils.convertToString(_target.element));

        // A boss shown on a plain billboard has its main panel hidden and the arrow's parent moved
        // down by 50 units.
        if (!(this is BossBillboard) && _target.boss)
        {
            mainPanel.SetActive(false);
            arrow.transform.parent.position = arrow.transform.parent.position + new Vector3(0, -50.0f, 0);
        }
    }

    /// <summary>
    /// When false, tick never calls syncPosition and the billboard stays where it was placed.
    /// </summary>
    bool is3dPos = true;
    public void setIs3dPos(bool is3d)
    {
        is3dPos = is3d;
    }

    public List<EffectSprite> effectSprites = new List<EffectSprite>();
    string _currentEffectSig = string.Empty;

    private float _lastFloatySpawnTime;
    FloatyTextPrefab lastFloatyPrefab;
    /// <summary>
    /// Only setLastFloatySpawnTime changes this value; attachFloatyText records the time on the
    /// prefab instead.
    /// </summary>
    public float lastFloatySpawnTime()
    {
        return _lastFloatySpawnTime;
    }

    public void setLastFloatySpawnTime(float value)
    {
        _lastFloatySpawnTime = value;
    }


    public void attachFloatyText(FloatyTextPrefab ft)
    {
        ft.spawnTime = Time.time;
        ft.transform.localPosition = new Vector3(0, 30, 0);
        // With worldPositionStays false, the local position set just above is kept, so the text
        // starts 30 units above floatyAnchor.
        ft.transform.SetParent(floatyAnchor.transform, false);
        lastFloatyPrefab = ft;
    }

    public virtual void setHighlight(bool active)
    {
        if (highlightImage != null)
        {
            highlightImage.gameObject.SetActive(active);
        }
    }

    public virtual void setArrow(ArrowType arrowType)
    {
        _arrowType = arrowType;
        if (arrow != null)
        {
            // forceHideArrow hides even a typed arrow; otherwise the arrow is green for Advantage,
            // yellow for Neutral and red for Disadvantage.
            if (arrowType == ArrowType.None || forceHideArrow == true)
            {
                arrow.gameObject.SetActive(false);
            }
            else
            {
                arrow.gameObject.SetActive(true);
                switch (arrowType)
                {
                    case ArrowType.Advantage:
                        arrow.color = new Color(0, 1, 0);
                        break;

                    case ArrowType.Neutral:
                        arrow.color = new Color(1, 1, 0);
                        break;

                    case ArrowType.Disadvantage:
                        arrow.color = new Color(1, 0, 0);
                        break;
                }
            }
            // A disabled arrow stays hidden whatever its type; the type is still stored for when
            // arrowEnabled turns true.
            if (_arrowEnabled == false)
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }

    public CharacterSpawnController getSpawner()
    {
        return _targetSpawner;
    }

    public Character getCharacter()
    {
        return _target;
    }

    public virtual GameObject floatyAnchor
    {
        get
        {
            return this.gameObject;
        }
    }

    public void tick()
    {
        if (_target == null)
        {
            return;
        }

        if (lastFloatyPrefab != null && lastFloatyPrefab.complete)
        {
            lastFloatyPrefab = null;
        }

        // Dead characters on plain non-boss billboards are emptied and hidden; dead bosses keep
        // billboardActive unchanged and keep updating.
        if (_target.dead)
        {
            if (!(this is BossBillboard) && !_target.boss)
            {
                billboardActive = false;
                if (healthBarSlider != null)
                {
                    healthBarSlider.value = 0;
                }
                if (healthBarBurndownSlider != null)
                {
                    healthBarBurndownSlider.value = 0;
                }
                if (mainPanel != null && mainPanel.gameObject.activeSelf)
                {
                    mainPanel.SetActive(false);
                }
            }
        }
        else
        {
            billboardActive = true;
            // A revived non-boss character gets back the main panel that was hidden while it was
            // dead.
            if (!(this is BossBillboard) && !_target.boss && mainPanel != null && !mainPanel.gameObject.activeSelf)
            {
                mainPanel.SetActive(true);
            }
        }

        if (billboardActive)
        {
            float speedMult = 1;
            if (MissionInstanceVisualizer.currentInstance != null)
            {
                speedMult = MissionInstanceVisualizer.currentInstance.getMissionInstance().autoPlaySpeedMultiplier;
            }
            // Shown only while DebugManager.CharacterCombatText is set; it lists the name, stars,
            // hp and main stats.
            debugText.NullSafeSetActive(DebugManager.CharacterCombatText);
            if (debugText.NonNull() && debugText.IsActive())
            {
                debugText.text = _target.baseXMLName + "\nstars: " + _target.stars + "\nhp: " + ((int)_target.hp) + " / " + ((int)_target.getStatValue(Character.StatType.HP)) +
                    "\npower: " + ((int)_target.getStatValue(Character.StatType.Power)) + "\narmor: " + ((int)_target.getStatValue(Character.StatType.Armor))
                    + "\naim: " + _target.getStatValue(Character.StatType.Aim) + "\ndodge: " + _target.getStatValue(Character.StatType.Dodge) +
                    "\nspeed: " + ((int) _target.getStatValue(Character.StatType.Speed));
            }

            // HP
            if (healthBarSlider != null)
            {
                // Trace: baseVal 1000 and damageVal -200 give actualMax 1200; hp 600 then sets the
                // bar to 0.5 and the damage target to 200 / 1200 ≈ 0.17.
                float baseVal = _target.getStatValue(Character.StatType.HP);
                float damageVal = _target.getStatDamage(Character.StatType.HP);
                float actualMax = baseVal - damageVal;
                healthBarSlider.value = _target.hp / actualMax;
                if (healthBarDamageSlider != null)
                {
                    float targetDamageValue = (-damageVal) / actualMax;
                    // The damage bar grows by at most HealthbarBurndownSpeed per tick, but drops
                    // to its target at once.
                    if (targetDamageValue > healthBarDamageSlider.value)
                    {
                        healthBarDamageSlider.value += Mathf.Clamp(targetDamageValue - healthBarDamageSlider.value, 0, HealthbarBurndownSpeed);
                    }
                    else
                    {
                        healthBarDamageSlider.value = targetDamageValue;
                    }
                }
            }
            // The burndown bar works the other way: it drops by at most HealthbarBurndownSpeed per
            // tick and jumps up at once, leaving a trail after an hp loss.
            if (healthBarSlider.value < healthBarBurndownSlider.value)
            {
                healthBarBurndownSlider.value -= Mathf.Clamp(healthBarBurndownSlider.value - healthBarSlider.value, 0, HealthbarBurndownSpeed);
            }
            else
            {
                healthBarBurndownSlider.value = healthBarSlider.value;
            }

            // Init
            float initPerc = Mathf.Clamp((_target.getStatValue(Character.StatType.Initiative) / MissionInstance.TURN_GO_THRESHOLD), 0, 1);
            // Initiative is taken over MissionInstance.TURN_GO_THRESHOLD and clamped to 0–1; a
            // dead character shows 0.
            if (_target.dead)
            {
                initPerc = 0;
            }
            if (initPerc != _lastInitPerc)
            {
                // The lerp factor is the elapsed seconds since the last tick times 4 times
                // speedMult; the result is clamped to 0–1 before it is shown.
                _lastInitPerc = Mathf.Clamp(Utils.floatLerp(_lastInitPerc, initPerc, (Time.time - _lastTime) * 4 * speedMult, 0.01f), 0, 1);
                if (initBarSlider != null)
                {
                    initBarSlider.value = _lastInitPerc;
                }
            }

            // attack order
            int attackOrder = (int)(_target.getStatValue(Character.StatType.AttackOrder));

            // The text changes only when the value does: 3 shows "3", while 0 or less, or 100 and
            // above, show nothing.
            if (attackOrderText != null && attackOrder != _lastAttackOrder)
            {
                _lastAttackOrder = attackOrder;
                if (attackOrder <= 0 || attackOrder >= 100)
                {
                    attackOrderText.text = string.Empty;
                }
                else
                {
                    attackOrderText.text = string.Empty + attackOrder;
                }
            }

            // Effect icons are rebuilt only when effectsSig changes.
            if (_target.effectsSig != _currentEffectSig)
            {
                int effectIter = 0;
                _currentEffectSig = _target.effectsSig;
                for (int i = 0; i < _target.effects.Count; i++)
                {
                    var ce = _target.effects[i];
                    // Skips effects lasting 0 or less or over 1000, and those without a texture.
                    // With three sprites and textured durations 2, 0 and 5, the first and third
                    // effects fill two sprites and the last sprite is cleared.
                    if (ce.duration <= 0 || ce.duration > 1000)
                        continue;

                    if (effectIter >= effectSprites.Count)
                        continue;

                    if (ce.getTextureSource() == string.Empty)
                        continue;

                    effectSprites[effectIter].setEffect(ce);
                    effectIter++;
                }
                while(effectIter < effectSprites.Count)
                {
                    effectSprites[effectIter++].setEffect(null);
                }
            }
        }


        // Updated on every tick, dead or alive, so the next lerp step measures only the latest
        // gap.
        _lastTime = Time.time;
        if (is3dPos)
        {
            syncPosition();
        }
    }

    protected virtual void syncPosition()
    {
        if (Camera.current != null && _targetSpawner != null)
        {
            // The locator is looked up only while offsetRoot is null, so a fallback cleared below
            // is tried again on later ticks.
            if (_targetSpawner.character.billboardLocator != AbilityHitData.Locator.none && offsetRoot == null)
            {
                offsetRoot = _targetSpawner.getLocator(_targetSpawner.character.billboardLocator);
                // getLocator returns the spawner's own object when no locator exists. That object
                // is a GameObject, so the comparison here is with the spawner's GameObject.
                if (offsetRoot == _targetSpawner.gameObject)
                {
                    // we're just seeing the fallback
                    offsetRoot = null;
                }
            }


            var rt = this.gameObject.GetComponent<RectTransform>();
            // The anchor is the locator or the spawner, raised by billboardOffset times
            // visualScale; for example, offset 2 at scale 1.5 lifts it 3 units.
            var fromPos = (offsetRoot != null ? offsetRoot : _targetSpawner.gameObject).transform.position + new Vector3(0, _target.billboardOffset * _target.visualScale, 0);
            // WorldToScreenPoint gives pixel coordinates, which are written straight into the
            // RectTransform's position.
            var pt = Camera.main.WorldToScreenPoint(fromPos);
            rt.transform.position = pt;
        }
    }
}
