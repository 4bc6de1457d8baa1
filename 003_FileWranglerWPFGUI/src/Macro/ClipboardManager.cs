using System;
using System.IO;
using System.Windows;

using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Provider.CSV;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.MACRO;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace FileWrangler.WPFGUI.Macro
{
    // Macros
    public static class ClipboardManager
    {
        #region Data
        static private bool? _bHaveClipboardData = null;
        static private bool? _bHaveClipboardText = null;
        static private string _strTempDataPath;
        public const string CellBlockFormat = "TextStoreEditable.CellBlock";
        #endregion

        #region Save | Load

        /// <summary>
        /// Writes to one fixed file under TempDataPath, so each save replaces the previous
        /// clipboard block.
        /// </summary>
        static public string SaveCellBlock(CellBlock cellSave)
        {
            // Build filename
            var strFileNameTemp = TempDataPath + Path.DirectorySeparatorChar + "ClipData.bin";
            // Up to 10 attempts for general I/O failures. A missing directory is recreated and
            // retried without using up an attempt.
            var nRetreis = 10;

            do
            {
                // Drop any old files
                try
                {
                    // Deleting a file that does not exist does not throw, so the first save works.
                    File.Delete(strFileNameTemp);

                    // Save clipboard block file
                    CellBlock.ToFile(strFileNameTemp, cellSave);
                    // Setting the count to zero ends the loop after a successful save.
                    nRetreis = 0;

                }
                catch (DirectoryNotFoundException)
                {
                    // Try and repair and then try again
                    if (TryRepairPath())
                        continue;

                    // Could not repair, no more retries
                    nRetreis = 0;
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Saving cell block", "Clipboard Data", ex);
                    nRetreis--;
                }
            } while (nRetreis > 0);


            // Clear caches
            CheckClipboardData();
            // The path is returned even when every attempt failed, so the file may be missing.
            return strFileNameTemp;
        }

        // Load cell block into a new object
        static public CellBlock LoadCellBlock(string strBlockPath, bool bNewIDs)
        {
            // Stays null when the file or directory is missing or all 10 retries fail.
            CellBlock cellLoad = null;
            int nRetreis = 10;

            do
            {
                try
                {
                    cellLoad = CellBlock.FromFile(strBlockPath, bNewIDs);
                    nRetreis = 0;
                }
                catch (FileNotFoundException)
                {
                    // A missing file means there is no block, and retrying would not help.
                    nRetreis = 0;
                }
                catch (DirectoryNotFoundException)
                {
                    // Cant find the path - try and repair
                    TryRepairPath();

                    nRetreis = 0;
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Loading cell block", "Clipboard Data", ex);

                    nRetreis--;
                }

            } while (nRetreis > 0);

            // Clear caches
            CheckClipboardData();
            return cellLoad;
        }


        // Returns the block path or null/empty
        static public String GetCellBlockPath()
        {
            try
            {
                // see if we have a cell block format trying to obtain clipboard data
                if (Clipboard.ContainsData(CellBlockFormat))
                {
                    // Get the block file path
                    return Clipboard.GetData(CellBlockFormat) as String;
                }
            }
            catch (Exception)
            {
            }

            // No clipboard data available
            return String.Empty;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The result is cached until CheckClipboardData resets it, which avoids repeated clipboard
        /// queries. Any clipboard exception counts as no data.
        /// </summary>
        static public bool HaveClipboardData()
        {
            // Firstly, to prevent issues with editing machines etc, we operate as needed
            if (!_bHaveClipboardData.HasValue)
            {
                try
                {
                    _bHaveClipboardData = Clipboard.ContainsData(CellBlockFormat) || Clipboard.ContainsText();
                }
                catch (Exception)
                {
                    _bHaveClipboardData = false;
                }
            }

            // Return any valid data
            return _bHaveClipboardData.Value;
        }

        /// <summary>
        /// Cached in the same way as HaveClipboardData, and cleared by CheckClipboardData.
        /// </summary>
        static public bool HaveClipboardText()
        {
            // Get any text on the clipboard
            if (!_bHaveClipboardText.HasValue)
            {
                try
                {
                    _bHaveClipboardText = ClipboardHelper.HasText();
                }
                catch (Exception)
                {
                    _bHaveClipboardText = false;
                }
            }

            // Return any valid data
            return _bHaveClipboardText.Value;
        }

        /// <summary>
        /// Resets both caches so the next query reads the clipboard again; it is called after every
        /// save and load.
        /// </summary>
        static public void CheckClipboardData()
        {
            _bHaveClipboardData = null;
            _bHaveClipboardText = null;
        }

        /// <summary>
        /// Must be set before saving; the save path is built from this value.
        /// </summary>
        static public string TempDataPath
        {
            get { return _strTempDataPath; }
            set { _strTempDataPath = value; }
        }

        // Try to create the path
        private static bool TryRepairPath()
        {
            try
            {
                // SCAN: if we cant write the clipboard object try and recreate the temp data path
                if (!Directory.Exists(TempDataPath))
                    Directory.CreateDirectory(TempDataPath);

                return Directory.Exists(TempDataPath);
            }
            catch (Exception)
            {
                // Failed to repair
                return false;
            }
        }
        #endregion
    }
}
