/*
 * Keeps the chat panel's visibility in step with a saved preference. The show and hide buttons
 * write the "chatVisible" key and switch the panel. Start restores the saved state, so the panel
 * and the two buttons are always set together, with the show button in the opposite state to the
 * other two.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Chat
{
    public class ChatMiniHUD : MonoBehaviour
    {
        public UnityEngine.UI.Button showChatButton;
        public UnityEngine.UI.Button hideChatButton;

        private void Awake()
        {
            showChatButton.onClick.AddListener(() => {
                PlayerPrefs.SetInt("chatVisible", 1);
                setChatVisible(true);
            });
        
            hideChatButton.onClick.AddListener(() =>  {
                PlayerPrefs.SetInt("chatVisible", 0);
                setChatVisible(false);
            });
        }

        private void Start()
        {
            // A default of 1 means chat starts visible when no preference has been saved yet.
            setChatVisible(PlayerPrefs.GetInt("chatVisible", 1) == 1);
        }

        private void setChatVisible(bool visible)
        {
            if (visible)
            {
                this.NullSafeSetActive(true);
                showChatButton.NullSafeSetActive(false);
                hideChatButton.NullSafeSetActive(true);
            }
            else
            {
                this.NullSafeSetActive(false);
                showChatButton.NullSafeSetActive(true);
                hideChatButton.NullSafeSetActive(false);
            }
        }
    }
}
