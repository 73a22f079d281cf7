/*
 * Static counters shared across the process, each zero until assigned.
 */
namespace MIVEFEN.Rater.Example {
    public static class SessionInfo {
        public static int Session;
        public static int GameCounter;
        public static int GameBalance;
        public static int WonInARow;
    }
}
