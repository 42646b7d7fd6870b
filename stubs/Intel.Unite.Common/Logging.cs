// Stand-in for the Intel Unite SDK: the hub's log. The hub implements ILogManager.
using System;

namespace Intel.Unite.Common.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug
    }

    public interface ILogManager
    {
        void LogMessage(Guid moduleId, LogLevel level, string moduleName, string message);

        void LogException(Guid moduleId, string moduleName, string message, Exception exception);
    }
}
