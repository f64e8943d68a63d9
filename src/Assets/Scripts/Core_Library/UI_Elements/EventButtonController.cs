using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Core_Library.UI_Elements
{
	/// <summary>
	/// A button of the main HUD for one event (a scheduled event, hero event, festival, tournament
	/// or the path of the ancients), made by MainHUDController for the event's id. Each kind reads its
	/// own data row; by default that is the events table. A button hides itself when its event
	/// ends, which is how the HUD knows to drop it.
	/// </summary>
	public class EventButtonController : MonoBehaviour
	{
		public TextMeshProUGUI eventNameText;
		public Image eventImage;

		[HideInInspector]
		public string eventID;

		/// <summary>
		/// The id the button's event dialog is looked up by; the event's own id.
		/// </summary>
		protected string eventButtonID;

		private bool _wasActive;

		protected virtual void Awake()
		{
			Button button = GetComponent<Button>();
			if (button != null)
			{
				button.onClick.AddListener(OnButtonClicked);
			}
		}

		public void Init(string id)
		{
			eventID = id;
			eventButtonID = id;
			_wasActive = IsActive;
			RefreshDisplay();
		}

		/// <summary>
		/// Whether the event is on now.
		/// </summary>
		public bool IsActive
		{
			get
			{
				string timespanID = GetTimeSpanID();
				return !timespanID.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), timespanID);
			}
		}

		/// <summary>
		/// When the event ends, if it is on, else when it starts.
		/// </summary>
		public DateTime NextChangeTime
		{
			get
			{
				string timespanID = GetTimeSpanID();
				DateTime now = ClientTime.CurrentTime();
				return IsActive ? GameDataManager.GetNextTimespanEnd(now, timespanID) : GameDataManager.GetNextTimespanStart(now, timespanID);
			}
		}

		/// <summary>
		/// An event that was on and has ended hides the button; an upcoming event that has begun
		/// shows as begun.
		/// </summary>
		private void Update()
		{
			bool isActive = IsActive;
			if (_wasActive && !isActive)
			{
				gameObject.SetActive(false);
			}
			else if (!_wasActive && isActive)
			{
				_wasActive = true;
				RefreshDisplay();
			}
		}

		protected virtual CSVDataRow GetDataRow()
		{
			if (!eventID.IsNullOrEmpty())
			{
				return GameDataManager.eventsData[eventID];
			}
			return null;
		}

		protected virtual string GetTimeSpanID()
		{
			CSVDataRow row = GetDataRow();
			return row != null ? row.GetStringWithDefault("activeTimespan") : null;
		}

		/// <summary>
		/// Shows the event's name and image.
		/// </summary>
		protected virtual void RefreshDisplay()
		{
			CSVDataRow row = GetDataRow();
			if (row != null)
			{
				eventNameText.text = GameDataManager.getLocalizedString(row.GetStringWithDefault("eventDisplayID"));
				SetButtonImagery();
			}
		}

		/// <summary>
		/// With no icon the image keeps whatever sprite it already had.
		/// </summary>
		protected virtual void SetButtonImagery()
		{
			CSVDataRow row = GetDataRow();
			if (row != null)
			{
				string spriteID = row.GetStringWithDefault("icon", string.Empty);
				if (!spriteID.IsNullOrEmpty())
				{
					eventImage.SafeSetSpriteAsync("events", spriteID);
				}
			}
		}

		/// <summary>
		/// Each kind of event opens its own dialog.
		/// </summary>
		protected virtual void OnButtonClicked()
		{
		}
	}
}
