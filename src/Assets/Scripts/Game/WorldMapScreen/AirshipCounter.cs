using System;
using UnityEngine;
using TMPro;

namespace Assets.Scripts.Game.WorldMapScreen
{
	/// <summary>
	/// Implements a basic text counter that displays how many free airships the player has and the total
	/// </summary>
	public class AirshipCounter : MonoBehaviour
	{
		static TimeSpan                 REFRESH_LIMIT_TIMESPAN      = TimeSpan.FromSeconds(1);  // refresh the display once per second
		
		public TextMeshProUGUI          labelTextTMP;               // Face Text Label
		public int                      freeCount                   = 0;
		public int                      totalCount                  = 0;
		
		public ClientAccountData.BusyContext busyContext            = ClientAccountData.BusyContext.RiftExploreMission;
		
		/// <summary>
		/// Starts at the epoch so the first call always passes the one-second limit and refreshes
		/// at once.
		/// </summary>
		private DateTime                _lastRefreshTime            = TimeTools.javaStartDate;
		
		private bool                    _labelWritten               = false;
		
		// Use this for initialization
		private void Start()
		{
			UpdateDisplay();
		}
		
		// Update is called once per frame
		private void Update()
		{
			UpdateDisplay();
		}
		
		private void UpdateDisplay()
		{
            DateTime currentTime = ClientTime.CurrentTime();
			TimeSpan timeSinceLastRefresh = currentTime - _lastRefreshTime;
			
			// At most one account query per second; every call in between returns early.
			if (timeSinceLastRefresh < REFRESH_LIMIT_TIMESPAN)      // limit how often we have to call into accont manager to do the computation on airships
				return;
			
                        
            if (ClientAccountData.LocalPlayer!=null)
                {
                    // Earlier values are kept so the label is rewritten only when a count changes,
                    // not on every refresh.
                    int oldFreeCount = freeCount;
                    int oldTotalCount = totalCount;
                    
                    var allAirships = ClientAccountData.LocalPlayer.getAllAirships();
                    totalCount = allAirships.Count;

					int busy = ClientAccountData.LocalPlayer.getAirshipsBusyByContext(this.busyContext);
                    // Busy airships are counted for this context only, so an airship busy
                    // elsewhere still shows as free here.
                    freeCount = totalCount-busy;

					if (!_labelWritten || (oldFreeCount != freeCount) || (oldTotalCount != totalCount))
                    {
                        if (labelTextTMP != null)
                        {
                            labelTextTMP.text = GameDataManager.getLocalizedString("airships_counter_text", freeCount, totalCount);
                            _labelWritten = true;
                        }
                    }
                }

                // Set even with no local player, which delays the next try by a full second.
                _lastRefreshTime = currentTime;            
		}
	}
}
