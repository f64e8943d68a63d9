/*
 * Holds the account's perks keyed by perk type and answers queries about their active modifiers. A
 * modifier is active when its begin time is zero or past and its expiry is zero or not yet past.
 * Both times are milliseconds since TimeTools.javaStartDate, compared with ClientTime. getPerkData
 * sums active modifier data and removes expired modifiers as it goes. hasPerk and
 * GetPerkExpirationInSeconds go through it, so they prune too.
 */
using System.Collections.Generic;
using Messages.account;

public class PerkManager
{
    /// <summary>
    /// One perk per type. Dictionary.Add throws on a duplicate type, both in Reload and in AddPerk.
    /// </summary>
    private Dictionary<RxAccount_PerkType, RxAccount_Perk> _perkData = new Dictionary<RxAccount_PerkType, RxAccount_Perk>();

    public PerkManager(List<RxAccount_Perk> perks = null) => Reload(perks);

    public void Reload(List<RxAccount_Perk> perks)
    {
        // Clears first, so a null list leaves no perks at all.
        _perkData.Clear();
        if (perks == null)
        {
            return;
        }

        foreach (RxAccount_Perk perk in perks)
        {
            _perkData.Add(perk.perkType, perk);
        }
    }

    public void AddPerk(RxAccount_Perk perk) => _perkData.Add(perk.perkType, perk);

    public bool perkModHasBegun(RxAccount_PerkMod mod)
    {
        // A begin time exactly equal to now already counts as begun.
        if (mod.begins == 0 || // mod has no self-mandated start time
            mod.begins <= (ClientTime.CurrentTime() - TimeTools.javaStartDate).TotalMilliseconds) // mod start time has passed
        {
            return true;
        }

        return false;
    }

    public bool perkModIsExpired(RxAccount_PerkMod mod)
    {
        // An expiry exactly equal to now still counts as not expired.
        if (mod.expires == 0 || // mod has no self-mandated end time
            mod.expires >= (ClientTime.CurrentTime() - TimeTools.javaStartDate).TotalMilliseconds) // mod end time has not passed
        {
            return false;
        }

        return true;
    }

    public RxAccount_PerkMod GetPerkModByTypeAndSource(RxAccount_PerkType perkType, string source)
    {
        // Returns the first modifier with a matching source, whether it is active or not yet
        // begun. Returns null if the type or source is absent.
        if (_perkData.TryGetValue(perkType, out RxAccount_Perk perk))
        {
            foreach (RxAccount_PerkMod mod in perk.mods)
            {
                if (mod.source == source)
                {
                    return mod;
                }
            }
        }

        return null;
    }

    public float getPerkData(RxAccount_PerkType perkType)
    {
        float total = 0;
        if (_perkData.TryGetValue(perkType, out RxAccount_Perk perk))
        {
            // The index advances only when the current modifier is kept, because RemoveAt slides
            // the next one into slot i. For mods [expired, active 2, future 5], the first is
            // removed, 2 is added, the future mod is skipped, and the total is 2.
            for (int i = 0; i < perk.mods.Count;)
            {
                RxAccount_PerkMod mod = perk.mods[i];

                if (!perkModIsExpired(mod) && perkModHasBegun(mod))
                {
                    total += mod.data;
                    i++;
                }
                else if (perkModIsExpired(mod))
                {
                    perk.mods.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            return total;
        }

        // An absent type returns 0, the same as a perk with no active modifiers.
        return 0;
    }

    /// <summary>
    /// False when active data sums to zero or less, for example modifiers of +3 and -3.
    /// </summary>
    public bool hasPerk(RxAccount_PerkType perk) => getPerkData(perk) > 0;

    public long GetPerkExpirationInSeconds(RxAccount_PerkType perkType)
    {
        long perkExpirationTime = 0;
        if (hasPerk(perkType))
        {
            if (_perkData.TryGetValue(perkType, out RxAccount_Perk perk))
            {
                // Keeps the latest expiry among active modifiers. Open-ended ones (expires 0)
                // never raise it, so if every active modifier is open-ended the result stays 0.
                for (int i = 0; i < perk.mods.Count; ++i)
                {
                    RxAccount_PerkMod mod = perk.mods[i];
                    if (!perkModIsExpired(mod) && perkModHasBegun(mod))
                    {
                        if (mod.expires > perkExpirationTime)
                        {
                            perkExpirationTime = mod.expires;
                        }
                    }
                }
            }

            if (perkExpirationTime > 0)
            {
                // Turns the absolute time into remaining whole seconds, truncated. An expiry
                // 90,500 ms from now gives 90.
                perkExpirationTime -= (long) (ClientTime.CurrentTime() - TimeTools.javaStartDate).TotalMilliseconds;
                perkExpirationTime /= 1000;
            }
        }

        return perkExpirationTime;
    }

    public long GetPerkModExpirationInSeconds(RxAccount_PerkMod mod)
    {
        // Returns 0 when the modifier is inactive or has no end time. Otherwise it returns the
        // same remaining-seconds conversion as above.
        long perkExpirationTime = 0;
        if (!perkModIsExpired(mod) && perkModHasBegun(mod))
        {
            if (mod.expires > perkExpirationTime)
            {
                perkExpirationTime = mod.expires;
            }
        }

        if (perkExpirationTime > 0)
        {
            perkExpirationTime -= (long) (ClientTime.CurrentTime() - TimeTools.javaStartDate).TotalMilliseconds;
            perkExpirationTime /= 1000;
        }

        return perkExpirationTime;
    }

    public void DEBUG_PrintAllPerks()
    {
        RxLog.Log("perks", RxLog.ReportingMethod.LocalOnly);

        foreach (KeyValuePair<RxAccount_PerkType, RxAccount_Perk> pair in _perkData)
        {
            RxLog.Log(pair.Key.ToString(), RxLog.ReportingMethod.LocalOnly);

            RxAccount_Perk perk = pair.Value;
            foreach (RxAccount_PerkMod mod in perk.mods)
            {
                string message = "data " + mod.data;
                if (mod.begins > 0)
                {
                    // Begin and expiry times are turned into readable dates by adding them to
                    // javaStartDate. Zero values are left out of the message.
                    System.TimeSpan timeSpan = System.TimeSpan.FromMilliseconds(mod.begins);
                    System.DateTime dateTime = TimeTools.javaStartDate + timeSpan;

                    message += "  begins " + dateTime;
                }

                if (mod.expires > 0)
                {
                    System.TimeSpan timeSpan = System.TimeSpan.FromMilliseconds(mod.expires);
                    System.DateTime dateTime = TimeTools.javaStartDate + timeSpan;
                    message += "  expires " + dateTime;
                }

                message = message + "  source '" + mod.source + "'";
                RxLog.Log(message, RxLog.ReportingMethod.LocalOnly);
            }
        }
    }
}
