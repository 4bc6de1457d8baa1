/*
 * Supplies the standard commands that CommandMacros merges into its list. When the type is first
 * used, it registers image and help metadata for CoreCommands.Options and Exit with
 * SystemCommandMeta. It also decides which key and modifier pairs may serve as gestures. IsValid
 * is the validator GestureMacros passes to the GestureItemSet it creates.
 */
using System.Collections.Generic;
using System.Windows.Input;

using FileWrangler.WPFGUI.Commands;

using WelmeLio.Core.WPFGUI.Command.Meta;
using WelmeLio.Core.WPFGUI.Command.Model;

using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;

namespace FileWrangler.WPFGUI.Commands.Macro
{
    public static class LocalCommandHelper
    {
        /// <summary>
        /// Runs before the first call to any method here, so the metadata is registered once
        /// CommandMacros calls ListAppCommands.
        /// </summary>
        static LocalCommandHelper()
        {
            SystemCommandMeta.AddCommands(new KeyValuePair<RoutedCommand, CommandMeta>[]
            {
                new KeyValuePair<RoutedCommand, CommandMeta>
                (CoreCommands.Options, 
                new CommandMeta() { ImageResource = "manufacturing-process-2-gears-filled", HelpText = "Open the applications options window."}),

                new KeyValuePair<RoutedCommand, CommandMeta>(CoreCommands.Exit, 
                new CommandMeta() { ImageResource = "exit", HelpText = "Close the application."})

            });
        }


        /// <summary>
        /// A lazy iterator. ApplicationCommands.Delete is listed, so it can receive a gesture, but
        /// SetDefault gives it none.
        /// </summary>
        public static IEnumerable<RoutedCommand> ListAppCommands()
        {
            yield return ApplicationCommands.Cut;
            yield return ApplicationCommands.Copy;
            yield return ApplicationCommands.Paste;
            yield return ApplicationCommands.Delete;

            yield return ApplicationCommands.Undo;
            yield return ApplicationCommands.Redo;

            yield return CoreCommands.Options;
            yield return CoreCommands.Exit;
        }


        /// <summary>
        /// The checks run in order: empty pair, reserved Alt letters, keys claimed by
        /// TextGridControl, then key classes. Traced examples: S alone fails as a bare letter;
        /// Ctrl+S passes; Shift+A fails because Shift is outside the Control, Alt and Windows mask;
        /// F5 alone passes unless an earlier check claims it.
        /// </summary>
        public static bool IsValid(Key key, ModifierKeys modifiers)
        {
            if (key == Key.None && modifiers == ModifierKeys.None)
            {
                return false;
            }

            if (IsGestureUsed(key, modifiers))
            {
                return false;
            }

            if (TextGridControl.IsGestureUsed(key, modifiers))
            {
                return false;
            }

            // Keys F1 to F24 and the numpad range NumPad0 through Divide pass with any modifiers
            // once the earlier checks are cleared. That numpad range also covers Multiply, Add,
            // Separator, Subtract and Decimal.
            if ((key >= Key.F1 && key <= Key.F24) || (key >= Key.NumPad0 && key <= Key.Divide))
            {
                // Function and number pad keys are always valid.
                return true;
            }

            if ((modifiers & (ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Windows)) != 0)
            {
                // Matches the Windows, Ctrl and Alt keys themselves, so for example Ctrl with
                // Key.LeftCtrl is rejected.
                if ((key >= Key.LWin && key <= Key.RWin) || (key >= Key.LeftCtrl && key <= Key.RightAlt))
                {
                    // A modifier key on its own is not a gesture.
                    return false;
                }

                return true;
            }


            if ((key >= Key.D0 && key <= Key.D9) ||
                (key >= Key.A && key <= Key.Z))
            {
                // Digits and letters need a modifier.
                return false;
            }

            return true;
        }


        public static bool IsGestureUsed(Key key, ModifierKeys modifiers)
        {
            // This is a bit test, so Ctrl+Alt+F and Alt+Shift+F count as used too. Any key not
            // listed stays free with Alt.
            if ((modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                switch (key)
                {
                    case Key.L:
                    case Key.R:
                    case Key.T:
                    case Key.N:
                    case Key.V:
                    case Key.C:
                    case Key.F:
                    case Key.A:
                    case Key.H:
                        return true;
                }
            }

            return false;
        }
    }
}
