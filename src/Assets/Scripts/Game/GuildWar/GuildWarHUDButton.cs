/*
 * Every frame, keeps a guild war button and its countdown label in step with the "guildWar"
 * timespan from game data. Outside the timespan, the label counts down to the next start and the
 * button is enabled only when no next end exists. Inside it, the button is enabled and the label
 * counts down to the end. A DateTime.MaxValue result means there is no such boundary, and the
 * label is blanked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Messages.guildwar;

namespace Assets.Scripts.Game.GuildWar
{
	public class GuildWarHUDButton : MonoBehaviour {
		public TextMeshProUGUI timerText;
		public Button button;

	    private void Update() 
		{
			if (!GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), "guildWar"))
			{
				DateTime endTime = GameDataManager.GetNextTimespanEnd(ClientTime.CurrentTime(), "guildWar");
				if (endTime == DateTime.MaxValue)
				{
					if (!button.enabled)
						button.enabled = true;
				}
				else
				{
					if (button.enabled)
						button.enabled = false;                    
				}

				DateTime time = GameDataManager.GetNextTimespanStart(ClientTime.CurrentTime(), "guildWar");
				if (time == DateTime.MaxValue)
				{
					timerText.text = string.Empty;
					
				}
                else
				{
					timerText.text = "Starts in: " + TimeTools.GetPrettyStringForTime(time - ClientTime.CurrentTime());
				}
			}
			else
			{
				if (!button.enabled)
					button.enabled = true;

                DateTime endTime = GameDataManager.GetNextTimespanEnd(ClientTime.CurrentTime(), "guildWar");
                if (endTime != DateTime.MaxValue)
				{
					timerText.text = "Ends in: " + TimeTools.GetPrettyStringForTime(endTime - ClientTime.CurrentTime());
				}
				else
				{
					timerText.text = string.Empty;				
				}
			}
            
        }
	}
}
