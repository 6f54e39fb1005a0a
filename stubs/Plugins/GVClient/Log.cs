// Stands in for the GVClient billing SDK: its log level setting.
namespace GVClient
{
    public enum LogLevel
    {
        All,
        Warning
    }

    public static class Log
    {
        public static LogLevel Threshold = LogLevel.Warning;
    }
}
