using System;
using System.Globalization;
using System.Windows.Data;


namespace FileWrangler.WPFGUI.Converters
{
    /// <summary>
    /// Maps a rule or a list of rules to display text
    /// </summary>
    [ValueConversion(typeof(Engine.RenameRules.Rules.FileWranglerule), typeof(String))]
    public class DataCleanerToTextConverter : IValueConverter
    {
        public DataCleanerToTextConverter()
        {
        }

        /// <summary>
        /// A single rule or a one-element array gives its name; longer arrays give a count such as
        /// "3 rules"; null, empty or other values give "Guide".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Single document is just read name
            var rule = value as Engine.RenameRules.Rules.FileWranglerule;
            if (rule != null)
                return rule.Name;

            // Check list for text
            var documents = value as Engine.RenameRules.Rules.FileWranglerule[];
            if (documents != null && documents.Length > 0)
            {
                if (documents.Length == 1)
                    // Single item in list, return with the name
                    return documents[0].Name;

                return string.Format("{0} rules", documents.Length);
            }

            // No item found
            return "Guide";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
