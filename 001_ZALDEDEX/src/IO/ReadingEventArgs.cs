/*
 * Carries one Reading to handlers of a reading event, set once in the constructor.
 */
using System;

namespace ZALDEDEX.IO
{
  public class ReadingEventArgs : EventArgs
  {
    public readonly Reading Reading;

    public ReadingEventArgs(Reading reading) 
    {
      Reading = reading;
    }
  }
}
