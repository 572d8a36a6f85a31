/*
 * Wraps the index of a row in a transaction batch so that later rows can refer to it.
 */
namespace Common.Connection {
    public class DatapileIdRef {
        private int idx;
        private Datapile datapile;

        public DatapileIdRef(int idx) {
            this.idx = idx;
        }

        public int getIdRef() {
            return idx;
        }
    }
}
