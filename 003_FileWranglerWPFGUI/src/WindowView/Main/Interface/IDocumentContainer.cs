/*
 * Declares what the main window's document container offers: grid sorting by property name, user
 * notifications with a message level, folder and file opening, and the current file mark mode.
 */
using System;

using WelmeLio.Core.WPFGUI.TabControl.Document.Interfaces;

using FileWrangler.Engine.Operation.Constants;
using FileWrangler.WPFGUI.WindowView.Main.Constant;

namespace FileWrangler.WPFGUI.WindowView.Main.Interface
{
   /// <summary>
   /// Interface for the IDocumentContainer class.
   /// </summary>
   public interface IDocumentContainer
   {
      void Grid_Sort(string sortProperty);

      /// <summary>
      /// The nullable bool allows a third answer besides true and false.
      /// </summary>
      bool? Grid_GetSortDirection(string sortProperty);

      void ShowNotification(Type typeSource, string message, MessageLevel messageLevel);

      void File_OpenFolders();

      void File_OpenFiles();

      FileMarkMode FileMarkMode { get; }
   }
}
