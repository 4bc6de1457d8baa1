using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Constants;
using WelmeLio.Core.Architecture.Supporting;
using WelmeLio.Core.Architecture.Supporting.Process;

namespace FileWrangler.WPFGUI.StartMethod
{
    /// <summary>
    /// This class handles parsing a file list that is determined from an external calling process. It can identify that
    /// an rule editor file list exists and dose not.
    /// </summary>
    public class FileListParser
    {
        private string _strRuleSet = string.Empty;
        /// <summary>
        /// Keyed by directory path without regard to case, so the same folder given in different
        /// case is held only once.
        /// </summary>
        private readonly SortedList<string, ShortCut> _slstShortCuts = new SortedList<string, ShortCut>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public FileListParser()
            : base()
        {
        }

        /// <summary>
        /// Gets the RuleSet
        /// </summary>
        public string RuleSet
        {
            get
            {
                return _strRuleSet;
            }
        }

        /// <summary>
        /// Gets the number of shortcuts
        /// </summary>
        public int Count
        {
            get
            {
                return _slstShortCuts.Count;
            }
        }

        /// <summary>
        /// Add a path to shortcut
        /// </summary>
        /// <param name="strPath"></param>
        public void AddPath(string strPath)
        {
            string strDirectory, strPathExtension;

            // An existing directory is taken as a whole; anything else is split into its parent
            // directory and its extension.
            if (!Directory.Exists(strPath))
            {
                strDirectory = Path.GetDirectoryName(strPath);
                strPathExtension = Path.GetExtension(strPath);
            }
            else
            {
                // just the path
                strDirectory = strPath;
                strPathExtension = String.Empty;
            }

            // Extensions are lowercased, so ".RULESET" matches the same case as ".ruleset".
            strPathExtension = strPathExtension == null ? String.Empty : strPathExtension.ToLower();
            switch (strPathExtension)
            {
                case ".ruleset":
                    if (File.Exists(strPath))
                    {
                        // Only an existing ruleset file is remembered; the last one given wins.
                        _strRuleSet = strPath;
                    }
                    break;

                case ".bfrlnk":
                    try
                    {
                        // Unreadable shortcut files are skipped in silence.
                        this.AddShortCut(ShortCut.FromFile(strPath));
                    }
                    catch (Exception)
                    {
                    }
                    break;

                default:
                    ShortCut schCurrent = this.AddShortCut(strDirectory);
                    // A file's extension becomes a filter on its folder, so several files in one
                    // folder build up one filter.
                    if (schCurrent != null && !string.IsNullOrEmpty(strPathExtension))
                    {
                        schCurrent.FileFilter.AddExtension(strPathExtension);
                    }
                    break;
            }

            // Set named ruleset to all shortcuts pending existing 
            if (!string.IsNullOrEmpty(_strRuleSet))
            {
                foreach (KeyValuePair<string, ShortCut> kvpShortCut in _slstShortCuts)
                {
                    // Dont override
                    if (string.IsNullOrEmpty(kvpShortCut.Value.RuleSet))
                    {
                        kvpShortCut.Value.RuleSet = _strRuleSet;
                    }
                }
            }
        }

        public IEnumerable<ShortCut> GetShortcuts()
        {
            foreach (KeyValuePair<string, ShortCut> shortcut in _slstShortCuts)
            {
                yield return shortcut.Value;
            }
        }


        /// <summary>
        /// Import a shortcut to a directory
        /// </summary>
        /// <param name="scNew"></param>
        private bool AddShortCut(ShortCut scNew)
        {

            // Shortcuts to missing directories are dropped, and a later one for the same directory
            // replaces the earlier.
            if (Directory.Exists(scNew.DirectoryPath))
            {
                // key added to spot must be unique
                _slstShortCuts[scNew.DirectoryPath] = scNew;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Add a shortcut
        /// </summary>
        /// <param name="strDirectory">Directory</param>
        private ShortCut AddShortCut(string strDirectory)
        {
            ShortCut result = null;
            if (Directory.Exists(strDirectory))
            {
                // An existing shortcut for the directory is reused, so its filter extensions
                // accumulate.
                if (!_slstShortCuts.TryGetValue(strDirectory, out result))
                {
                    result = new ShortCut(strDirectory);
                    _slstShortCuts.Add(strDirectory, result);
                }

                return result;
            }

            // Null when the directory does not exist.
            return result;
        }
    }
}
