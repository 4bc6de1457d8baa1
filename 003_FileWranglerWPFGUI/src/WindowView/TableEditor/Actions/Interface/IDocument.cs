using System;


using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface
{
   /// <summary>
   /// Defines the Document that interfaces with an Action.
   /// </summary>
   public interface IDocument : IDisposable
   {
      /// <summary>
      /// Gets access to the enclosed DataView.
      /// </summary>
      View DataView { get; }
      /// <summary>
      /// Gets the broker for Undo processes.
      /// </summary>
      ActionUndoBroker UndoBroker { get; }
   }
}
