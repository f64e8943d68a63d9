using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes queued client notices off the local player's ClientNotificationsManager, one per frame,
/// and hands each to HandleClientNotif. Only the types in _validClientNotifTypes are taken, so a
/// subclass adds the types it handles in its Awake. A positive _msgCooldown holds back the next
/// notice until it has run down.
/// </summary>
public class BaseNotificationsHandler : MonoBehaviour
{
    protected ClientNotificationsManager _clientNotifsManager;
    protected float _msgCooldown = 0f;

    /// <summary>
    /// The guild level-up notice is queued at login and shown by whichever handler is up.
    /// </summary>
    protected HashSet<Type> _validClientNotifTypes;

    protected virtual void Awake()
    {
        _validClientNotifTypes = new HashSet<Type>()
        {
            typeof(GuildLevelUpMessage)
        };
    }

    protected virtual void Update()
    {
        if (_msgCooldown > 0f)
        {
            _msgCooldown -= Time.deltaTime;
            return;
        }
        _msgCooldown = 0f;

        if (ClientAccountData.LocalPlayer == null)
        {
            return;
        }

        // Read each frame, since a new login brings a new manager.
        _clientNotifsManager = ClientAccountData.LocalPlayer.clientNotifsManager;
        EventManagerEvent msg = _clientNotifsManager.NextNotifWithType(_validClientNotifTypes);
        if (msg != null)
        {
            HandleClientNotif(msg);
        }
    }

    /// <summary>
    /// A kick from a coop room is queued while the player leaves the room's screen; once taken
    /// here it goes out to the screens that listen for it.
    /// </summary>
    protected virtual void HandleClientNotif(EventManagerEvent msg)
    {
        if (msg.GetType() == typeof(CoopRegionKickedMessage))
        {
            EventManager.fire(msg);
        }
    }
}
