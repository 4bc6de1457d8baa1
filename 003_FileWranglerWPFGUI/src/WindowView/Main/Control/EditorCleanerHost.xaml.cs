/*
 * User control that hosts the cleaner editor, exposing its DataContext as the main window's view
 * model and attaching its own command bindings.
 */
using FileWrangler.WPFGUI.Commands;
using WelmeLio.Core.WPFGUI.Control.Event;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileWrangler.WPFGUI.WindowView.Main.Control
{
    /// <summary>
    /// Interaction logic for EditorCleanerHost.xaml
    /// </summary>
    public partial class EditorCleanerHost : UserControl
    {
        /// <summary>
        /// Created on first access and kept, so every read returns the same collection.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public EditorCleanerHost()
            : base()
        {
            InitializeComponent();
            // Called after InitializeComponent; the collection is empty, so no bindings are added
            // yet.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }

        public WindowMainModel ViewModel
        {
            get
            {
                // A direct cast, so a DataContext of any other type throws; null passes through as
                // null.
                return (WindowMainModel)this.DataContext;
            }
        }

        #region Routed Commands

        private CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    _routedCommandBindings = new CommandBindingCollection();
                }

                return _routedCommandBindings;
            }
        }

        #endregion

    }
}
