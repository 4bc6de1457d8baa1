/*
 * Maps an ActionState.Status value to a small status icon for one-way WPF bindings; every key it
 * can return must exist in the application resources, since FindResource throws on a missing key.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using WelmeLio.Core.Architecture.AsyncWorker;

using FileWrangler.Engine.RenameRules.Rules;

namespace FileWrangler.WPFGUI.Converters
{
    /// <summary>
    /// Maps a file current state to an icon
    /// </summary>
    [ValueConversion(typeof(ActionState.Status), typeof(String))]
    public class FileStatusToImageConverter : IValueConverter
    {
        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Key into the images
            string strImageLookup = "hourglass-small";

            // A null value keeps the hourglass default; a non-null value that is not an
            // ActionState.Status makes the unboxing cast throw.
            if (value != null)
            {
                // Cases that share an icon fall through together; a status value outside the
                // listed cases keeps the hourglass key.
                switch ((ActionState.Status)value)
                {
                    case ActionState.Status.NotSet:
                    case ActionState.Status.Pending:
                        strImageLookup = "hourglass-small";
                        break;

                    case ActionState.Status.Running:
                        strImageLookup = "action-play-filled-small";
                        break;

                    case ActionState.Status.Success:
                        strImageLookup = "button-ok-small";
                        break;

                    case ActionState.Status.Error:
                    case ActionState.Status.Cancel:
                        // Cancel is shown with the same error icon as Error.
                        strImageLookup = "button-error-small";
                        break;
                }
            }

            // Return the image
            return (ImageSource)Application.Current.FindResource(strImageLookup);
        }

        /// <summary>
        /// Conversion back from an icon is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
