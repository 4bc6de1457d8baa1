/*
 * Code-behind for a table editor dialog that passes user commands to a view model taken from its
 * DataContext. The constructor hooks the lifetime events and copies a lazily built set of command
 * bindings into the window. Standard commands such as Save, Undo or Paste, and the custom
 * WindowEditCommands, then reach the matching view model command through CommandMap. Many of them
 * add an argument that picks a cell placement, a zoom direction or a selection mode. The window
 * position is read from the view model's settings when the DataContext changes and written back on
 * Closed. After that the handlers are detached and the view model's Parameters are cleared. The
 * Close command returns the view model's verdict as the dialog result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using FileWrangler.WPFGUI.WindowView.TableEditor.Commands;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Windows.API.Helper;
using FileWrangler.WPFGUI.WindowView.TableEditor.Constant;

namespace FileWrangler.WPFGUI.WindowView.TableEditor;

public partial class WindowTableEditor : ThemeWindow
{
    /// <summary>
    /// Cache behind ViewCommandBindings; it stays null until the property is first read, which the
    /// constructor does.
    /// </summary>
    CommandBindingCollection _commandBindings;

    /// <summary>
    /// Sets up the window in a fixed order: XAML elements first, then event hooks, then command
    /// bindings, then the grid colour scheme.
    /// </summary>
    public WindowTableEditor()
    {
        // Must run first because it creates the XAML-named elements, such as gridView, that later
        // lines use.
        this.InitializeComponent();

        // These subscriptions happen after InitializeComponent, so a DataContext assigned inside
        // the XAML load would not raise Window_DataContextChanged. Only later assignments restore
        // the saved position.
        this.Loaded += this.Window_Loaded;
        // Every handler hooked here is unhooked again in Window_Closed, so both lists must be kept
        // in step when handlers are added or removed.
        this.Closing += this.Window_Closing;
        this.Closed += this.Window_Closed;
        this.DataContextChanged += this.Window_DataContextChanged;

        // Reading ViewCommandBindings builds the cached collection on first use, and AddRange
        // copies its bindings into the window's own CommandBindings. After this point, changes to
        // the cached collection do not reach the window.
        this.CommandBindings.AddRange(ViewCommandBindings);

        // The grid gets a colour scheme only when the located visual service is exactly the
        // FileWrangler implementation. With any other service, or none, the grid keeps whatever
        // scheme it already had.
        if(ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() is Services.FileWranglerAppVisualService appVisual)
            this.gridView.ColorScheme = appVisual.Scheme;
    }

    /// <summary>
    /// WPF raises SourceInitialized once the native window handle exists, so window-level changes
    /// that need that handle belong here rather than in the constructor.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
        // Owner must be set before the window is shown for the icon to be taken over; without an
        // owner the window keeps its own icon.
        if(this.Owner is not null)
            this.Icon = this.Owner.Icon;

        // Runs before the base call, so the helper acts on the handle before any SourceInitialized
        // listeners run.
        WindowHelper.HideMaximizeBox(this);
        base.OnSourceInitialized(e);
    }

    /// <summary>
    /// Hard cast of DataContext: it yields null when no DataContext is set and throws
    /// InvalidCastException when the DataContext is some other type. The command lambdas guard with
    /// ?., but Window_Closed and Window_DataContextChanged dereference it directly and so need a
    /// view model to be present.
    /// </summary>
    public WindowTableEditorModel ViewModel => (WindowTableEditorModel)this.DataContext;

    // ---------------------------
    #region Commands

    /// <summary>View commands</summary>
    public CommandBindingCollection ViewCommandBindings
    {
        // Each routed command is bound to a pair of lambdas: one that executes and one that
        // answers CanExecute. Both read this.ViewModel only when the command fires, so a view
        // model assigned after construction is still used. When there is no view model, null is
        // handed to CommandMap in place of the command.
        get 
        {
            // ??= builds the collection on the first read only; every later read returns the same
            // instance, so the bindings are created once per window.
            return this._commandBindings ??= new()
            {
                #region Close

                new CommandBinding(ApplicationCommands.Close, this.ActionClose, this.CanClose),

                #endregion

                #region Save

                new CommandBinding(ApplicationCommands.Save,
                                   (sender, args) =>
                                   {
                                       // Save goes to the view model's document save command; the
                                       // execute and can-execute sides name the same command so
                                       // that they stay consistent.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandDocumentSave);
                                   },
                                   (sender, args) =>
                                   {
                                       // The can-execute side decides whether menu items and
                                       // shortcuts for this command are enabled.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandDocumentSave);
                                   }
                                  ),

                #endregion

                #region Copy/Paste/Delete

                #region Cut

                new CommandBinding(ApplicationCommands.Cut,
                                   (sender, args) =>
                                   {
                                       // Cut and Copy, below, pass no extra argument, unlike the
                                       // Paste family.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandCut);
                                   },
                                   (sender, args) =>
                                   {
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandCut);
                                   }
                                  ),

                #endregion

                #region Copy

                new CommandBinding(ApplicationCommands.Copy,
                                   (sender, args) =>
                                   {
                                       // Forwards Copy to the view model's copy command with no
                                       // extra argument.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandCopy);
                                   },
                                   (sender, args) =>
                                   {
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandCopy);
                                   }
                                  ),

                #endregion

                #region Paste

                new CommandBinding(ApplicationCommands.Paste,
                                   (sender, args) =>
                                   {
                                       // Plain Paste uses CellPlacement.Overwrite. All four paste
                                       // bindings share CommandPaste and differ only in the
                                       // placement value, so new paste modes are added as further
                                       // bindings with another CellPlacement.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandPaste, CellPlacement.Overwrite);
                                   },
                                   (sender, args) =>
                                   {
                                       // The can-execute check passes the same placement as the
                                       // execute call, so the command can answer differently for
                                       // each paste mode.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandPaste, CellPlacement.Overwrite);
                                   }
                                  ),

                                  #region Paste insert items

                                  new CommandBinding(WindowEditCommands.PasteInsert,
                                                     (sender, args) =>
                                                     {
                                                         // PasteInsert passes CellPlacement.BeforePosition to
                                                         // the same paste command.
                                                         CommandMap.Exceute(sender, args,
                                                                            this.ViewModel?.CommandPaste, CellPlacement.BeforePosition);
                                                     },
                                                     (sender, args) =>
                                                     {
                                                         // Uses the same BeforePosition argument as the
                                                         // execute side above.
                                                         CommandMap.CanExceute(sender, args,
                                                                               this.ViewModel?.CommandPaste, CellPlacement.BeforePosition);
                                                     }
                                                    ),

                                  #endregion

                                  #region Paste end of list

                                  new CommandBinding(WindowEditCommands.PasteAppend,
                                                     (sender, args) =>
                                                     {
                                                         // PasteAppend passes CellPlacement.Append to the
                                                         // same paste command.
                                                         CommandMap.Exceute(sender, args,
                                                                            this.ViewModel?.CommandPaste, CellPlacement.Append);
                                                     },
                                                     (sender, args) =>
                                                     {
                                                         // Uses the same Append argument as the execute side
                                                         // above.
                                                         CommandMap.CanExceute(sender, args,
                                                                               this.ViewModel?.CommandPaste, CellPlacement.Append);
                                                     }
                                                    ),

                                  #endregion

                                  #region Paste without null overwrite

                                  new CommandBinding(WindowEditCommands.PasteTransparent,
                                                     (sender, args) =>
                                                     {
                                                         // PasteTransparent passes
                                                         // CellPlacement.OverwriteTransparent, the fourth
                                                         // placement used with CommandPaste.
                                                         CommandMap.Exceute(sender, args,
                                                                            this.ViewModel?.CommandPaste, CellPlacement.OverwriteTransparent);
                                                     },
                                                     (sender, args) =>
                                                     {
                                                         // Uses the same OverwriteTransparent argument as the
                                                         // execute side above.
                                                         CommandMap.CanExceute(sender, args,
                                                                               this.ViewModel?.CommandPaste, CellPlacement.OverwriteTransparent);
                                                     }
                                                    ),

                                  #endregion

                #endregion

                #region Delete

                new CommandBinding(ApplicationCommands.Delete,
                                   (sender, args) =>
                                   {
                                       // ApplicationCommands.Delete maps to CommandDelete. It is a
                                       // separate command from the row deletion bindings further
                                       // down.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandDelete);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandDelete for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandDelete);
                                   }
                                  ),
#endregion

                #endregion

                #region Edit

                #region Rows add above

                new CommandBinding(WindowEditCommands.RowsAddAbove,
                                   (sender, args) =>
                                   {
                                       // The three row-add bindings share CommandRowsAdd and pass
                                       // BeforePosition, AfterPosition or Append.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsAdd, CellPlacement.BeforePosition);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same BeforePosition argument for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsAdd, CellPlacement.BeforePosition);
                                   }
                                  ),

                #endregion

                #region Rows add below

                new CommandBinding(WindowEditCommands.RowsAddBelow,
                                   (sender, args) =>
                                   {
                                       // RowsAddBelow passes CellPlacement.AfterPosition.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsAdd, CellPlacement.AfterPosition);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same AfterPosition argument for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsAdd, CellPlacement.AfterPosition);
                                   }
                                  ),

                #endregion

                #region Rows add append

                new CommandBinding(WindowEditCommands.RowsAddAppend,
                                   (sender, args) =>
                                   {
                                       // RowsAddAppend passes CellPlacement.Append, the same value
                                       // PasteAppend uses for paste.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsAdd, CellPlacement.Append);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same Append argument for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsAdd, CellPlacement.Append);
                                   }
                                  ),

                #endregion

                #region Duplicate row above

                new CommandBinding(WindowEditCommands.RowsDuplicateAbove,
                                   (sender, args) =>
                                   {
                                       // Duplication shares CommandRowsDuplicate and uses only the
                                       // before and after placements; no append variant is bound.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsDuplicate, CellPlacement.BeforePosition);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same BeforePosition argument for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsDuplicate, CellPlacement.BeforePosition);
                                   }
                                  ),

                #endregion

                #region Duplicate row below

                new CommandBinding(WindowEditCommands.RowsDuplicateBelow,
                                   (sender, args) =>
                                   {
                                       // RowsDuplicateBelow passes CellPlacement.AfterPosition.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsDuplicate, CellPlacement.AfterPosition);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same AfterPosition argument for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsDuplicate, CellPlacement.AfterPosition);
                                   }
                                  ),

                #endregion

                #region Delete line

                new CommandBinding(WindowEditCommands.RowsDelete,
                                   (sender, args) =>
                                   {
                                       // The row commands from here to auto size each map one
                                       // WindowEditCommands entry to its own view model command,
                                       // with no extra argument.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsDelete);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandRowsDelete for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsDelete);
                                   }
                                  ),

                #endregion

                #region Sort rows

                new CommandBinding(WindowEditCommands.SortRows,
                                   (sender, args) =>
                                   {
                                       // SortRows maps to CommandRowsSort.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsSort);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandRowsSort for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsSort);
                                   }
                                  ),

                #endregion

                #region Delete empty rows

                new CommandBinding(WindowEditCommands.RowsDeleteEmpty,
                                   (sender, args) =>
                                   {
                                       // RowsDeleteEmpty maps to CommandRowsDeleteEmpty.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsDeleteEmpty);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandRowsDeleteEmpty for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsDeleteEmpty);
                                   }
                                  ),

                #endregion

                #region Delete duplicate rows

                new CommandBinding(WindowEditCommands.DeleteDuplicateRows,
                                   (sender, args) =>
                                   {
                                       // DeleteDuplicateRows maps to CommandRowsDeleteDuplicate.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsDeleteDuplicate);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandRowsDeleteDuplicate for the
                                       // can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsDeleteDuplicate);
                                   }
                                  ),

                #endregion

                #region Delete all lines

                new CommandBinding(WindowEditCommands.RowsDeleteAll,
                                   (sender, args) =>
                                   {
                                       // RowsDeleteAll maps to CommandRowsDeleteAll.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRowsDeleteAll);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandRowsDeleteAll for the can-execute
                                       // check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRowsDeleteAll);
                                   }
                                  ),

                #endregion

                #region Auto size columns

                new CommandBinding(WindowEditCommands.AutoSizeColumnWidth,
                                   (sender, args) =>
                                   {
                                       // AutoSizeColumnWidth maps to CommandAutoSizeColumnWidth.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandAutoSizeColumnWidth);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandAutoSizeColumnWidth for the
                                       // can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandAutoSizeColumnWidth);
                                   }
                                  ),

                #endregion

                #endregion

                #region Zoom

                #region Zoom in

                new CommandBinding(WindowEditCommands.ZoomIn,
                                   (sender, args) =>
                                   {
                                       // All three zoom bindings share CommandZoom and pass a
                                       // ZoomDirection: In, Out or Reset.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandZoom, ZoomDirection.In);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same ZoomDirection.In argument for the
                                       // can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandZoom, ZoomDirection.In);
                                   }
                                  ),

                #endregion

                #region Zoom out

                new CommandBinding(WindowEditCommands.ZoomOut,
                                   (sender, args) =>
                                   {
                                       // ZoomOut passes ZoomDirection.Out.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandZoom, ZoomDirection.Out);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same ZoomDirection.Out argument for the
                                       // can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandZoom, ZoomDirection.Out);
                                   }
                                  ),

                #endregion

                #region Zoom reset

                new CommandBinding(WindowEditCommands.ZoomReset,
                                   (sender, args) =>
                                   {
                                       // ZoomReset passes ZoomDirection.Reset.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandZoom, ZoomDirection.Reset);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same ZoomDirection.Reset argument for the
                                       // can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandZoom, ZoomDirection.Reset);
                                   }
                                  ),

                #endregion

                #endregion

                #region Select All / None

                #region Select all

                new CommandBinding(WindowEditCommands.SelectAll,
                                   (sender, args) =>
                                   {
                                       // Select all and select none share CommandSelect and differ
                                       // only in the boolean: true here for SelectAll.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandSelect, true);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same true argument for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandSelect, true);
                                   }
                                  ),

                #endregion

                #region Select none

                new CommandBinding(WindowEditCommands.SelectNone,
                                   (sender, args) =>
                                   {
                                       // False here for SelectNone.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandSelect, false);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same false argument for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandSelect, false);
                                   }
                                  ),

                #endregion

                #endregion

                #region Undo

                new CommandBinding(ApplicationCommands.Undo,
                                   (sender, args) =>
                                   {
                                       // Undo and Redo map the standard application commands to
                                       // the view model's undo and redo commands.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandUndo);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandUndo for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandUndo);
                                   }
                                  ),

                #endregion

                #region Redo

                new CommandBinding(ApplicationCommands.Redo,
                                   (sender, args) =>
                                   {
                                       // Redo maps ApplicationCommands.Redo to CommandRedo.
                                       CommandMap.Exceute(sender, args,
                                                          this.ViewModel?.CommandRedo);
                                   },
                                   (sender, args) =>
                                   {
                                       // Uses the same CommandRedo for the can-execute check.
                                       CommandMap.CanExceute(sender, args,
                                                             this.ViewModel?.CommandRedo);
                                   }
                                  ),

                #endregion
            };
        }
    }

    #region Close

    /// <summary>
    /// Handler for ApplicationCommands.Close. The command parameter goes to the view model only if
    /// it is a string; any other parameter becomes null.
    /// </summary>
    private void ActionClose(object sender, ExecutedRoutedEventArgs e)
    {
        // WPF allows DialogResult to be set only on a window opened with ShowDialog, so this
        // handler assumes the window was shown that way. It also assumes a view model is present,
        // because ViewModel is not null-checked here.
        this.DialogResult = this.ViewModel.CompleteOperation(e.Parameter as string);
        // Close then raises Closing and Closed, and Window_Closed saves the position and releases
        // the model.
        this.Close();
    }

    /// <summary>
    /// Decides whether the Close command is enabled, using the same string-or-null parameter as
    /// ActionClose.
    /// </summary>
    private void CanClose(object sender, CanExecuteRoutedEventArgs e)
    {
        // Returning early leaves CanExecute at its default of false, so Close stays disabled until
        // a view model is set.
        if(this.ViewModel is null)
            return;

        // The view model's answer becomes the enablement of every control bound to Close.
        e.CanExecute = this.ViewModel.CanCompleteOperation(e.Parameter as string);
    }

    #endregion

    #endregion

    // ---------------------------
    #region Window

    #region Window loading/closing

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {

    }

    /// <summary>
    /// Handler hooked in the constructor and unhooked in Window_Closed; it does nothing with the
    /// cancel arguments, so closing is never cancelled here.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {

    }

    /// <summary>
    /// Runs once after the window has closed and requires a view model. It saves the position,
    /// detaches handlers, then clears Parameters.
    /// </summary>
    private void Window_Closed(object sender, EventArgs e)
    {
        // Save setting
        new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"))
           .WindowToSettings(this);

        // Remove event handlers for memory management
        this.Loaded -= this.Window_Loaded;
        // Detaching mirrors the subscriptions made in the constructor so that the window holds no
        // handler references to itself through these events after closing.
        this.Closing -= this.Window_Closing;
        // The handler removes itself here; this is harmless because Closed is raised only once per
        // window.
        this.Closed -= this.Window_Closed;
        // Detaching this handler first matters: a later DataContext change, such as clearing it,
        // would otherwise run the restore on a closed window with a possibly null view model.
        this.DataContextChanged -= this.Window_DataContextChanged;

        // Release model
        this.ViewModel.Parameters = null;
    }

    #endregion

    #region Data context changed

    /// <summary>
    /// Runs on every DataContext change made after the constructor hooked it, and reapplies the
    /// saved position each time. It reads the same "Position" settings path that Window_Closed
    /// writes, so a reopened editor comes back where it was left. Setting DataContext to null or to
    /// a non-view-model object would fail here, because ViewModel is used without a check.
    /// </summary>
    private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Apply view settings
        new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"))
           .SettingsToWindow(this, 900, 700);
    }

    #endregion

    #endregion

    // ---------------------------
    #region Event call back

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Only swallow up/down keys while Control is held
        if((Keyboard.Modifiers & (ModifierKeys.Control)) != ModifierKeys.Control)
            return;

        // Example: with Ctrl+Shift held, Modifiers is Control|Shift, and masking with Control
        // leaves Control, so the check above passes and Up or Down is handled. With no modifiers
        // the mask gives None and the method returns at once.
        switch(e.Key)
        {
            // Marking a preview event as handled stops WPF from raising the matching KeyDown on
            // the focused element, such as the grid, so Ctrl+Up does not move the grid's current
            // cell.
            case Key.Up:
                // Only Handled is set; no other action is taken for the key.
                e.Handled = true;
                // Returns directly because no further checks follow for this key.
                return;

            // Ctrl+Down is treated the same way as Ctrl+Up.
            case Key.Down:
                // Setting Handled likewise keeps Ctrl+Down from reaching the grid's KeyDown.
                e.Handled = true;
                // Any other key falls out of the switch unhandled and reaches the focused element
                // as usual, even while Control is held.
                return;
        }
    }

    #endregion
}
