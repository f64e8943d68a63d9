/*
 * Runs a dialog that creates a guild when the local player has none, and otherwise shows settings
 * for the existing guild. BeginScreen picks the title and which controls are visible from whether
 * the player has a guild. It then hooks per-character validation and end-of-edit handling onto the
 * name field. Edits set a dirty flag whose setter refreshes the Save button, which is enabled only
 * while the data is dirty and the displayed name passes the length check. Saving without a guild
 * sends a create request; on success the flag is cleared, guild data is reloaded and a
 * confirmation dialog leads on to the guild info dialog.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuildSettingsAndCreateScreenController : BasicDialogController
{

    [RequiredForScreen]
    public TextMeshProUGUI TitleText;

    [RequiredForScreen]
	public InputField GuildNameInput;

    [RequiredForScreen]
    public InputField GuildMottoInput;

    [RequiredForScreen]
    public Text GuildNameText;

    [RequiredForScreen]
    public Text GuildMottoText;

    [RequiredForScreen]
    public Button SaveButton;

    [RequiredForScreen]
    public Button DisbandGuildButton;

    [RequiredForScreen]
    public Slider AllowNewPledgesSlider;

    /// <summary>
    /// Backing field for isGuildDataDirty. It starts false, so the RefreshSaveButton call at the
    /// end of BeginScreen leaves Save disabled until something marks the data dirty.
    /// </summary>
    private bool m_isGuildDataDirty = false;
    private bool isGuildDataDirty
    {
        get
        {
            return m_isGuildDataDirty;
        }
        // Only setting true refreshes the button here. Code that clears the flag must call
        // RefreshSaveButton itself, as the create callback does.
        set
        {
            m_isGuildDataDirty = value;
            if ( m_isGuildDataDirty )
            {
                this.RefreshSaveButton();
            }
        }
    }

    public override void BeginScreen()
    {
        // With a guild the name field is hidden; without one the disband button is hidden. The
        // title key follows the same branch.
        if (ClientAccountData.LocalPlayer.HasGuild)
        {
            this.GuildNameInput.NullSafeSetActive(false);
            this.TitleText.text = GameDataManager.getLocalizedString("guild_settings");
        }  
        else
        {
            this.GuildNameInput.NullSafeSetActive(true);
            this.DisbandGuildButton.NullSafeSetActive(false);
            this.TitleText.text = GameDataManager.getLocalizedString("guild_create");
        }

        // An InputField drops a typed character when onValidateInput returns '\0'.
        // OnValidateGuildName uses this to stop keystrokes that would push the name past 30
        // characters.
        this.GuildNameInput.onValidateInput += OnValidateGuildName;
        this.GuildNameInput.onEndEdit.AddListener(OnFinishedEditingGuildName);
        this.RefreshSaveButton();
    }

    /// <summary>
    /// Sends the disband request. On failure it only logs the server's reason. On success, local
    /// guild data is removed before the confirmation dialog appears; confirming that dialog pops
    /// every dialog and fires PlayerGuildInformationChanged.
    /// </summary>
    public void confirmDisband()
    {
        CommsManager.Instance.RequestServerResponse<Messages.guild.RxGuild_DisbandGuildResponse>(
        new Messages.guild.RxGuild_DisbandGuildRequest(), 
        new CommsManagerNetMessageResponse<Messages.guild.RxGuild_DisbandGuildResponse>(
        (bool requestSuccess, Messages.guild.RxGuild_DisbandGuildResponse response) =>
        {
            if (!requestSuccess)
            {
                RxLog.Log("failed guild disband request: " + response.failReasonStr);
                return;
            }
            ClientAccountData.LocalPlayer.removeGuildData();
            BasicDialogPresenter.PresentDefaultBasicDialog("Guild Disbanded", "Guild Disbanded successfully", delegate (BasicDialogController bdc)
            {
                bdc.onDialogConfirmed.AddListener(delegate (ScreenDialogController sdc)
                {
                    ScreenDirector.Director.PopAllDialogs();
                    EventManager.fire(new PlayerGuildInformationChanged());
                });
            }, false, "OK", string.Empty, true, false, false);
        }), true);
    }
    
    public void OnSaveClicked()
    {
        // Setting the flag to true runs RefreshSaveButton before the request goes out.
        this.isGuildDataDirty = true;

        // A create request carries only the typed name; the server's response decides whether
        // creation succeeded.
        if (!ClientAccountData.LocalPlayer.HasGuild)
        {
            var createGuildReq = new Messages.guild.RxGuild_CreateGuildRequest
            {
                name = GuildNameInput.text
            };

            CommsManager.Instance.RequestServerResponse<Messages.guild.RxGuild_CreateGuildResponse>(createGuildReq, new CommsManagerNetMessageResponse<Messages.guild.RxGuild_CreateGuildResponse>(
                (bool requestSuccess, Messages.guild.RxGuild_CreateGuildResponse response) =>
               {
                   if (!requestSuccess)
                   {
                       RxLog.Log("failed guild create request: " + response.failReasonStr);
                       return;
                   }
                   // Clearing the flag through the setter does not refresh the button, so
                   // RefreshSaveButton is called next to disable Save after creation.
                   isGuildDataDirty = false;
                   RefreshSaveButton();
                   ClientAccountData.LocalPlayer.reloadGuildInformation(null);
                   BasicDialogPresenter.PresentDefaultBasicDialog("Guild Created!", "Guild created!", delegate (BasicDialogController bdc)
                   {
                       bdc.onDialogConfirmed.AddListener(delegate (ScreenDialogController sdc)
                       {
                           ScreenDirector.Director.PopAllDialogs();
                           // The info dialog opens only after the confirmation is dismissed and
                           // all dialogs are popped, so it ends up alone on the dialog stack.
                           ScreenDirector.Director.PushDialogWithKey("GuildInfo");
                       });
                   }, false, "OK", string.Empty, true, false, false);
               }), true);
        }
    }

    private void RefreshSaveButton()
    {
        // Example: when dirty, a 12-character name enables Save, while an empty or 31-character
        // name keeps it disabled. The check reads GuildNameText, not the input field.
        this.SaveButton.interactable = this.isGuildDataDirty
            && this.ValidateGuildName(this.GuildNameText.text);
    }

    private bool ValidateGuildName(string guildName)
    {
        bool isValid = true;
        // Valid names are 1 to 30 characters, inclusive on both ends.
        if ( guildName.Length > 30 || guildName.Length == 0)
        {
            isValid = false;
        }
        return isValid;
    }

    private bool ValidateGuildMotto(string guildMotto)
    {
        bool isValid = true;
        // Mottos of up to 50 characters pass. Unlike a name, an empty motto is accepted.
        if ( guildMotto.Length > 50)
        {
            isValid = false;
        }
        return isValid;
    }

    private void OnAllowNewPledgesValueChanged(float newValue)
    {
		this.isGuildDataDirty = true;
    }

    private char OnValidateGuildName(string text, int charIndex, char addedChar)
    {
        // Checks the text as it would be after this keystroke. For example, a 30-character name
        // plus one more character gives 31, which fails, so '\0' is returned and the character is
        // rejected.
        string textInProgress = text.Insert(charIndex, addedChar.ToString());

        if (ValidateGuildName(textInProgress) == false )
        {
            addedChar = (char)0;
        }

        return addedChar;
    }

    private char OnValidateGuildMotto(string text, int charIndex, char addedChar)
    {
        // Same insertion check against the 50-character motto limit: a 51st character is replaced
        // by '\0'.
        string textInProgress = text.Insert(charIndex, addedChar.ToString());

        if (ValidateGuildMotto(textInProgress) == false)
        {
            addedChar = (char)0;
        }

        return addedChar;
    }

	/// <summary>
	/// Marks the data dirty whenever editing ends, even if the text did not change.
	/// </summary>
	private void OnFinishedEditingGuildName(string result)
	{
		this.isGuildDataDirty = true;
	}

	private void OnFinishedEditingGuildMotto(string result)
	{
		this.isGuildDataDirty = true;
	}
}
