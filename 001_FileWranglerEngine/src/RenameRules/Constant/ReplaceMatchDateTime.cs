/*
 * Three date-time replace targets, DateTime, Offset and All, valued 0 to 2.
 */
using System;

namespace FileWrangler.Engine.RenameRules.Constant
{
  //========================================================
  public enum ReplaceMatchDateTime
  //========================================================
  {
    DateTime,
    Offset,
    All
  }

}
