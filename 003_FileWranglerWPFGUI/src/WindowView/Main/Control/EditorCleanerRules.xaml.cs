using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using FileWrangler.WPFGUI.Commands;
using WelmeLio.Core.MVVM.Interface;
using WelmeLio.Core.WPFGUI.Control.Event;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.Extensions.Interface;

namespace FileWrangler.WPFGUI.WindowView.Main.Control
{
    /// <summary>
    /// Interaction logic for EditorCleanerRules.xaml
    /// </summary>
    public partial class EditorCleanerRules : UserControl, IFocusableElement
    {
        /// <summary>
        /// Created on first use, so the bindings exist before the constructor adds them to
        /// CommandBindings.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        #region Constructors and Destructor (3)

        /// <summary>
        /// Initializes a new instance of the EditorCleanerRules class.
        /// </summary>
        public EditorCleanerRules()
            : base()
        {
            InitializeComponent();
            // The collection starts empty; commands added to it later are picked up because the
            // same instance is reused.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }

        #endregion Constructors and Destructor

        #region Properties (2)

        public WindowMainModel ViewModel
        {
            get
            {
                return (WindowMainModel)this.DataContext;
            }
        }

        #endregion Properties

        #region Public Methods (2)

        /// <summary>
        /// Kept empty to satisfy IFocusableElement.
        /// </summary>
        public void UpdateFocus()
        {
        }

        #endregion Public Methods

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

        #region Event Handlers (2)

        /// <summary>
        /// Called when the right mouse button is pressed on the list box.
        /// </summary>
        /// <param name="oSender">The o sender.</param>
        /// <param name="eMouse">The MouseButtonEventArgs instance containing the event data.</param>
        private void ListBox_PreviewMouseRightButtonDown(object oSender, MouseButtonEventArgs eMouse)
        {
            // A right click only moves focus and is marked handled, so the current selection stays
            // intact for the context menu.
            ListBox ltvTarget = oSender as ListBox;
            if (ltvTarget != null)
            {
                ltvTarget.Focus();
                eMouse.Handled = true;
            }
        }

        /// <summary>
        /// Called when [list box selection change].
        /// </summary>
        /// <param name="oSender">The o sender.</param>
        /// <param name="eSelection">The SelectionChangedEventArgs instance containing the event data.</param>
        private void ListBox_SelectionChanged(object oSender, SelectionChangedEventArgs eSelection)
        {
            ListBox ltvTarget = oSender as ListBox;
            // The items source may be the selecting collection itself or a CollectionView over it;
            // FindSource handles both.
            IListCollectionSelect ilcSource = this.FindSource(ltvTarget?.ItemsSource);

            if (ilcSource != null)
            {                
                // The selection flags on the source items are kept in step, since virtualised rows
                // may not exist to report changes themselves.
                ilcSource.UpdateVirtualisedViewItems(eSelection.AddedItems, eSelection.RemovedItems);

                // this case is when you press left mouse button down on an item multiple item selection
                // this gets fired first dispite the first event clearing the selection
                // This breaks the mulitiple selection
                if (eSelection.AddedItems.Count == 0 && eSelection.RemovedItems.Count > 1)
                {
                    // in this case we found that remove multiple items at the same time
                    ilcSource.UpdateViewItemsNotIn(ltvTarget.SelectedItems, false);
                }
            }
        }

        /// <summary>
        /// Returns null when the source is neither the collection nor a view over it, and the
        /// handler then does nothing.
        /// </summary>
        private IListCollectionSelect FindSource(IEnumerable source)
        {
            IListCollectionSelect ilcResult = source as IListCollectionSelect;
            if (ilcResult == null)
            {
                ilcResult = (source as CollectionView)?.SourceCollection as IListCollectionSelect;
            }
            return ilcResult;
        }
        #endregion Event Handlers
    }
}
