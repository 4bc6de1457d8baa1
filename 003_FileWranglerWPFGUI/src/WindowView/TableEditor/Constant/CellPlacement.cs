namespace FileWrangler.WPFGUI.WindowView.TableEditor.Constant
{
   /// <summary>
   /// Identifies where a cell is positioned relative to existing cells.
   /// </summary>
   public enum CellPlacement
   {
      // ReSharper disable UnusedMember.Global

      /// <summary>
      /// Position before a cell preserving the content.
      /// </summary>
      BeforePosition,

      /// <summary>
      /// Position after a cell preserving the content.
      /// </summary>
      AfterPosition,

      /// <summary>
      /// Position after the last cell in a row preserving the content.
      /// </summary>
      Append,

      /// <summary>
      /// Overwrite a cell replacing the content but preserving the order.
      /// </summary>
      Overwrite,

      // ReSharper restore UnusedMember.Global
      /// <summary>
      /// Overlap a cell replacing the content but preserving the order but defaulting contents that have
      /// the empty state.
      /// </summary>
      OverwriteTransparent,
   }
}
