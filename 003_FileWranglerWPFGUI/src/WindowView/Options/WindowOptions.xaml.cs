/*
 * Code-behind for the options dialog, which leaves its decisions to a WindowOptionsModel held in
 * DataContext. The Close command carries a string parameter to the model. CompleteOperation runs
 * the requested action, such as saving, and the window then closes, while the Closing handler asks
 * the model to confirm and may cancel. Window placement is read from the model's view settings
 * when the DataContext is assigned. It is written back once the window has closed, after which the
 * event handlers are detached.
 */
using System;
using System.ComponentModel;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using System.Collections.Generic;

using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;

using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;

using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using FileWrangler.WPFGUI.WindowView.Options.Pages.Shared;
using FileWrangler.WPFGUI.WindowView.Options.Pages;
using FileWrangler.WPFGUI.WindowView.Options.Params;
using WelmeLio.Windows.API.Helper;

namespace FileWrangler.WPFGUI.WindowView.Options
{
    public partial class WindowOptions : ThemeWindow
    {
        /// <summary>
        /// Created on the first read of RoutedCommandBindings and reused afterwards.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        public WindowOptions()
        {
            this.InitializeComponent();
            this.Loaded += Window_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;
            // Binds ApplicationCommands.Close to this window, so controls using that command reach
            // ActionClose and CanClose.
            this.CommandBindings.AddRange(RoutedCommandBindings);
        }

        /// <summary>
        /// Runs once the window handle exists, which hiding the caption buttons relies on; the
        /// owner's icon is copied only when an owner was set.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            if (this.Owner != null)
            {
                this.Icon = this.Owner.Icon;
            }
            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }

        public WindowOptionsModel ViewModel
        {
            get => (WindowOptionsModel)this.DataContext;
        }

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    _routedCommandBindings = new CommandBindingCollection
                    {
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
                    };
                }
                return _routedCommandBindings;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter, e.g. "Save", selects what the model does; a non-string
            // parameter becomes null and only closes.
            this.DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
            this.Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute starts as false, so the Close command stays disabled until a view model
            // is bound.
            if (ViewModel == null)
            {
                return;
            }
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }

        #region · Events ·

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // ConfirmClose may save, discard or keep the edits; a false result keeps the window
            // open.
            e.Cancel = !ViewModel.ConfirmClose();
            // True when a change was saved or is still pending; with no parameters the lifted
            // comparison gives false.
            this.DialogResult = ViewModel?.Parameters?.TotalChangeCount > 0;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stores the final window placement under the Position path of the view settings.
            WindowPosition objPos = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            objPos.WindowToSettings(this);
            this.Loaded -= Window_Loaded;
            this.Closing -= Window_Closing;
            this.Closed -= Window_Closed;
            this.DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Restores the saved placement each time a view model is assigned.
            WindowPosition objPos = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            objPos.SettingsToWindow(this, null, null, false);
        }

        #endregion · Events ·

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks Ctrl+Up and Ctrl+Down as handled in the tunnelling phase, so child controls
            // never receive them.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                switch (e.Key)
                {
                    case Key.Up:
                    case Key.Down:
                        e.Handled = true;
                        break;
                }
            }
        }
    }
}
