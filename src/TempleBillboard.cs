/// <summary>
/// Adds no members and behaves exactly as MultiRaidBillboard does.
/// </summary>
public class TempleBillboard : MultiRaidBillboard { }
