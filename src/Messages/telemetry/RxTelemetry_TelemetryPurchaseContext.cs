/*
 * Byte-backed purchase contexts for telemetry, explicitly numbered with NONE at 0.
 */
namespace Messages.telemetry
{
	public enum RxTelemetry_TelemetryPurchaseContext : byte
	{
		NONE = 0,
		CUSTOM = 1,
		SUMMON = 2,
		TUTORIAL = 3
	}
}
