/*
 * Dialog for picking the chat language region and global channel number. BeginScreen copies the
 * chat manager's current values into both a baseline and a working copy. The change handlers cycle
 * the working copy and refresh the labels. On confirm, the dialog writes the values back and
 * rejoins global chat only if something differs from the baseline.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;

public class ChatSettingsDialogController : ScreenDialogController
{
	[RequiredForScreen]
	public TextMeshProUGUI SelectedChatLanguage;

	[RequiredForScreen]
	public TextMeshProUGUI SelectedChatChannel;

	private string initialSelectedRegion;

	private int initialSelectedChannel;

	private string selectedRegion;

	private int selectedChannel;

	public override void BeginScreen()
	{
		initialSelectedRegion = (selectedRegion = ClientAccountData.LocalPlayer.ChatManager.SelectedChatRegion);
		initialSelectedChannel = (selectedChannel = ClientAccountData.LocalPlayer.ChatManager.SelectedGlobalChannelIndex);
		ConfigureLabels();
	}

	public override void DialogDidConfirm()
	{
		if (initialSelectedRegion != selectedRegion || initialSelectedChannel != selectedChannel)
		{
			ClientAccountData.LocalPlayer.ChatManager.SelectedChatRegion = selectedRegion;
			ClientAccountData.LocalPlayer.ChatManager.SelectedGlobalChannelIndex = selectedChannel;
			ClientAccountData.LocalPlayer.ChatManager.RejoinGlobalChatDueToSettingsChange();
		}
		base.DialogDidConfirm();
	}

	public void OnChatLanguageChanged(bool forward)
	{
		if (forward)
		{
			selectedRegion = ProfileScreenDialogController.GetNextLocaleForCurrentLocale(selectedRegion);
		}
		else
		{
			selectedRegion = ProfileScreenDialogController.GetPreviousLocaleForCurrentLocale(selectedRegion);
		}
		// Changing language resets the channel to the default. The reset is written to the chat
		// manager at once, not only on confirm.
		int selectedChannel = (ClientAccountData.LocalPlayer.ChatManager.SelectedGlobalChannelIndex = ChatManager.GLOBAL_CHAT_DEFAULT_CHANNEL);
		this.selectedChannel = selectedChannel;
		ConfigureLabels();
	}

	private void ConfigureLabels()
	{
		SelectedChatLanguage.text = GameDataManager.getLocalizedString(GameDataManager.localeData[selectedRegion].GetStringWithDefault("nativeName"));
		// The default channel shows a localized label, and any other channel shows its number.
		SelectedChatChannel.text = ((selectedChannel == ChatManager.GLOBAL_CHAT_DEFAULT_CHANNEL) ? GameDataManager.getLocalizedString("chat_default_chat_channel") : selectedChannel.ToString());
	}

	public void OnChannelChanged(bool forward)
	{
		if (forward)
		{
			selectedChannel++;
			// Wraps around. With 3 channels available, moving forward from 3 gives 4, which is
			// greater than 3, so the selection becomes the default. Moving back from 0 gives -1,
			// so the selection becomes 3.
			if (selectedChannel > ClientAccountData.LocalPlayer.ChatManager.AvailableChatChannelsForRegion(selectedRegion))
			{
				selectedChannel = ChatManager.GLOBAL_CHAT_DEFAULT_CHANNEL;
			}
		}
		else
		{
			selectedChannel--;
			if (selectedChannel < 0)
			{
				selectedChannel = ClientAccountData.LocalPlayer.ChatManager.AvailableChatChannelsForRegion(selectedRegion);
			}
		}
		ConfigureLabels();
	}
}
