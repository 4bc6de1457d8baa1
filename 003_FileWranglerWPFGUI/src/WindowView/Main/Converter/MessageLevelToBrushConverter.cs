/*
 * Maps a message level to the brush resource named for that level, so message colors come from the
 * application's resources. Transparent is supplied as the default brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using FileWrangler.WPFGUI.WindowView.Main.Constant;
using WelmeLio.Core.WPFGUI.Extensions;

namespace FileWrangler.WPFGUI.WindowView.Main.Converter
{
    /// <summary>
    ///     Convert from MessageLevel to Brush
    /// </summary>
    [ValueConversion(typeof(MessageLevel?), typeof(SolidColorBrush))]
    public class MessageLevelToBrushConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Gives null for a null value or any non-MessageLevel value, so those cases skip the
            // switch.
            MessageLevel? messageType = value as MessageLevel?;

            // Stays empty for null input or for a level with no case below.
            string strCode = string.Empty;
            if (messageType.HasValue)
            {
                // Each of the four handled levels has its own resource key; any other value keeps
                // the empty key.
                switch (messageType.Value)
                {
                    case MessageLevel.Information:
                        strCode = "FileWrangler.Brushes.Message.Information";
                        break;

                    case MessageLevel.Success:
                        strCode = "FileWrangler.Brushes.Message.Success";
                        break;

                    case MessageLevel.Warning:
                        strCode = "FileWrangler.Brushes.Message.Warning";
                        break;

                    case MessageLevel.Error:
                        strCode = "FileWrangler.Brushes.Message.Error";
                        break;
                }
            }

            // The key, possibly empty, goes to GetTypedResource with Transparent as the default.
            return Application.Current.GetTypedResource(strCode, System.Windows.Media.Brushes.Transparent);

        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // One-way only; converting back always throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
