/*
 * Builds, once, a single name-sorted, read-only list of every command the application offers: the
 * standard ones from LocalCommandHelper, then FileWranglerCommands, then RuleSetCommands. It also
 * builds a read-only dictionary over the same objects, keyed by Name, for FindCommand.
 * GestureMacros applies saved or default gestures against CommandList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;

using FileWrangler.WPFGUI.Commands;

using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.ApplicationCore.WPF.Commands;

namespace FileWrangler.WPFGUI.Commands.Macro
{
    public static class CommandMacros
    {
        static CommandMacros()
        {
            s_listCommands = ListCommands();

            // ToDictionary throws ArgumentException on a repeated Name, which fails this type's
            // initialization. The dictionary compares keys case-sensitively, unlike the sort.
            s_lookupCommands = new ReadOnlyDictionary
                <String, RoutedCommand>(s_listCommands.ToDictionary(item => item.Name));
        }

        public static ReadOnlyCollection<RoutedCommand> CommandList => s_listCommands;
        public static ReadOnlyDictionary<String, RoutedCommand> CommandLookup => s_lookupCommands;


        /// <summary>
        /// Returns null instead of throwing when no command has exactly this name.
        /// </summary>
        public static RoutedCommand FindCommand(String name)
        {
            if (s_lookupCommands.TryGetValue(name, out RoutedCommand command))
            {
                return command;
            }

            return null;
        }


        private static ReadOnlyCollection<RoutedCommand> ListCommands()
        {
            List<RoutedCommand> listCommands = new List<RoutedCommand>();

            listCommands.AddRange(LocalCommandHelper.ListAppCommands());
            listCommands.AddRange(CommandHelper.GetCommands(typeof(FileWranglerCommands)));
            listCommands.AddRange(CommandHelper.GetCommands(typeof(RuleSetCommands)));

            // The sort ignores case and uses the current culture, so for example "Copy" sorts
            // before "Cut".
            listCommands.Sort((left, right) =>
            {
                return String.Compare(left.Name, right.Name, StringComparison.CurrentCultureIgnoreCase);
            });

            return listCommands.AsReadOnly();
        }


        private static readonly ReadOnlyCollection<RoutedCommand> s_listCommands;
        private static readonly ReadOnlyDictionary<String, RoutedCommand> s_lookupCommands;
    }
}
