/*
 * Collects a batch of row operations and passes it to a Datapile as one JSON string on commit.
 * Each lookup, insert or ensure call turns a column dictionary into a row record and returns a
 * reference to that row's position in the batch. Passing such a reference as a column value in a
 * later call links the two rows by index.
 */
using System.Collections.Generic;
using Common.MiniJSON;

namespace Common.Connection {
    public class DatapileTransaction : IDatapileTransaction {
        private Datapile datapile;
        /// <summary>
        /// Created on the first execute; a row's index here is the id its DatapileIdRef carries.
        /// </summary>
        List<object> rows;

        public DatapileTransaction(Datapile datapile) {
            this.datapile = datapile;
        }

        public DatapileIdRef lookup(string schema, string table, Dictionary<string, object> dictionary) {
            return execute(DatapileOperation.LOOKUP, schema, table, dictionary);
        }

        public DatapileIdRef insert(string schema, string table, Dictionary<string, object> dictionary) {
            return execute(DatapileOperation.INSERT, schema, table, dictionary);
        }

        public DatapileIdRef ensure(string schema, string table, Dictionary<string, object> dictionary) {
            return execute(DatapileOperation.ENSURE, schema, table, dictionary);
        }

        public DatapileIdRef execute(DatapileOperation operation, string schema, string table, Dictionary<string, object> dictionary) {
            if (rows == null) {
                rows = new List<object>();
            }
            List<object> cols = new List<object>();
            foreach (KeyValuePair<string, object> pair in dictionary) {
                Dictionary<string, object> col = new Dictionary<string, object>();
                string key = pair.Key;
                object value = pair.Value;
                col.Add("n", key);
                // A reference becomes {"n": key, "ref": index}; any other value is stored under
                // "v", e.g. {"n": "score", "v": 10}.
                if (value is DatapileIdRef) {
                    col.Add("ref", (value as DatapileIdRef).getIdRef());
                } else {
                    col.Add("v", value);
                }
                cols.Add(col);
            }
            Dictionary<string, object> row = new Dictionary<string, object>();
            row.Add("ts", Util.now());
            row.Add("sch", schema);
            row.Add("tbl", table);
            // Lowercased enum name, e.g. INSERT gives "insert".
            row.Add("op", operation.ToString().ToLower());
            row.Add("col", cols);
            // The index is read before the add, so the first row gets ref 0 and the second ref 1.
            DatapileIdRef result = new DatapileIdRef(rows.Count);
            rows.Add(row);
            return result;
        }

        public void commit() {
            // Serializes every row collected so far; commit does not clear rows.
            datapile.add(Json.Serialize(rows));
        }
    }
}
