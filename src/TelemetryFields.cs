using Messages.telemetry;

/// <summary>
/// Current values of the telemetry fields (named by the RxTelemetry_Fields constants) that the
/// client can tell by itself. Any other field, or any player field before a player is loaded,
/// gives null.
/// </summary>
public static class TelemetryFields
{
    public static object GetFieldValueForFieldName(string fieldName)
    {
        ClientAccountData player = ClientAccountData.LocalPlayer;
        switch (fieldName)
        {
            case RxTelemetry_Fields.ACCOUNT_ID:
                return player != null ? player.RumplayerGukey.ToString() : null;
            case RxTelemetry_Fields.ACCOUNT_NAME:
                return player != null ? player.AccountName : null;
            case RxTelemetry_Fields.ACCOUNT_LEVEL:
                return player != null ? player.AccountLevel : null;
            case RxTelemetry_Fields.BUILD_NUMBER:
                return VelmeTix.GetBuildNumber();
            default:
                return null;
        }
    }
}
