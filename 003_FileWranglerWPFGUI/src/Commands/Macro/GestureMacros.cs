/*
 * Loads keyboard gestures for the commands in CommandMacros.CommandList from the path that
 * FilePath.Gestures_GetPath returns. When nothing is applied, it falls back to a built-in default
 * set. Read and write failures are swallowed, so startup goes on with the defaults if the file is
 * missing or unreadable. The defaults are then written back so that the next start finds a file.
 */
using System;
using System.IO;
using System.Windows.Input;

using FileWrangler.WPFGUI.Commands;
using FileWrangler.WPFGUI.Constant;

using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.ApplicationCore.Boot.Interfaces;


namespace FileWrangler.WPFGUI.Commands.Macro
{
    public static class GestureMacros
    {
        /// <summary>
        /// Written as an extension on IAppEnvironmentService, so startup code can call
        /// appEnvironment.LoadGestures().
        /// </summary>
        public static void LoadGestures(this IAppEnvironmentService appEnvironment)
        {
            GestureItemSet gestureItemSet = null;

            String strPath = FilePath.Gestures_GetPath(appEnvironment);

            // Any exception while reading leaves gestureItemSet at null.
            try
            {
                gestureItemSet = GestureItemSet.FromFile(strPath);
            }
            catch
            {
            }

            int iLoaded = GestureItemSet.ToCommands(gestureItemSet, CommandMacros.CommandList);

            // A result of 0 from ToCommands replaces the set with the defaults, whether it came
            // from a failed read or from a file that applies to no command.
            if (iLoaded == 0)
            {
                gestureItemSet = CreateDefault();
                GestureItemSet.ToCommands(gestureItemSet, CommandMacros.CommandList);

                try
                {
                    // A save is attempted only on the default path. If it fails, the failure is
                    // ignored and the defaults still apply for this session.
                    GestureItemSet.ToFile(gestureItemSet, strPath);
                }
                catch
                {
                }
            }
        }


        #region Default Gestures

        public static GestureItemSet CreateDefault()
        {
            // LocalCommandHelper.IsValid is handed to the new set as its gesture validator.
            GestureItemSet gestureItemSet = new GestureItemSet(LocalCommandHelper.IsValid);
            
            return gestureItemSet.SetDefault();
        }


        public static GestureItemSet SetDefault(this GestureItemSet gestureItemSet)
        {
            // Clear comes first, so calling SetDefault on a set that already holds gestures resets
            // it.
            gestureItemSet.Clear();

            // Application wide gestures
            gestureItemSet.SetGesture(ApplicationCommands.Cut, Key.X, ModifierKeys.Control);
            gestureItemSet.SetGesture(ApplicationCommands.Copy, Key.C, ModifierKeys.Control);
            gestureItemSet.SetGesture(ApplicationCommands.Paste, Key.V, ModifierKeys.Control);
            gestureItemSet.SetGesture(ApplicationCommands.Undo, Key.Z, ModifierKeys.Control);
            gestureItemSet.SetGesture(ApplicationCommands.Redo, Key.Y, ModifierKeys.Control);

            // Alt+F4 for Exit. F4 falls in the function-key class that IsValid allows.
            gestureItemSet.SetGesture(CoreCommands.Exit, Key.F4, ModifierKeys.Alt);

            gestureItemSet.SetGesture(FileWranglerCommands.LocationOpen, Key.O, ModifierKeys.Control);            

            // File list helper.
            gestureItemSet.SetGesture(FileWranglerCommands.FileListRefresh, Key.F5, ModifierKeys.None);
            gestureItemSet.SetGesture(FileWranglerCommands.FileListSelectAll, Key.A, ModifierKeys.Control);

            gestureItemSet.SetGesture(FileWranglerCommands.AutoSizeColumnWidth, Key.F7, ModifierKeys.None);

            gestureItemSet.SetGesture(FileWranglerCommands.OperationStart, Key.R, ModifierKeys.Control);

            // RulesetSave gets two SetGesture calls, Alt+O and Ctrl+S. O is not among the Alt
            // letters that IsGestureUsed reserves.
            gestureItemSet.SetGesture(RuleSetCommands.RulesetSave, Key.O, ModifierKeys.Alt);
            gestureItemSet.SetGesture(RuleSetCommands.RulesetSave, Key.S, ModifierKeys.Control);            

            gestureItemSet.SetGesture(RuleSetCommands.DuplicateRule, Key.D, ModifierKeys.Control);
            // Key.OemMinus is the main-keyboard minus key. The numpad Subtract key is a separate
            // Key value and is not bound here.
            gestureItemSet.SetGesture(RuleSetCommands.DeleteRule, Key.OemMinus, ModifierKeys.Control);

            // Alt+Up and Alt+Down clear the reserved Alt letters. As non-letter keys with Alt,
            // they reach the modifier rule that returns true.
            gestureItemSet.SetGesture(RuleSetCommands.MoveRuleUp, Key.Up, ModifierKeys.Alt);
            gestureItemSet.SetGesture(RuleSetCommands.MoveRuleDown, Key.Down, ModifierKeys.Alt);

            gestureItemSet.SetGesture(RuleSetCommands.ShowGuide, Key.I, ModifierKeys.Control);            

            return gestureItemSet;
        }

        #endregion
    }
}
