/*
 * Batch of datapile operations: each takes a schema, a table and a dictionary of named values and
 * returns a DatapileIdRef, and commit ends the batch.
 */
using System.Collections.Generic;

namespace Common.Connection
{
	public interface IDatapileTransaction
	{
		DatapileIdRef lookup(string schema, string table, Dictionary<string, object> dictionary);

		DatapileIdRef insert(string schema, string table, Dictionary<string, object> dictionary);

		DatapileIdRef ensure(string schema, string table, Dictionary<string, object> dictionary);

		void commit();
	}
}
