/*
 * Attached bool property that switches an Xceed DateTimePicker between a date-only display and a
 * date-and-time display.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Behaviour
{
    public class AttachedTimeEnabledBehavior
    {
        // Using a DependencyProperty as the backing store for TimeEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TimeEnabledProperty =
            DependencyProperty.RegisterAttached("TimeEnabled", typeof(bool), typeof(AttachedTimeEnabledBehavior), new FrameworkPropertyMetadata(false, OnTimeEnabledPropertyChanged));

        public static bool GetTimeEnabled(DependencyObject obj)
        {
            return (bool)(obj.GetValue(TimeEnabledProperty));
        }

        public static void SetTimeEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(TimeEnabledProperty, value);
        }

        /// <summary>
        /// The default is false and WPF calls this callback only when the value changes, so a
        /// picker that never sets the property keeps its own visibility and format.
        /// </summary>
        private static void OnTimeEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DateTimePicker dateTimePicker = dependencyObject as DateTimePicker;
            // Other element types accept the property but are left unchanged.
            if (dateTimePicker == null)
                return;

            bool bEnableTime = false;
            if (e.NewValue is bool)
                bEnableTime = (bool)e.NewValue;

            // True shows the time picker with the FullDateTime format; false hides it and uses
            // LongDate.
            if (bEnableTime)
            {
                dateTimePicker.TimePickerVisibility = Visibility.Visible;
                dateTimePicker.Format = DateTimeFormat.FullDateTime;

            }
            else
            {
                dateTimePicker.TimePickerVisibility = Visibility.Collapsed;
                dateTimePicker.Format = DateTimeFormat.LongDate;
            }
        }
    }
}
