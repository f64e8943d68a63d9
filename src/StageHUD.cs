/*
 * Shows a timed stage banner when a StageTransitionBeginMessage arrives, fades it in and out each
 * frame, and fires StageTransitionCompleteMessage when it ends. Awake subscribes to the event bus
 * and OnDestroy unsubscribes. transitTime holds the banner's end time, or -1 when none is running,
 * and Update drives the fade from it.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;

public class StageHUD : MonoBehaviour
{
	public TextMeshProUGUI stageText;

	[RequiredForScreen]
	public TextMeshProUGUI transitStageText;

	[RequiredForScreen]
	public TextMeshProUGUI transitMissionNameText;

	[RequiredForScreen]
	public GameObject stageTransit;

	private CanvasGroup stageTransitCanvasGroup;

	private float alphaUpTime = 0.25f;

	private float alphaDownTime = 0.5f;

	private float totalLifeTime = 2f;

	/// <summary>
	/// Negative means idle; a running banner stores Time.time plus totalLifeTime.
	/// </summary>
	private float transitTime = -1f;

	private void Awake()
	{
		stageTransitCanvasGroup = stageTransit.GetComponent<CanvasGroup>();
		EventManager.addListener<StageTransitionBeginMessage>(OnStageTransitionBeginMessage);
	}

	private void Start()
	{
		stageTransit.SetActive(false);
	}

	private void OnDestroy()
	{
		EventManager.removeListener<StageTransitionBeginMessage>(OnStageTransitionBeginMessage);
	}

	private void OnStageTransitionBeginMessage(StageTransitionBeginMessage msg)
	{
		stageTransit.SetActive(true);
		transitMissionNameText.text = msg.missionName;
		if (stageText != null)
		{
			stageText.text = GameDataManager.getLocalizedString("combat_stage", msg.stage);
		}
		transitStageText.text = GameDataManager.getLocalizedString("combat_stage", msg.stage);
		// A new message while a banner is running restarts the full two-second cycle.
		transitTime = Time.time + totalLifeTime;
	}

	private void Update()
	{
		if (transitTime > 0f)
		{
			float timeLeft = transitTime - Time.time;
			if (timeLeft < 0f)
			{
				transitTime = -1f;
				stageTransit.SetActive(false);
				stageTransitCanvasGroup.alpha = 0f;
				EventManager.fire(new StageTransitionCompleteMessage());
			}
			else if (timeLeft > totalLifeTime - alphaUpTime)
			{
				// During the first 0.25 s alpha rises from 0 to 1: with timeLeft 1.8, the offset
				// becomes 0.05 and alpha is 1 - 0.05/0.25 = 0.8.
				timeLeft -= totalLifeTime - alphaUpTime;
				stageTransitCanvasGroup.alpha = 1f - timeLeft / alphaUpTime;
			}
			else if (timeLeft < alphaDownTime)
			{
				// During the last 0.5 s alpha falls linearly, so 0.25 s left gives 0.5.
				stageTransitCanvasGroup.alpha = timeLeft / alphaDownTime;
			}
			else
			{
				stageTransitCanvasGroup.alpha = 1f;
			}
		}
	}

	public void setStage(int stage)
	{
		if (stageText != null)
		{
			stageText.text = GameDataManager.getLocalizedString("combat_stage", stage);
		}
	}
}
