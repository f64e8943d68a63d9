using Assets.Scripts.Core_Library.Screen_Management;
using Messages.@base;
using Messages.systemmessage;
using System.Collections.Generic;

/// <summary>
/// Shows the operators' system messages: the ones standing at login and any pushed while the
/// player is logged in. Each message comes in several languages keyed by locale; the one for the
/// current locale is shown, or the first one when the current locale has none.
/// </summary>
public class SystemMessageManager
{
    public void PlayerDidLogin()
    {
        CommsManager.Instance.AddServerMessageListener<RxSystemMessage_UpdateMessage>(OnSystemMessageUpdate);
        CommsManager.Instance.RequestServerResponse<RxSystemMessage_Response>(new RxSystemMessage_Request(), (bool receivedResponse, RxSystemMessage_Response response) =>
        {
            if (receivedResponse)
            {
                ShowSystemMessage(response.localizedSystemMessages);
            }
        }, false, 10f);
    }

    public void PlayerDidLogout()
    {
        CommsManager.Instance.RemoveServerMessageListener<RxSystemMessage_UpdateMessage>(OnSystemMessageUpdate);
    }

    private void OnSystemMessageUpdate(RxSystemMessage_UpdateMessage msg)
    {
        ShowSystemMessage(msg.localizedSystemMessages);
    }

    /// <summary>
    /// An empty list means there is no message, and nothing is shown.
    /// </summary>
    private void ShowSystemMessage(List<RxTextProperty> localizedSystemMessages)
    {
        if (localizedSystemMessages == null || localizedSystemMessages.Count == 0)
        {
            return;
        }

        string locale = GameDataManager.GetCurrentLocale();
        RxTextProperty message = localizedSystemMessages[0];
        foreach (RxTextProperty localized in localizedSystemMessages)
        {
            if (localized.key == locale)
            {
                message = localized;
                break;
            }
        }

        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("chat_system_username"), message.value, null, false,
            GameDataManager.getLocalizedString(BasicDialogPresenter.DEFAULT_CONFIRM_BUTTON_TITLE), GameDataManager.getLocalizedString(BasicDialogPresenter.DEFAULT_CANCEL_BUTTON_TITLE), true, false, true);
    }
}
