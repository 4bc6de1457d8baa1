/*
 * Timing constants for the main window's task and message displays. Warnings are kept longer than
 * plain messages, 3500 against 2000.
 */
using System.Windows.Controls;

namespace FileWrangler.WPFGUI.WindowView.Main.Constant
{
    public static class VisualTiming
    {
        public const int TIME_SHOW_TASKS = 350;
        public const int TIME_KEEP_TASKS = 1000;

        public const int TIME_KEEP_MESSAGES = 2000;
        public const int TIME_KEEP_WARNINGS = 3500;
    }
}
