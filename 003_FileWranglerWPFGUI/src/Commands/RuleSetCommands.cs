/*
 * Holds the rule-set editor's routed commands as static fields assigned in one static constructor,
 * each with a display name, an owner type, an image key and help text. CommandMacros gathers them
 * through CommandHelper.GetCommands(typeof(RuleSetCommands)) into the same name-keyed lookup as
 * FileWranglerCommands and the standard commands. GestureMacros.SetDefault gives default keys to
 * six of them. Only static members of this internal class are used.
 */
using System;
using System.Collections.Generic;

using FileWrangler.WPFGUI.WindowView.TableEditor.Commands;

using WelmeLio.Core.WPFGUI.Command.Model;

namespace FileWrangler.WPFGUI.Commands
{
    internal class RuleSetCommands
    {
        /// <summary>
        /// Runs once before any field is first read, so each field is set by the time CommandMacros
        /// or GestureMacros reads it.
        /// </summary>
        static RuleSetCommands()
        {
            // New, Open, Save As and Manage have no default gestures, while Save has two.
            RulesetNew = new RoutedRPSCommand("Ruleset New", typeof(RuleSetCommands))
            {
                ImageResource = "create-new",
                HelpText = "Create a new Ruleset."
            };

            RulesetOpen = new RoutedRPSCommand("Ruleset Open", typeof(RuleSetCommands))
            {
                ImageResource = "folder-open-filled_2",
                HelpText = "Open and existing Ruleset."
            };

            // Default gestures are Ctrl+S and Alt+O, both set in GestureMacros.SetDefault.
            RulesetSave = new RoutedRPSCommand("Ruleset Save", typeof(RuleSetCommands))
            {
                ImageResource = "save-filled",
                HelpText = "Save the current Ruleset."
            };

            RulesetSaveAs = new RoutedRPSCommand("Ruleset Save As", typeof(RuleSetCommands))
            {
                ImageResource = "save-as-filled",
                HelpText = "Save the current Ruleset with a new name."
            };

            RulesetsManage = new RoutedRPSCommand("Manage Rulesets", typeof(RuleSetCommands))
            {
                ImageResource = "book-open",
                HelpText = "Manage the available Rulesets."
            };

            // The names "Select All" and "Select None" must stay distinct from
            // FileWranglerCommands' "File List - Select All" and "File List - Select None" for the
            // merged lookup to build.
            SelectAll = new RoutedRPSCommand("Select All", typeof(WindowEditCommands))
            {
                ImageResource = "select-all",
                HelpText = "Select all the Rules in the current Ruleset."
            };

            SelectNone = new RoutedRPSCommand("Select None", typeof(WindowEditCommands))
            {
                ImageResource = "select-none",
                HelpText = "Clear the current selection."
            };

            // Enable None is the disabling counterpart of Enable All, and neither has a default
            // gesture.
            EnableAll = new RoutedRPSCommand("Enable All", typeof(RuleSetCommands))
            {
                ImageResource = "option-check-box-selected-list",
                HelpText = "Enable all the Rules in the current Ruleset."
            };

            EnableNone = new RoutedRPSCommand("Enable None", typeof(RuleSetCommands))
            {
                ImageResource = "option-check-box-unselected-list",
                HelpText = "Disable all the Rules in the current Ruleset."
            };

            // Delete All has no default gesture, unlike DeleteRule, which gets Ctrl+OemMinus.
            DeleteAll = new RoutedRPSCommand("Delete All", typeof(RuleSetCommands))
            {
                ImageResource = "button-remove-list",
                HelpText = "Delete all the Rules in the current Ruleset."
            };

            // Paste Top and Paste Bottom differ in name from the standard Paste command, so both
            // coexist with it in the lookup.
            PasteTop = new RoutedRPSCommand("Paste Top", typeof(RuleSetCommands))
            {
                ImageResource = "clipboard-paste-arrow-up",
                HelpText = "Paste the content of the clipboard to the top of the current Ruleset."
            };

            PasteBottom = new RoutedRPSCommand("Paste Bottom", typeof(RuleSetCommands))
            {
                ImageResource = "clipboard-paste-arrow-down",
                HelpText = "Paste the content of the clipboard to the bottom of the current Ruleset."
            };

            // Ctrl+D by default. The "clipboard-copy" image key is also used in
            // FileWranglerCommands; shared image keys do not affect the name lookup.
            DuplicateRule = new RoutedRPSCommand("Rule Duplicate", typeof(RuleSetCommands))
            {
                ImageResource = "clipboard-copy",
                HelpText = "Duplicate the selected Rule."
            };

            // Ctrl+OemMinus by default.
            DeleteRule = new RoutedRPSCommand("Rule Delete", typeof(RuleSetCommands))
            {
                ImageResource = "button-remove",
                HelpText = "Delete the selected Rule."
            };

            // This pair defaults to Alt+Up and Alt+Down.
            MoveRuleUp = new RoutedRPSCommand("Rule Move Up", typeof(RuleSetCommands))
            {
                ImageResource = "angle-up",
                HelpText = "Move the selected Rule up."
            };

            MoveRuleDown = new RoutedRPSCommand("Rule Move Down", typeof(RuleSetCommands))
            {
                ImageResource = "angle-down",
                HelpText = "Move the selected Rule down."
            };

            ShowGuide = new RoutedRPSCommand("Show Guide", typeof(RuleSetCommands))
            {
                ImageResource = "button-info",
                HelpText = "Show the information page."
            };

            // The three Tools commands have empty help text, and Consolidate Replace also has an
            // empty image key.
            ToolsConsolidateReplace = new RoutedRPSCommand("Tools - Consolidate Replace", typeof(RuleSetCommands))
            {
                ImageResource = String.Empty,
                HelpText = String.Empty
            };

            ToolsCreateBatch = new RoutedRPSCommand("Tools - Create Batch", typeof(RuleSetCommands))
            {
                ImageResource = "application-console-filled",
                HelpText = String.Empty
            };

            ToolsCreateShortcut = new RoutedRPSCommand("Tools - Create Shortcut", typeof(RuleSetCommands))
            {
                ImageResource = "social-share-arrow-filled",
                HelpText = String.Empty
            };
        }

        #region Commands List

        /// <summary>
        /// Assigned only in the static constructor; a new field without a matching assignment stays
        /// null.
        /// </summary>
        public static RoutedRPSCommand RulesetNew;
        public static RoutedRPSCommand RulesetOpen;
        public static RoutedRPSCommand RulesetSave;
        public static RoutedRPSCommand RulesetSaveAs;
        public static RoutedRPSCommand RulesetsManage;

        public static RoutedRPSCommand SelectAll;
        public static RoutedRPSCommand SelectNone;

        public static RoutedRPSCommand EnableAll;
        public static RoutedRPSCommand EnableNone;

        public static RoutedRPSCommand DeleteAll;

        public static RoutedRPSCommand PasteTop;
        public static RoutedRPSCommand PasteBottom;

        public static RoutedRPSCommand DuplicateRule;
        public static RoutedRPSCommand DeleteRule;

        public static RoutedRPSCommand MoveRuleUp;
        public static RoutedRPSCommand MoveRuleDown;

        public static RoutedRPSCommand ShowGuide;

        public static RoutedRPSCommand ToolsConsolidateReplace;
        public static RoutedRPSCommand ToolsCreateBatch;
        public static RoutedRPSCommand ToolsCreateShortcut;

        #endregion
    }
}
