/// <summary>
/// Keys of the currencies table that code names directly.
/// </summary>
public static class Currency
{
    public const string soft_currency = "soft_currency";
}
