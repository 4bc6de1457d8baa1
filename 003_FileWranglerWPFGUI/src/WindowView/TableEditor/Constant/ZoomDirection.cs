namespace FileWrangler.WPFGUI.WindowView.TableEditor.Constant
{
   /// <summary>
   /// Reset is a third option alongside In and Out, so a switch over this enum must cover three
   /// cases.
   /// </summary>
   public enum ZoomDirection
   {
      /// <summary>
      /// Zoom In
      /// </summary>
      In,
      /// <summary>
      /// Zoom Out.
      /// </summary>
      Out,
      /// <summary>
      /// Zoom Reset
      /// </summary>
      Reset
   }
}
