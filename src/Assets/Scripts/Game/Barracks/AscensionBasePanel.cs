/*
 * Picks which ascension panel to show for a hero. AscensionPanel serves heroes not yet ascended
 * and skill, xp and rank heroes, and StatAscensionPanel serves all others. Dialog notifications
 * are forwarded to AscensionPanel only.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Barracks
{
    public class AscensionBasePanel : PanelBase
    {
        public AscensionPanel ascensionPanel;
        public StatAscensionPanel statAscensionPanel;

        public override void setCharacter(Character c)
        {
            // Exactly one of the two panels is active afterwards, and only the shown panel
            // receives the hero.
            if (!c.isAscended || c.isSkillHero || c.isXpHero || c.isRankHero)
            {
                this.ascensionPanel.NullSafeSetActive(true);
                this.statAscensionPanel.NullSafeSetActive(false);
                this.ascensionPanel.setCharacter(c);
            }
            else
            {
                this.ascensionPanel.NullSafeSetActive(false);
                this.statAscensionPanel.NullSafeSetActive(true);
                this.statAscensionPanel.setCharacter(c);
            }
        }
        
        public override bool CanDisplayHero(Character hero)
        {
            // Offered only while the barracks is viewing the local player's heroes.
            return true && BarrackManager.Instance.ViewingLocalPlayer();
        }

        public override void ParentScreenDidPresentDialog()
        {
            if (ascensionPanel != null)
            {
                ascensionPanel.ParentScreenDidPresentDialog();
            }
        }

        public override void ParentScreenDidHideDialog()
        {
            if (ascensionPanel != null)
            {
                ascensionPanel.ParentScreenDidHideDialog();
            }
        }
    }
}
