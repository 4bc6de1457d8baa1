/*
 * Copies rename rules to the clipboard as JSON and reads them back. Each copy is stored twice: in
 * a private format and as plain text, which other programs can read. The reading side is handled
 * by InteractiveExchangeShared.
 */
using System;
using System.Text;
using System.Windows;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Serialisation.JSON;

using FileWrangler.Engine.RenameRules.Rules;

namespace FileWrangler.WPFGUI.Macro
{
    // Macros
    public class InteractiveExchangeCleaner
    {
        public const String ClipboardFormatCleaner = "Cleaner.json.exchange";

        public static bool ToClipBoard(FileWranglerule[] document)
        {
            var dataObject = new DataObject();

            // Encode the cleaners
            string strExchange = WelmeLio.Core.Text.Serialisation.JSON.JSON.Encode(document);
            // If encoding yields nothing, the empty DataObject is still handed to
            // SetDataObjectSafe.
            if (!String.IsNullOrEmpty(strExchange))
            {
                dataObject.SetData(DataFormats.Text, strExchange);
                // The private format stores UTF-8 bytes, which StartExchange decodes with UTF-8
                // before it falls back to the text.
                dataObject.SetData(ClipboardFormatCleaner, Encoding.UTF8.GetBytes(strExchange));
            }

            ClipboardHelper.SetDataObjectSafe(dataObject, false);
            // Returns true whatever happened above.
            return true;
        }

        public static FileWranglerule[] CleanersFromClipBoard()
        {
            return InteractiveExchangeShared.StartExchange<FileWranglerule>(Clipboard.GetDataObject(), ClipboardFormatCleaner);
        }

        public static bool HasCleanerClipboardData()
        {
            try
            {
                return InteractiveExchangeShared.HasExchangeData(Clipboard.GetDataObject(), ClipboardFormatCleaner);
            }
            catch
            {
            }
            return false;
        }
    }
}
