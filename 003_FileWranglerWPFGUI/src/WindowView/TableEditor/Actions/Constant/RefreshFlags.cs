using System;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Constant
{
   /// <summary>
   /// Flags encapsulating elements that may be changed by an Action, toggling the need for
   /// elements that may need to be refreshed after the Action is applied.
   /// </summary>
   [Flags]
   public enum RefreshFlags
   {
      /// <summary>
      /// No flag set.
      /// </summary>
      None = 0x00,

      /// <summary>
      /// The structure of the data has been changed.
      /// </summary>
      StructureChange = 0x01,

      /// <summary>
      /// The clipboard has been changed.
      /// </summary>
      RefreshClipboard = 0x02,

      /// <summary>
      /// The Configuration has changed.
      /// </summary>
      RefreshConfiguration = 0x04,
   }
}
