using System;
using System.Linq;


using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Constant;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface
{
   /// <summary>
   /// Encapsulates requirements for a specific data Action that can be undone.
   /// </summary>
   public interface ICommandAction
   {
      /// <summary>
      /// Indicates the Action generates data that will need recalculating.
      /// </summary>
      bool StructureChange { get; }

      /// <summary>
      /// Indicates that the clipboard state or clipboard content has been modified.
      /// </summary>
      bool RefreshClipboard { get; }

      /// <summary>
      /// Indicates that the Configuration state has been changed.
      /// </summary>
      bool RefreshConfiguration { get; }

      /// <summary>
      /// Gets any extra action flags that need to be dealt with after an action.
      /// </summary>
      RefreshFlags RefreshFlags { get; }

      /// <summary>
      /// Gets an optional message that can be reported back to the user from the
      /// current operation.
      /// </summary>
      string ResultMessage { get; }

      /// <summary>
      /// Performs an action on the content of the Document.
      /// </summary>
      /// <param name="context">
      /// Primary interface shared between Action and clients.
      /// </param>
      /// <param name="objParams">
      /// Input parameters for the action.
      /// </param>
      /// <returns>
      /// An captured state capable of restoring the action to its previous state.
      /// </returns>
      ActionCapture Execute(ActionContext context, object objParams);
   }
}
