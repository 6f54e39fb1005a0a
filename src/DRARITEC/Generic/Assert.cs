/*
 * Throws an exception naming the caller's file and line when a checked condition is false. Calls
 * compile away unless ENABLE_ASSERT is defined.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace DRARITEC.Generic
{
  public static class Assert
  {
    [Conditional("ENABLE_ASSERT")]
    public static void Is(bool condition, string message = null)
    {
      if (!condition)
      {
        var assertMessage = new StringBuilder();
        assertMessage.Append("ASSERT");

        if (!string.IsNullOrEmpty(message))
        {
          assertMessage.Append(" : ").Append(message);
        }

        var trace = new StackTrace(true);
        // Frame 1 is the caller of Is, so the reported location is the failing assertion.
        var frame = trace.GetFrame(1);

        assertMessage.Append(" (at ")
          .Append(frame.GetFileName())
          .Append(":")
          .Append(frame.GetFileLineNumber())
          .Append(")");

        throw new Exception(assertMessage.ToString());
      }
    }
  }
}
