/*
 * Binds an XWeaponTrail to a character. init resolves the start and end locators on the spawned
 * character and assigns them as the trail's endpoints, and activate and deactivate switch the
 * trail on and off.
 */
using UnityEngine;
using DG.Tweening;

public class FXAdapter_XWeaponTrails : FXAdapter 
{
    public static readonly string IDENT = "XWeaponTrails";

    public AbilityHitData.Locator startLocator;
    public AbilityHitData.Locator endLocator;

    public Xft.XWeaponTrail weaponTrail;


    private void Awake()
    {
        // Set in Awake so that the base Start check finds a non-empty ident.
        _ident = IDENT;
    }


    public override void init( CharacterSpawnController parent )
    {
        // Must run before activate so that the trail has both endpoints; the locators are resolved
        // through the parent's getLocator.
        weaponTrail.PointStart = parent.getLocator(startLocator, true).transform;
        weaponTrail.PointEnd = parent.getLocator(endLocator, true).transform;
    }


    public override void activate()
    {
        weaponTrail.Activate();
    }


    public override void deactivate()
    {
        weaponTrail.Deactivate();
    }


}
