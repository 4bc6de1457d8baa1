namespace FileWrangler.Engine.RenameRules.Constant
{
    /// <summary>
    /// Used to define some constants.
    /// </summary>
    public sealed class FileNameConstants
    {
        /// <summary>
        /// Extension for rulesets including the "."-character.
        /// </summary>
        public const string RULESET_EXTENSION = ".ruleset";
        /// <summary>
        /// Used as file filter for ruleset files in dialogs.
        /// </summary>
        public const string RULESET_FILTER = "*.ruleset";
        /// <summary>
        /// Used as an file dialog filter for rule sets.
        /// </summary>
        public const string RULESET_FILE_FILTER = "Ruleset (*.ruleset)|*.ruleset";

        /// <summary>
        /// Extension for shortcuts including the "."-character.
        /// </summary>
        public const string SHORTCUT_EXTENSION = ".bfrlnk";
        /// <summary>
        /// Used as file filter for shortcut files in dialogs.
        /// </summary>
        public const string SHORTCUT_FILTER = "*.bfrlnk";
        /// <summary>
        /// Used as an file dialog filter for shortcuts.
        /// </summary>
        public const string SHORTCUT_FILE_FILTER = "Shortcut (*.bfrlnk)|*.bfrlnk";

        /// <summary>
        /// Extension for batch-files including the "."-character.
        /// </summary>
        public const string BATCHFILE_EXTENSION = ".bat";
        /// <summary>
        /// Used as file filter for batch-files in dialogs.
        /// </summary>
        public const string BATCHFILE_FILTER = "*.bat";
        /// <summary>
        /// Used as an file dialog filter for batch-files.
        /// </summary>
        public const string BATCHFILE_FILE_FILTER = "Batch File (*.bat)|*.bat";
    }
}
