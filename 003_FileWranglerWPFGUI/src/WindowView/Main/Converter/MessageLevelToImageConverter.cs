/*
 * Maps a message level to the DrawingImage resource for its icon, returning null when there is no
 * level or no match. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using FileWrangler.WPFGUI.WindowView.Main.Constant;

namespace FileWrangler.WPFGUI.WindowView.Main.Converter
{
    /// <summary>
    ///     Convert from MessageLevel to Image
    /// </summary>
    [ValueConversion(typeof(MessageLevel?), typeof(ImageSource))]
    public class MessageLevelToImageConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            DrawingImage diImage = null;

            // Null or non-MessageLevel input becomes null and leaves the key empty.
            MessageLevel? messageType = value as MessageLevel?;

            string strCode = string.Empty;
            if (messageType.HasValue)
            {
                // Example: Warning selects "warning-sign-small", and Success selects
                // "button-ok-small".
                switch (messageType.Value)
                {
                    case MessageLevel.Information:
                        strCode = "button-info-small";
                        break;

                    case MessageLevel.Success:
                        strCode = "button-ok-small";
                        break;

                    case MessageLevel.Warning:
                        strCode = "warning-sign-small";
                        break;

                    case MessageLevel.Error:
                        strCode = "button-error-small";
                        break;
                }
            }

            // Skipping the lookup for an empty key avoids FindResource, which throws when a key is
            // not found.
            if (!string.IsNullOrEmpty(strCode))
            {
                // The "as" cast yields null if the resource exists but is not a DrawingImage.
                diImage = Application.Current.FindResource(strCode) as DrawingImage;
            }

            return diImage;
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
