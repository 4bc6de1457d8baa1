namespace FileWrangler.WPFGUI.WindowView.Main.Notification.Constants
{
   /// <summary>
   /// All values are in milliseconds. Warnings stay up longest (3500), then messages (1500), then
   /// the task bar (350).
   /// </summary>
   public static class VisualTiming
   {
      // Tasks bar
      public const int TIME_SHOW_TASKS = 350;
      public const int TIME_KEEP_TASKS = 350; // time to keep the message after last task completed

      // Messages
      public const int TIME_KEEP_MESSAGES = 1500;

      // Warnings
      public const int TIME_KEEP_WARNINGS = 3500;
   }
}
