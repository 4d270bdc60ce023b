/*
 * Declares logging by severity from Info to Fatal; Error also takes an Exception, which
 * CreateOrder's catch block uses.
 */
using System;

namespace TorbeRia.Logging
{
    public interface ILogger
    {
        void Info(string Message);
        void Warn(string Message);
        void Debug(string Message);
        void Error(string Message);
        void Error(Exception ex);
        void Fatal(string Message);
    }
}
