/*
 * Screen shown after a hero ascends. SetHero hands the hero to the viewer, the info control, the
 * ascended-ability panel and the optional stat ascension panel. BeginScreen wires the stat
 * ascension callback and the join-guild button. The guild and no-guild objects are toggled from
 * the local player's guild data when the screen begins and again whenever a dialog closes.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.UI;

 public class AscensionCompleteController : ScreenController
{
    [RequiredForScreen] public HeroViewer heroViewer;
    [RequiredForScreen] public HeroInfoControl heroInfo;
    [RequiredForScreen] public Assets.Scripts.Game.Barracks.AscensionAbilityPanel ascensionAbility;
    public Assets.Scripts.Game.Barracks.StatAscensionPanel statAscensionPanel;
    public Button joinGuildButton;
    public GameObject guildObject;
    public GameObject noGuildObject;

    private Character _hero;

    public override void BeginScreen()
    {
        RefreshStatAscension();
        if (statAscensionPanel.NonNull())
        {
            // Each stat ascension response, successful or not, redraws the hero info.
            statAscensionPanel.SetStatAscensionResponseCallback((success) =>
            {
                heroInfo.RefreshDisplay();
            });
        }

        if (joinGuildButton.NonNull())
        {
            joinGuildButton.onClick.AddListener(() =>
            {
                // Only a player without a guild is sent to the GuildSearch dialog; clicking while
                // already in a guild just reports an error carrying the guild id.
                if (ClientAccountData.LocalPlayer.guildData == null)
                {
                    ScreenDirector.Director.PushDialogWithKey("GuildSearch");
                }
                else
                {
                    Dictionary<string, string> context = new Dictionary<string, string>();
                    context["guildId"] = ClientAccountData.LocalPlayer.guildData.guildID.ToString();
                    RxLog.Error("clicked join guild button already in guild", RxLog.ReportingMethod.LocalAndRemote, context);
                }
            });
        }
    }

    public override void ScreenDidHideDialog()
    {
        base.ScreenDidHideDialog();
        // Rechecks guild membership so that a guild change made while a dialog was open is
        // reflected.
        RefreshStatAscension();
    }

    private void RefreshStatAscension()
    {
        bool inGuild = ClientAccountData.LocalPlayer.guildData.NonNull();
        guildObject.NullSafeSetActive(inGuild);
        noGuildObject.NullSafeSetActive(!inGuild);
    }

    public void SetHero(Character hero)
    {
        _hero = hero;
        heroViewer.SetHero(_hero);
        heroInfo.SetHero(_hero);
        ascensionAbility.SetAscendedHero(_hero);

        if (statAscensionPanel.NonNull())
        {
            statAscensionPanel.setCharacter(_hero);
        }
    }
}
