/*
 * Scans a directory tree on the async worker and adds each entry that passes the filter to the
 * session as a PhysicalFile. Execute brackets the scan with _BGTPhysical_RefreshBegin and
 * _BGTPhysical_RefreshEnd and picks one of two recursive walkers. Directory_AddL lists entries
 * through the LongPath directory API, and Directory_AddS lists them through System.IO
 * DirectoryInfo. Both walkers use the MIME map built in Initialise to set file categories, recurse
 * while the depth is below TargetDepth, and return once the monitor stops running.
 */
using System;
using System.IO;
using FileWrangler.Engine.Helper;
using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Constants;
using FileWrangler.Engine.Operation.Model;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WEB.Common.MIMETypes;

namespace FileWrangler.Engine.Actions.Async
{
  //========================================================
  public class RefreshPhysicalFilesParams
  //========================================================
  {
    #region Members (5) 

    // Public Properties (5) 

    public Session RenameSession { get; set; }
    /// <summary>
    /// The scan starts here, and this same root, not the current folder, is passed to every
    /// PhysicalFile at every depth.
    /// </summary>
    public string RootDir { get; set; }
    /// <summary>
    /// True selects the LongPath walker, Directory_AddL; false selects the DirectoryInfo walker,
    /// Directory_AddS.
    /// </summary>
    public bool LongFileName { get; set; }
    /// <summary>
    /// Depth 0 is RootDir itself, and a negative value is treated as 0. For example, 2 visits the
    /// root, its subfolders and their subfolders.
    /// </summary>
    public int TargetDepth { get; set; }
    /// <summary>
    /// Files adds files at every visited level up to TargetDepth. Directories adds only the folders
    /// listed at exactly TargetDepth.
    /// </summary>
    public FileSystemFilter Filter { get; set; }
    #endregion Members 
  }

  //--------------------------------------------------------
  public class RefreshPhysicalFilesResult
  //--------------------------------------------------------
  {
  }

  //--------------------------------------------------------
  public class RefreshPhysicalFilesAction : IAsynAction<RefreshPhysicalFilesParams, RefreshPhysicalFilesResult>
  //--------------------------------------------------------
  {
    //--------------------------------------------------------
    public void Initialise(Monitor<RefreshPhysicalFilesParams, RefreshPhysicalFilesResult> monitor)
    //--------------------------------------------------------
    {
      // The map is created here and not in Execute, yet both walkers call it for every file they
      // add, so Execute depends on this having run first.
      _mtcMimeTypes = new MIMETypeFileMap();
    }

    //--------------------------------------------------------
    public void Execute(Monitor<RefreshPhysicalFilesParams, RefreshPhysicalFilesResult> monitor)
    //--------------------------------------------------------
    {
      Session session = monitor.Parameter.RenameSession;

      monitor.SetMessageTemplate("Refreshing files");

      try
      {
        // Any exception that escapes a walker aborts the entire scan, including all recursion
        // levels, and lands in the catch below. Listing errors inside the walkers are caught and
        // logged locally instead.
        session._BGTPhysical_RefreshBegin();

        if (monitor.Parameter.LongFileName)
        {
          Directory_AddL(monitor, monitor.Parameter.RootDir, 0);
        }
        else
        {
          Directory_AddS(monitor, monitor.Parameter.RootDir, 0);
        }
        session._BGTPhysical_RefreshEnd(monitor.Running);
      }
      catch (Exception exp)
      {
        AppLog.Output.WriteError("Refreshing files", exp);

        session._BGTPhysical_RefreshEnd(true);
      }

      monitor.Result = new RefreshPhysicalFilesResult();
    }

    //--------------------------------------------------------
    public void Abandon()
    //--------------------------------------------------------
    {
    }

    #region Fields (1) 

    /// <summary>
    /// Maps a file name to a MIME type; only its MainType is kept, as the file's category.
    /// </summary>
    private MIMETypeFileMap _mtcMimeTypes;

    #endregion Fields 

    #region Members (2) 

    // Private Methods (2) 

    private void Directory_AddS(Monitor<RefreshPhysicalFilesParams, RefreshPhysicalFilesResult> monitor, string strPath, int intDepth)
    {
      // Fetches the file and folder arrays up front, adds files (Files filter only), then walks
      // the folder array. Each folder is added only at exactly the target depth and only under the
      // Directories filter, and the walker recurses into a folder while intDepth is below the
      // target depth.
      Session session = monitor.Parameter.RenameSession;
      DirectoryInfo dirInfo = new DirectoryInfo(strPath);
      FileInfo[] arrFilesInfo = null;
      // Clamps negative depths to 0. For example, TargetDepth -3 becomes 0, so only the root
      // folder is listed and there is no recursion.
      int depth = monitor.Parameter.TargetDepth < 0 ? 0 : monitor.Parameter.TargetDepth;
      int x;
      DirectoryInfo[] arrSubDirs = null;
      PhysicalFile pfFile;

      if (!monitor.Running)
        return;

      // If GetFiles fails, the error is logged and the array stays null, so the loop adds nothing
      // while subfolders are still listed below.
      if (monitor.Parameter.Filter == FileSystemFilter.Files)
      {
        try
        {
          arrFilesInfo = dirInfo.GetFiles();
        }
        catch (Exception exp)
        {
          AppLog.Output.WriteError("Refreshing files - get files", exp);
        }
      }

      if (arrFilesInfo != null)
      {
        for (x = 0; x < arrFilesInfo.Length && monitor.Running; x++)
        {
          pfFile = new PhysicalFile(monitor.Parameter.RootDir, intDepth, arrFilesInfo[x]);

          // The category is the main part of the MIME type looked up from the file name alone; the
          // file's contents are not read.
          pfFile.FileCategory = _mtcMimeTypes.FromFileName(pfFile.FileName).MainType;

          session._BGTPhysical_AddFile(pfFile);
        }
      }

      if (!monitor.Running)
        return;

      // Because recursion stops at the target depth, intDepth never exceeds it, so subfolders are
      // listed at every visited level for both filter values.
      if (monitor.Parameter.Filter == FileSystemFilter.Files && intDepth <= depth || monitor.Parameter.Filter == FileSystemFilter.Directories && intDepth <= depth)
      {
        try
        {
          arrSubDirs = dirInfo.GetDirectories();
        }
        catch (Exception exp)
        {
          AppLog.Output.WriteError("Refreshing files - get directories", exp);
        }
      }
     
      if (arrSubDirs != null)
      {
        for (x = 0; x < arrSubDirs.Length && monitor.Running; x++)
        {
          // A folder is recorded with the parent's depth. With TargetDepth 1 and a layout of
          // root\B\C, B is only entered, and C is added with depth 1.
          if (monitor.Parameter.Filter == FileSystemFilter.Directories && intDepth == depth)
          {
            pfFile = new PhysicalFile(monitor.Parameter.RootDir, intDepth, arrSubDirs[x]);

            session._BGTPhysical_AddFile(pfFile);
          }

          // As in Directory_AddL, the recursion runs only while intDepth is below the target depth.
          if (intDepth < depth)
            Directory_AddS(monitor, arrSubDirs[x].FullName, intDepth + 1);
        }
      }
    }

    /// <summary>
    /// Follows the same depth and filter rules as Directory_AddS but reads a single lazy
    /// enumeration. The whole loop sits inside one try, so a failure partway through a folder drops
    /// that folder's remaining entries. Errors raised inside a nested call are caught by that
    /// call's own try.
    /// </summary>
    private void Directory_AddL(Monitor<RefreshPhysicalFilesParams, RefreshPhysicalFilesResult> monitor, string strPath, int intDepth)
    {
      Session session = monitor.Parameter.RenameSession;
      PhysicalFile pfFile;

      int depth = monitor.Parameter.TargetDepth < 0 ? 0 : monitor.Parameter.TargetDepth;

      if (!monitor.Running)
        return;

      // The intDepth <= depth test always holds here, because recursion never passes the target
      // depth, so both flags reduce to the filter check alone.
      bool bFiles = monitor.Parameter.Filter == FileSystemFilter.Files && intDepth <= depth;
      bool bDirectories = monitor.Parameter.Filter == FileSystemFilter.Directories && intDepth <= depth;

      try
      {
        foreach (WelmeLio.Windows.API.LongPath.FileInfo fileInfo in WelmeLio.Windows.API.LongPath.Directory.EnumerateFileSystemEntries(strPath))
        {
          // The monitor is checked before each entry, so a stop request ends this level
          // immediately; each calling level then stops at its own next check.
          if (!monitor.Running)
            return;

          if (fileInfo.IsDirectory())
          {
            if (bDirectories && intDepth == depth)
            {
              pfFile = new PhysicalFile(monitor.Parameter.RootDir, intDepth, fileInfo);
              session._BGTPhysical_AddFile(pfFile);
            }

            if (intDepth < depth)
              Directory_AddL(monitor, fileInfo.FileName, intDepth + 1);
          }
          else if (bFiles)
          {
            pfFile = new PhysicalFile(monitor.Parameter.RootDir, intDepth, fileInfo);
            pfFile.FileCategory = _mtcMimeTypes.FromFileName(pfFile.FileName).MainType;
            session._BGTPhysical_AddFile(pfFile);
          }
        }
      }
      catch (Exception exp)
      {
        // Failures while listing folders are also logged under the "get files" message.
        AppLog.Output.WriteError("Refreshing files - get files", exp);
      }
    }

    #endregion Methods 
  }
}
