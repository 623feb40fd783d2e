using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// Logger instance supporting log4net and proprietary logging
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDs.COM_ILogger)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILogger
    {

        /// <summary>
        /// Holds the error code from the last failed call, for clients that do not catch
        /// exceptions.
        /// </summary>
        [DispId(11)]
        ErrCode LastError { get; }

        /// <summary>
        /// Raises an exception carrying ErrNo, so that scripts can report errors through the same
        /// channel as the library.
        /// </summary>
        [DispId(12)]
        void ThrowException(string Message, ErrCode ErrNo);

        /// <summary>
        /// Logs a message object with the LOG4NET.LEVEL.DEBUG level
        /// </summary>
        [DispId(1)]
        void Debug(string Message);


        /// <summary>
        /// Logs a message  with the LOG4NET.LEVEL.INFO level
        /// </summary>
        [DispId(2)]
        void Info(string Message);

        /// <summary>
        /// Logs a message  with the LOG4NET.LEVEL.WARN level
        /// </summary>
        [DispId(3)]
        void Warn(string Message);

        /// <summary>
        /// Logs a message  with the LOG4NET.LEVEL.ERROR level
        /// </summary>
        [DispId(4)]
        void Error(string Message);

        /// <summary>
        /// Logs a message  with the LOG4NET.LEVEL.FATAL level
        /// </summary>
        [DispId(5)]
        void Fatal(string Message);
    }
}
