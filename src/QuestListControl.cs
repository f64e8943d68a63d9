/*
 * Shows a badge with the count of newly active quests on the quest list button, polling the quest
 * manager every frame. Clicking the button asks the quest manager to clear that count, so the next
 * Update hides the badge.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game;

public class QuestListControl : MonoBehaviour 
{
    public Image alertIcon;
    public TextMeshProUGUI alertText;
    private Button button;

    private string alertTextContent;
	// Use this for initialization
	void Start () 
    {
        // Hidden at start; Update decides visibility from the live count, so the badge can appear
        // on the first frame.
        alertIcon.gameObject.SetActive(false);
        alertText.gameObject.SetActive(false);

        button = gameObject.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(this.onButtonClicked);
        }
	}

    private void updateAlertStatus()
    {
        // A count of zero or less hides both the icon and the text; for example, 3 shows the badge
        // with "3".
        int newlyActiveCount = ClientAccountData.LocalPlayer.questManager.GetNewlyActiveQuestCount();
        if (newlyActiveCount > 0)
        {
            alertTextContent = newlyActiveCount.ToString();
        }
        else
        {
            alertTextContent = string.Empty;
        }

        if (!alertTextContent.IsNullOrEmpty())
        {
            alertIcon.gameObject.SetActive(true);
            alertText.gameObject.SetActive(true);
            alertText.text = alertTextContent;
        }
        else
        {
            alertIcon.gameObject.SetActive(false);
            alertText.gameObject.SetActive(false);
        }
    }

    private void onButtonClicked()
    {
        // Clearing the local text alone would not last, because Update recomputes it from the
        // quest manager; the manager call is what resets the count.
        alertTextContent = string.Empty;
        ClientAccountData.LocalPlayer.questManager.ClearNewlyActiveQuestCount();
    }

    private void Update()
    {
        updateAlertStatus();
    }
}
