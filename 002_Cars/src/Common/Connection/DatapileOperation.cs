/*
 * Kinds of datapile operation, matching the transaction's insert, lookup and ensure calls.
 */
namespace Common.Connection
{
	public enum DatapileOperation
	{
		INSERT,
		LOOKUP,
		ENSURE
	}
}
