/*
 * Byte-backed outcomes of a data-silo record operation, implicitly numbered 0 to 3.
 */
namespace Messages.datasilo
{
	public enum RxDataSilo_Result : byte
	{
		OldRecordUpdated = 0,
		NewRecordCreated,
		RecordFound,
		RecordNotFound
	}
}
