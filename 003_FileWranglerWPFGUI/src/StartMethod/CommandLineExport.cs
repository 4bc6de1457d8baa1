/*
 * Writes the session's rules to a ".ruleset" file and a Windows batch file beside it, so the same
 * renaming can be run again from a command-line program. Both files take the directory and base
 * name of FileName, with the extension replaced. ExportToCommandLine clears the list of written
 * files, saves the rules, then builds the batch script, recording each file once it is complete.
 * The batch refers to the ruleset by its bare name, and its switches come from the session's
 * filters plus the Rollback and ResolveConflicts flags. If any step throws, the error is logged,
 * the recorded files are deleted and the exception is rethrown, so every property must be set
 * before exporting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Constants;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace FileWrangler.WPFGUI.StartMethod
{
    /// <summary>
    /// Handles exporting rules to command line files
    /// </summary>
    public class CommandLineExport
    {
        /// <summary>
        /// Supplies the rule set that is exported, and the entity filter, depth and file filter
        /// that become switches in the batch.
        /// </summary>
        private readonly Session _session;
        private bool _bRollback;
        private bool _bResolveConflicts;
        /// <summary>
        /// Only the directory and base name of this path are used; its extension is always replaced
        /// by "ruleset" or "bat".
        /// </summary>
        private string _strFileName = string.Empty;
        /// <summary>
        /// Written after "SET commandLocation=" in the batch; the executable is then called through
        /// %commandLocation%.
        /// </summary>
        private string _strExeDirectory = string.Empty;
        private string _strRenamingDirectory = string.Empty;
        /// <summary>
        /// Paths this export has finished writing; RollbackFiles deletes them if a later step
        /// fails.
        /// </summary>
        private readonly List<string> _lstFilesWritten = new List<string>();

        #region Properties (5)

        /// <summary>
        /// Gets/Sets path where rule file will be saved for command line use.
        /// </summary>
        public string FileName
        {
            get
            {
                return _strFileName;
            }
            set
            {
                _strFileName = value;
            }
        }

        /// <summary>
        /// Gets/Sets directory of command line exe
        /// </summary>
        public string ExeDirectory
        {
            get
            {
                return _strExeDirectory;
            }
            set
            {
                _strExeDirectory = value;
            }
        }

        /// <summary>
        /// Gets/Sets directory where renaming takes place
        /// </summary>
        public string RenamingDirectory
        {
            get
            {
                return _strRenamingDirectory;
            }
            set
            {
                _strRenamingDirectory = value;
            }
        }

        /// <summary>
        /// CReate a journal of each item is renamed. Allow full rollBack.
        /// </summary>
        public bool Rollback
        {
            get
            {
                return _bRollback;
            }
            set
            {
                _bRollback = value;
            }
        }

        /// <summary>
        /// Replace existing items where a name conflict exists
        /// </summary>
        public bool ResolveConflicts
        {
            get
            {
                return _bResolveConflicts;
            }
            set
            {
                _bResolveConflicts = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Export rules to command line files. A batch file and ruleset file pair
        /// </summary>
        /// <returns>path of script</returns>
        public string ExportToCommandLine()
        {
            string strRuleFileName = string.Empty;
            string strScriptFileName = string.Empty;

            //Clear files written
            _lstFilesWritten.Clear();
            // Order matters: the ruleset must exist first because the batch file names it.
            try
            {
                // Example: FileName "C:\Jobs\photos.job" gives "C:\Jobs\photos.ruleset", and the
                // next call gives "C:\Jobs\photos.bat".
                strRuleFileName = this.MakeOutputFileName(_strFileName, "ruleset");
                SaveRules(strRuleFileName);

                strScriptFileName = this.MakeOutputFileName(_strFileName, "bat");
                // Only the ruleset's file name, such as "photos.ruleset", is written into the
                // batch, not its full path.
                MakeBatchFile(strScriptFileName, Path.GetFileName(strRuleFileName));
            }
            catch (Exception exGeneral)
            {
                AppLog.Output.WriteError("Exporting command line", exGeneral);
                // Deletes only the files already recorded, so a ruleset saved before a batch
                // failure is removed and no half pair remains.
                this.RollbackFiles();
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            // The batch file path is the result; it stays empty only when the method throws.
            return strScriptFileName;
        }

        #endregion

        public CommandLineExport(Session session)
        {
            _session = session;
        }

        #region Private Methods

        /// <summary>
        /// Save rules
        /// </summary>
        /// <param name="strFileName">filename</param>
        private void SaveRules(string strFileName)
        {
            // The path is recorded only after ExportAs returns, so a failed save is never in the
            // rollback list.
            _session.RuleSet.ExportAs(strFileName);
            _lstFilesWritten.Add(strFileName);
        }

        /// <summary>
        /// Make batch file
        /// </summary>
        /// <param name="strScriptPath">filename</param>
        /// <param name="strRulesPath">Ruleset path</param>
        private void MakeBatchFile(string strScriptPath, string strRulesPath)
        {
            // Passing false overwrites any existing file instead of appending to it.
            using (StreamWriter swHrect = new StreamWriter(strScriptPath, false))
            {
                swHrect.WriteLine(@"ECHO OFF");
                // Example output: "SET commandLocation=C:\Tools" on its own line, with ECHO turned
                // off around it.
                swHrect.Write("SET "); swHrect.Write("commandLocation"); swHrect.Write("=");
                swHrect.WriteLine(_strExeDirectory);
                swHrect.WriteLine(@"ECHO ON");
                swHrect.WriteLine();
                // Everything from here on goes onto one line:
                // "%commandLocation%\FileWrangler.CommandLine.exe" "<renaming directory>"
                // "<ruleset name>" followed by the optional switches.
                swHrect.Write(@"""%"); swHrect.Write("commandLocation"); swHrect.Write(@"%\FileWrangler.CommandLine.exe"" ");
                swHrect.Write(@""""); swHrect.Write(_strRenamingDirectory); swHrect.Write(@""" ");
                swHrect.Write(@""""); swHrect.Write(strRulesPath); swHrect.Write(@"""");

                //Entity filter
                switch (_session.PhysicalFiles.EntityFilter)
                {
                    // Any filter value other than Files or Directories adds no switch.
                    case Engine.Operation.Constants.FileSystemFilter.Files:
                        swHrect.Write(" /FILES");
                        break;
                    case Engine.Operation.Constants.FileSystemFilter.Directories:
                        swHrect.Write(" /DIRECTORIES");
                        break;
                    default:
                        break;
                }

                //Depth
                if (_session.PhysicalFiles.SubDirectoryDepth > -1)
                {
                    // Reached only for depth 0 or more; depth 2 gives " /DEPTH:2", and -1 leaves
                    // the switch out.
                    swHrect.Write(" /DEPTH:");
                    swHrect.Write(_session.PhysicalFiles.SubDirectoryDepth);
                }

                //Filter
                if (_session.FileFilter.Count > 0)
                {
                    // Added only when the session has at least one filter entry, and wrapped in
                    // quotes so it is passed as a single argument.
                    swHrect.Write(" /FILTER:");
                    swHrect.Write(@"""");
                    swHrect.Write(_session.FileFilter.Filter);
                    swHrect.Write(@"""");
                }

                //Rollback
                if (_bRollback)
                {
                    swHrect.Write(" /ROLLBACK");
                }

                //Resolve conflicts
                if (_bResolveConflicts)
                {
                    swHrect.Write(" /RESOLVE");
                }

                // Recorded inside the using block, after every write has succeeded.
                _lstFilesWritten.Add(strScriptPath);
            }
        }

        /// <summary>
        /// Rollback command line files
        /// </summary>
        private void RollbackFiles()
        {
            // Errors from each delete are swallowed, so one file that cannot be deleted does not
            // stop the rest or replace the exception being rethrown.
            foreach (string strWrite in _lstFilesWritten)
            {
                try
                {
                    File.Delete(strWrite);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Make output filename
        /// </summary>
        /// <param name="jobFileName"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        private string MakeOutputFileName(string jobFileName, string extension)
        {
            // For "C:\Jobs\photos.job" this gives "C:\Jobs".
            string strDirectory = Path.GetDirectoryName(jobFileName);
            // "C:\Jobs" + '\' + "photos" + "." + "bat" gives "C:\Jobs\photos.bat".
            return strDirectory + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(jobFileName) + @"." + extension;
        }

        #endregion
    }
}
