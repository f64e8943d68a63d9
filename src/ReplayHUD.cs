/*
 * Wires the replay HUD's autoplay and speed buttons to the replay data reached through
 * ReplayVisualizer.instance. A press changes the data and then refreshes the label directly. The
 * same refresh handlers also run on autoplay-change messages, which are subscribed in Awake and
 * unsubscribed in OnDestroy. Every handler reads ReplayVisualizer.instance, so it must be set
 * whenever this HUD is used.
 */
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Shared;
using UnityEngine;
using UnityEngine.UI;

public class ReplayHUD : MonoBehaviour
{
	public Button autoplayButton;
	public Button autoplaySpeedButton;
	public Button quitButton;

	public void Awake()
	{
		autoplayButton.onClick.AddListener(delegate
		{
			toggleAutoplay();
		});
		autoplaySpeedButton.onClick.AddListener(delegate
		{
			incrementAutoplaySpeed();
		});
		// The quit button is made interactable, but this class attaches no click listener to it.
		quitButton.interactable = true;

		EventManager.addListener<AutoplaySettingChangedMessage>(OnAutoplaySettingChangedMessage);
		EventManager.addListener<AutoplaySpeedSettingChangedMessage>(OnAutoplaySpeedSettingChangedMessage);
	}

	private void OnDestroy()
	{
		EventManager.removeListener<AutoplaySettingChangedMessage>(OnAutoplaySettingChangedMessage);
		EventManager.removeListener<AutoplaySpeedSettingChangedMessage>(OnAutoplaySpeedSettingChangedMessage);
	}

	private void OnAutoplaySettingChangedMessage(AutoplaySettingChangedMessage msg)
	{
		Transform labelTransform = autoplayButton.transform.Find("Text");
		if (labelTransform != null)
		{
			Text label = labelTransform.GetComponent<Text>();
			if (label != null)
			{
				// Shows ">" while autoplay is off and "||" in any other state.
				label.text = ((ReplayVisualizer.instance.getReplayData().autoPlayState == BaseMissionData.AutoplayState.Off) ? ">" : "||");
			}
		}
		SimpleStateCyclingButton cyclingButton = autoplayButton.gameObject.GetComponent<SimpleStateCyclingButton>();
		if (cyclingButton != null)
		{
			if (ReplayVisualizer.instance.getReplayData().autoPlayState == BaseMissionData.AutoplayState.Off)
			{
				// State 0 stands for off, and state 1 for any other autoplay state.
				cyclingButton.SetToState(0);
			}
			else
			{
				cyclingButton.SetToState(1);
			}
		}
	}

	private void OnAutoplaySpeedSettingChangedMessage(AutoplaySpeedSettingChangedMessage msg)
	{
		// Shows "x" followed by the setting cast to int; unlike the autoplay label, the
		// Find("Text") result is not null-checked.
		autoplaySpeedButton.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = "x" + (int)ReplayVisualizer.instance.getReplayData().autoPlaySpeed;
	}

	private void toggleAutoplay()
	{
		ReplayVisualizer.instance.getReplayData().toggleAutoplay();
		// null is passed because the handler does not read its message.
		OnAutoplaySettingChangedMessage(null);
	}

	private void incrementAutoplaySpeed()
	{
		// Cycles Normal to Fast to Fastest and back to Normal; any other value is left unchanged.
		switch (ReplayVisualizer.instance.getReplayData().autoPlaySpeed)
		{
			case BaseMissionData.AutoplaySpeedSettings.Normal:
				ReplayVisualizer.instance.getReplayData().autoPlaySpeed = BaseMissionData.AutoplaySpeedSettings.Fast;
				break;
			case BaseMissionData.AutoplaySpeedSettings.Fast:
				ReplayVisualizer.instance.getReplayData().autoPlaySpeed = BaseMissionData.AutoplaySpeedSettings.Fastest;
				break;
			case BaseMissionData.AutoplaySpeedSettings.Fastest:
				ReplayVisualizer.instance.getReplayData().autoPlaySpeed = BaseMissionData.AutoplaySpeedSettings.Normal;
				break;
		}

		// The global playback speed becomes the multiplier that GameDataManager.autoplaySettings
		// holds for the new setting.
		VisualScriptController.playbackSpeed = GameDataManager.autoplaySettings[ReplayVisualizer.instance.getReplayData().autoPlaySpeed].mult;

		OnAutoplaySpeedSettingChangedMessage(null);
	}
}
