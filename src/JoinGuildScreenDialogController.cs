/*
 * Shows server-suggested guilds for the player to join. BeginScreen shows a searching message and
 * requests suggestions. When the request and the server both succeed with at least one guild, the
 * list is stored, the scroll view is rebuilt and the message is hidden. Otherwise the message
 * switches to a prompt to create or search for a guild. The data-source methods read the stored
 * list and pass each guild to a JoinGuildContentCell.
 */
using System.Collections.Generic;
using TMPro;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;

public class JoinGuildScreenDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
{
    public ScrollViewContentController scrollView;
    public TextMeshProUGUI statusText;

    /// <summary>
    /// Empty until suggestions arrive, so the table starts with zero cells. A failed request leaves
    /// this list as it was.
    /// </summary>
    private List<Messages.guild.RxGuild> guilds = new List<Messages.guild.RxGuild>();

    public override void BeginScreen()
    {
        base.BeginScreen();

        this.statusText.text = "Searching for Guilds...";
        statusText.NullSafeSetActive(true);
        CommsManager.Instance.RequestServerResponse<Messages.guild.RxGuild_SuggestGuildResponse>(
            new Messages.guild.RxGuild_SuggestGuildRequest(),
            new CommsManagerNetMessageResponse<Messages.guild.RxGuild_SuggestGuildResponse>(
                delegate (bool success, Messages.guild.RxGuild_SuggestGuildResponse response)
                {
                    // Zero suggested guilds is handled like a failure: the cells are not rebuilt
                    // and the prompt is shown.
                    if (success && response.success && response.guilds.Count > 0)
                    {
                        guilds = response.guilds;
                        scrollView.RecreateAllCells(false, false);
                        statusText.NullSafeSetActive(false);
                    }
                    else
                    {
                        statusText.NullSafeSetActive(true);
                        statusText.text = "Create Your Own Guild or Search for a Guild to Join";
                    }
                }), false);
    }

    public int NumberOfCellsInTable()
    {
        return guilds.Count;
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        // Assumes the scroll view supplies JoinGuildContentCell instances.
        var joinGuildCell = cell as JoinGuildContentCell;
        joinGuildCell.SetGuild(guilds[index]);
    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {
    }
}
