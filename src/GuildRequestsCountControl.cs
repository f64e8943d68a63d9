/// <summary>
/// Counts pending guild requests for guild officers; players without officer privileges always get
/// zero.
/// </summary>
public class GuildRequestsCountControl : CountControl
{
    public override int GetCount()
    {
        if (ClientAccountData.LocalPlayer.HasGuildOfficerPriviledges)
        {
            return ClientAccountData.LocalPlayer.GetNumGuildRequests();
        }

        return 0;
    }
}
