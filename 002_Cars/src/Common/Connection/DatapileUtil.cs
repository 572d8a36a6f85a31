/*
 * Builds per-id key strings, e.g. id 3 gives "stats.datapile.3".
 */
namespace Common.Connection {
    public static class DatapileUtil {
        public static string key(int id) {
            return "stats.datapile." + id;
        }
    }
}
