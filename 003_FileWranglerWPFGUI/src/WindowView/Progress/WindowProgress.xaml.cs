/*
 * Shows rename progress in a dialog whose data context must be a WindowProgressModel, and ties the
 * window's life cycle to that model. The constructor subscribes to window events, and each data
 * context change adds the routed command bindings that map the application's commands onto the
 * model's commands. Loaded restores the saved window position, and Closing asks the model whether
 * closing is allowed. Closed saves the position under the same settings path and removes every
 * handler that the constructor added.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FileWrangler.WPFGUI.Commands;
using FileWrangler.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Windows.API.Helper;

namespace FileWrangler.WPFGUI.WindowView.Progress
{
    /// <summary>
    /// Interaction logic for WindowProgress.xaml
    /// </summary>
    public partial class WindowProgress : ThemeWindow
    {
        /// <summary>
        /// Built on the first read of RoutedCommandBindings and then reused, so its command maps
        /// capture the model that was the data context at that moment.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        /// <summary>
        /// 
        /// </summary>
        public WindowProgress()
        {
            InitializeComponent();

            Loaded += WindowView_Loaded;
            Closing += WindowView_Closing;
            Closed += WindowView_Closed;
            DataContextChanged += WindowView_DataContextChanged;

            // The grid gets a transparent color scheme only when the located visual service is the
            // FileWrangler one; otherwise it keeps its default scheme.
            if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is FileWranglerAppVisualService fileWranglerAppVisualService)
            {
                gridView.ColorScheme = fileWranglerAppVisualService.CreateColorSchema(Colors.Transparent);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // With no owner, the window keeps its own icon.
            if (Owner != null)
            {
                Icon = Owner.Icon;
            }

            // OnSourceInitialized is the first point where the native window handle exists, which
            // the title-bar buttons need.
            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }



        /// <summary>
        /// 
        /// </summary>
        public WindowProgressModel ViewModel => (WindowProgressModel)DataContext;



        /// <summary>
        /// 
        /// </summary>
        public CommandBindingCollection RoutedCommandBindings => _routedCommandBindings ??= new CommandBindingCollection
        {
            CommandMap.MapTo(FileWranglerCommands.OperationStart, ViewModel.CommandOperationStart),
            CommandMap.MapTo(FileWranglerCommands.OperationStop, ViewModel.CommandOperationStop),
            CommandMap.MapTo(FileWranglerCommands.AutoSizeColumnWidth, ViewModel.CommandAutoSize),

            CommandMap.MapTo(ApplicationCommands.Close, ViewModel.CommandClose)
        };


        /// <summary>
        /// RoutedCommandBindings reads ViewModel, so the bindings are added once the model is the
        /// data context.
        /// </summary>
        private void WindowView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.AddRange(RoutedCommandBindings);
        }


        private void WindowView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire before a model is assigned, so the position is only restored when
            // one is present.
            if (ViewModel != null)
            {
                WindowPosition windowPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
                windowPosition.SettingsToWindow(this, true);
            }
        }



        private void WindowView_Closing(object sender, CancelEventArgs e)
        {
            // CheckCloseState returns true when no rename is running, so the window closes. It
            // returns null while a rename runs, after stopping it, so the close is cancelled and
            // the window stays open to show the "stopped" message. A missing model also gives null
            // and keeps the window open.
            DialogResult = ViewModel?.CheckCloseState(null);
            if (DialogResult == null)
            {
                e.Cancel = true;
            }
        }


        private void WindowView_Closed(object sender, System.EventArgs e)
        {
            // This is the same "Position" path that Loaded reads, so the next opening restores
            // this size and place.
            WindowPosition windowPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            windowPosition.WindowToSettings(this);

            // Unsubscribing here releases the window's references to its own handlers once it can
            // no longer be shown.
            Loaded -= WindowView_Loaded;
            Closing -= WindowView_Closing;
            Closed -= WindowView_Closed;
            DataContextChanged -= WindowView_DataContextChanged;
        }

    }
}
