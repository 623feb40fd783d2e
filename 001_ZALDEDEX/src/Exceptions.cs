/*
 * Exception types for device I/O; building an IOException always queues an error log entry through
 * Logger.IO, even when the exception is later caught.
 */
using System;

namespace ZALDEDEX.IO
{
    public class ELVIFEN42Exception : Exception
    {
        public ELVIFEN42Exception(string message) : base(message) { }
    }

    public class IOException : ELVIFEN42Exception
    {
        public IOException(string message) : base(message) { 
              ZALDEDEX.Logger.IO.Error(message);
        }
        public IOException(string message, Exception e)
            : this(message + "(" + e.GetType().Name + "): " + e.Message) { }
    }



}
