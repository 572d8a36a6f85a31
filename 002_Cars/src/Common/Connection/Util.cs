/*
 * Returns the current UTC time as whole seconds since the Unix epoch, truncated to int.
 */
using System;

namespace Common.Connection {
    public static class Util {
        public static int now() {
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        }
    }
}
