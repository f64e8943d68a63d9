using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The controls shown over a battle that plays itself: the autoplay toggle and speed buttons,
/// which ask the mission manager to change the visible mission (RequestAutoplayToggleMessage,
/// RequestAutoplaySpeedShiftMessage), and the quit button the visualizer presses when it has to
/// leave the battle.
/// </summary>
public class AutoplayHUD : MonoBehaviour
{
	public Button autoplayButton;
	public Button autoplaySpeedButton;
	public Button quitButton;

	/// <summary>
	/// Listeners are added here and removed in OnDestroy to keep the two in step.
	/// </summary>
	public void Awake()
	{
		autoplayButton.onClick.AddListener(delegate
		{
			EventManager.fire(new RequestAutoplayToggleMessage());
		});
		autoplaySpeedButton.onClick.AddListener(delegate
		{
			EventManager.fire(new RequestAutoplaySpeedShiftMessage());
		});

		EventManager.addListener<AutoplaySpeedSettingChangedMessage>(OnAutoplaySpeedSettingChangedMessage);
	}

	private void OnDestroy()
	{
		EventManager.removeListener<AutoplaySpeedSettingChangedMessage>(OnAutoplaySpeedSettingChangedMessage);
	}

	/// <summary>
	/// The speed label shows the visible mission's speed setting, as the replay HUD's does ("x2").
	/// </summary>
	private void OnAutoplaySpeedSettingChangedMessage(AutoplaySpeedSettingChangedMessage msg)
	{
		MissionInstance mission = ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance;
		TMPro.TextMeshProUGUI label = autoplaySpeedButton.GetComponentInChildren<TMPro.TextMeshProUGUI>();
		if (mission != null && label != null)
		{
			label.text = "x" + (int)mission.autoPlaySpeed;
		}
	}
}
