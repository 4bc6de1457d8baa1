/*
 * Turns a collection of ruleset files into menu entries: "New", a separator, one "Open" item per
 * file, a separator when files exist, then "Manage". The result is a List of controls for a
 * binding to use as items; converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using FileWrangler.WPFGUI.Commands;
using WelmeLio.Core.MVVM.ViewModel;
using FileWrangler.WPFGUI.WindowView.Main;
using WelmeLio.Core.WEB.Serialisation.Attribute;

namespace FileWrangler.WPFGUI.WindowView.Main.Converter
{
    public class DynamicMenuRulesetConverter : IValueConverter
    {

        #region IValueConverter Members
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Any value that is not a BoundCollection<FileInfo> becomes null, which yields just
            // New, a separator and Manage.
            BoundCollection<FileInfo> rgFiles = value as BoundCollection<FileInfo>;
            List<System.Windows.Controls.Control> lstItems = new List<System.Windows.Controls.Control>();

            {
                //New
                MenuItem miMenuItem = new MenuItem
                {
                    Header = "New",
                    Command = RuleSetCommands.RulesetNew
                };
                // New is always first and is always followed by a separator.
                lstItems.Add(miMenuItem);
                lstItems.Add(new Separator());
            }

            if (rgFiles != null)
            {
                foreach (FileInfo fileCurrent in rgFiles)
                {
                    // Example: "photos.ruleset" shows as "photos"; the FileInfo is passed to
                    // RulesetOpen as its parameter.
                    MenuItem miMenuItem = new MenuItem
                    {
                        Header = Path.GetFileNameWithoutExtension(fileCurrent.Name),
                        Command = RuleSetCommands.RulesetOpen,
                        CommandParameter = fileCurrent
                    };

                    lstItems.Add(miMenuItem);
                }
                // Guarded by the count so an empty collection does not leave two separators next
                // to each other.
                if (rgFiles.Count > 0)
                {
                    lstItems.Add(new Separator());
                }
            }

            {
                //Manage
                MenuItem miMenuItem = new MenuItem
                {
                    Header = "Manage",
                    Command = RuleSetCommands.RulesetsManage
                };
                lstItems.Add(miMenuItem);
            }

            return lstItems;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // One-way only; any binding back to the source throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
