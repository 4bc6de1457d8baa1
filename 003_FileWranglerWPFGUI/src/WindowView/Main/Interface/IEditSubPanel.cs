using System;
using System.Windows;
using System.Windows.Controls;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;

namespace FileWrangler.WPFGUI.WindowView.Main.Interface
{
   public interface IEditSubPanel : IDisposable
   {
      /// <summary>
      /// Parent is typed as IEditorPanel, so a sub-panel can reach its owning panel.
      /// </summary>
      IEditorPanel Parent { get; }
      string Title { get; }

      bool CanExecute();
      /// <summary>
      /// Returns a bool, unlike SaveSettings, so each periodic call reports a result to the caller.
      /// </summary>
      bool PeriodCallback();
      void SaveSettings();
   }
}
