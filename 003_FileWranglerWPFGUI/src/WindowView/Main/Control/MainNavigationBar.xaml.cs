/*
 * Navigation bar control that exposes its DataContext as the main window's view model and attaches
 * its own command bindings.
 */
using FileWrangler.WPFGUI.Commands;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileWrangler.WPFGUI.WindowView.Main.Control
{
    /// <summary>
    /// Interaction logic for MainNavigationBar.xaml
    /// </summary>
    public partial class MainNavigationBar : UserControl
    {
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public MainNavigationBar()
            : base()
        {
            InitializeComponent();
            // Called after InitializeComponent; the collection starts empty, so no bindings are
            // added at this point.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }

        public WindowMainModel ViewModel
        {
            get
            {
                // A direct cast, so any other DataContext type throws, while null gives null.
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
