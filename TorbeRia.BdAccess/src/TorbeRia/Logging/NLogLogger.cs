/*
 * Passes ILogger calls to a single NLog logger, each method using the NLog level of the same name.
 */
namespace TorbeRia.Logging
{
    using System;

    using NLog;

    public class NLogLogger : ILogger
    {
        #region Private Fields

        private readonly Logger _Logger;

        #endregion Private Fields

        #region Public Constructors

        public NLogLogger()
        {
            // Called here, GetCurrentClassLogger names the logger after NLogLogger itself, so
            // every message shares that logger name whoever logs it.
            this._Logger =  LogManager.GetCurrentClassLogger();
        }

        #endregion Public Constructors

        #region Public Methods

        public void Info(string Message)
        {
            this._Logger.Info(Message);
        }

        public void Warn(string Message)
        {
            this._Logger.Warn(Message);
        }

        public void Debug(string Message)
        {
            this._Logger.Debug(Message);
        }

        public void Error(string Message)
        {
            this._Logger.Error(Message);
        }

        public void Error(Exception ex)
        {
            // The cast to object selects the NLog overload that logs the exception as a value, not
            // as a format string.
            this._Logger.Error((object)ex);
        }

        public void Fatal(string Message)
        {
            this._Logger.Fatal(Message);
        }

        #endregion Public Methods
    }
}
