/*
 * Runs a command-line batch rename. Main registers the application services and a log-file sink,
 * then checks the license. It reads a directory, a rule-set path and options from the arguments,
 * and configures a Session that scans the directory, applies the rules and builds a rename job
 * list. Events on that list report each rename through Trace, and the job list can roll back
 * errored jobs on request. The static fields carry the license service and log file from
 * RegisterServices to Main and UnRegisterServices, and the finally block tears services down on
 * every exit path.
 */
namespace FileWrangler.Command
{
    using System;
    using System.Diagnostics;
    using FileWrangler.Command.Services;
    using FileWrangler.Engine.Operation;
    using FileWrangler.Engine.Operation.Constants;
    using FileWrangler.Engine.Operation.Events;
    using FileWrangler.Engine.RenameRules;
    using WelmeLio.ApplicationCore.Boot.Interfaces;
    using WelmeLio.ApplicationCore.Boot.Local;
    using WelmeLio.ApplicationCore.Boot.Product.Exceptions;
    using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;
    using WelmeLio.ApplicationCore.Boot.Services;
    using WelmeLio.Core.Architecture.AsyncWorker;
    using WelmeLio.Core.Architecture.EntityRelationship;
    using WelmeLio.Core.Architecture.Interface;
    using WelmeLio.Core.Architecture.Logging.AppLog.Output;
    using WelmeLio.Core.Architecture.Logging.Direct;
    using WelmeLio.Core.Architecture.Logging.LogSinks;

    /// <summary>
    /// Program.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Located in RegisterServices and read by Main; it stays null until RegisterServices
        /// reaches its last line.
        /// </summary>
        private static IAppLicenseService _licenseService;

        /// <summary>
        /// Owned here: created in RegisterServices once the environment service exists, then closed
        /// and cleared in UnRegisterServices.
        /// </summary>
        private static LogFile _lfAppLog;

        private static void Main(string[] args)
        {
            // Progress and results are Trace lines; the console shows them.
            Trace.Listeners.Add(new ConsoleTraceListener());
            CommandLineParsed commandLine = new CommandLineParsed(args);
            IAppEnvironmentService envService;
            string dir = string.Empty;
            string rules = string.Empty;
            string filter = string.Empty;
            // Handed to SubDirectoryDepth unchanged unless a /DEPTH option is present.
            int depth = -1;
            FileSystemFilter filterType = FileSystemFilter.Files;
            bool rollback = false;
            Session session = new Session(true);
            Engine.Operation.Model.RenameJobCollection renameJobs = null;

            try
            {
                // Must run first, because it fills _licenseService, which the license checks below
                // dereference, and it registers the environment service located next.
                RegisterServices();
                envService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();

                // Both license gates run before the arguments are examined, so an unlicensed run
                // prints neither usage nor results. A TokenException from the direct check is
                // reported and counted as no license, and the return still passes through finally.
                if (!_licenseService.IsFullFunctionality())
                {
                    bool licenseOk = false;
                    try
                    {
                        Trace.WriteLine("Checking license...");
                        licenseOk = _licenseService.CheckLicensesDirect();
                    }
                    catch (TokenException ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    if (!licenseOk)
                    {
                        Trace.WriteLine("No license detected");
                        return;
                    }
                }

                // Both positional entries, the directory and the rules, are required; with fewer
                // than two, or with /?, only the usage text is printed.
                if ((commandLine.Entries.Count < 2) || commandLine.HasOption("?"))
                {
                    PrintCommandArgs(envService);
                    return;
                }

                // Passing the first gate is not enough, since only Registered mode goes on to
                // rename anything.
                if (_licenseService.ApplicationMode != ApplicationMode.Registered)
                {
                    Console.Write("NOTE: '");
                    Console.Write(envService.ProductName);
                    Console.WriteLine("' command line tool only works with a full license.");
                    Console.WriteLine();
                    return;
                }

                // Entries holds the positional arguments in order: first the directory, then the
                // rule-set path.
                dir = commandLine.Entries[0];
                rules = commandLine.Entries[1];
                filter = commandLine.GetOptionValue("filter");

                if (commandLine.HasOption("directories"))
                {
                    filterType = FileSystemFilter.Directories;
                }

                if (commandLine.HasOption("depth"))
                {
                    // Read only when the option is present, so an absent /DEPTH leaves depth at
                    // its initial value.
                    depth = commandLine.GetOptionValue<int>("depth", 1);
                }

                rollback = commandLine.HasOption("rollback");
                // A rules path that exists as given is kept; otherwise it is taken relative to the
                // executable's directory, so a rules.xml missing from the working directory
                // resolves beside the exe.
                rules = ResolvePath(envService.ExeDirectory, rules);

                Trace.WriteLine("Using rule set '" + rules + "'");

                // All filters and the root are set before PhysicalRefreshDirect scans, and the
                // rules are applied to that scan before the job list is built from it.
                session.RuleSet = RenamingRules.FromFile(rules);
                session.PhysicalFiles.EntityFilter = filterType;
                session.PhysicalFiles.SubDirectoryDepth = depth;
                session.FileFilter.Filter = filter;
                session.PhysicalFiles.RootDirectory = dir;
                session.ResolveConflicts = commandLine.HasOption("resolve");
                session.PhysicalRefreshDirect();
                session.ApplyRulesDirect();

                renameJobs = session.GetRenameJobList();
                // Handlers are attached before RenameFiles so each rename is traced; they stay
                // attached through any rollback.
                renameJobs.RenameBegin += new EventHandler(FileSet_BeforeRename);
                renameJobs.RenamedFile += new RenameFileEventHandler(FileSet_RenamedFileEvent);
                renameJobs.RenameEnd += new EventHandler(FileSet_AfterRename);

                // The first count is the scanned set, and the second is the RenameFiles set.
                Trace.WriteLine("Found " + session.PhysicalFiles.Count + " files, filtered " + session.RenameFiles.Count);

                Trace.WriteLine("Renaming " + renameJobs.Count + " files:");
                Trace.WriteLine(string.Empty);

                renameJobs.RenameFiles(new MonitorEmpty());

                // Rollback needs at least one errored job and the /ROLLBACK switch together; with
                // zero errors nothing is undone.
                if ((renameJobs.ErroredCount > 0) && rollback)
                {
                    Trace.WriteLine("Rolling back " + renameJobs.ErroredCount + " files:");
                    Trace.WriteLine(string.Empty);

                    renameJobs.RollbackFiles(new MonitorEmpty());
                }

                // Removing handlers with new delegate instances works because delegates compare
                // equal by target and method. These lines are skipped if an exception escapes
                // earlier.
                renameJobs.RenameBegin -= new EventHandler(FileSet_BeforeRename);
                renameJobs.RenamedFile -= new RenameFileEventHandler(FileSet_RenamedFileEvent);
                renameJobs.RenameEnd -= new EventHandler(FileSet_AfterRename);

                Console.WriteLine("Complete");
            }
            catch (Exception ex)
            {
                // Any failure in setup or renaming prints the whole exception, and Complete is not
                // written.
                Console.WriteLine(ex);
            }
            finally
            {
                // Runs on every exit, including the early license and usage returns.
                UnRegisterServices();
            }
        }

        private static void FileSet_BeforeRename(object sender, EventArgs e)
        {
        }

        private static void FileSet_RenamedFileEvent(
            object sender,
            RenameFileEventArgs e)
        {
            // Each rename becomes one tab-indented line, for example from 'a.txt' to 'b.txt'.
            Trace.WriteLine("\tfrom '" + e.Item.NameFrom + "' to '" + e.Item.NameTo + "'.");
        }

        private static void FileSet_AfterRename(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Exists tests the path as given, so a relative path is first tried from the current
        /// working directory before the anchor is used.
        /// </summary>
        private static string ResolvePath(string strAnchor, string strPath)
        {
            if (System.IO.File.Exists(strPath))
            {
                return strPath;
            }

            return WelmeLio.Core.IO.LocalPath.FullPath(strAnchor, strPath);
        }

        /// <summary>
        /// The executable name is shown upper-cased, for example an exe named wrangle appears as
        /// WRANGLE.
        /// </summary>
        private static void PrintCommandArgs(IAppEnvironmentService environmentService)
        {
            Console.Write("'");
            Console.Write(environmentService.ExeName.ToUpper());
            Console.WriteLine("' usage:");
            Console.WriteLine();

            Console.Write(environmentService.ExeName.ToUpper());
            Console.Write(" directory rules");
            Console.WriteLine("\t[/FILTER:file mask]");
            Console.WriteLine("\t\t\t\t\t\t[/DIRECTORIES|FILES]");
            Console.WriteLine("\t\t\t\t\t\t[/DEPTH:sub dirs] [/ROLLBACK]");
            Console.WriteLine();

            Console.WriteLine("  directory\t\tThe location of the files or directories to rename.");
            Console.WriteLine("  rules\t\t\tThe location of the file containing the rules to apply");
            Console.WriteLine("  \t\t\tto the files or directories.");
            Console.WriteLine("  /FILTER:file mask\tAn optional list of file masks to filter the files or");
            Console.WriteLine("  \t\t\tdirectories separated by a |.");
            Console.WriteLine("  /DIRECTORIES|FILES\tAn optional switch to indicate weather to rename files");
            Console.WriteLine("  \t\t\tor directories. The default is files.");
            Console.WriteLine("  /DEPTH:sub dirs\tThe depth of the sub-directories to scan.");
            Console.WriteLine("  /ROLLBACK\t\tAn optional switch to indicate weather to roll-back the");
            Console.WriteLine("  \t\t\trename if an error occurs. The default is do not");
            Console.WriteLine("  \t\t\trollback.");
        }

        private static void RegisterServices()
        {
            ApplicationInstance.Current.Services.RegisterService<IAppProductService, AppProductFileWranglerService>(false);
            ApplicationInstance.Current.Services.RegisterService<IAppFacilitiesService, AppFacilitiesService>(false);
            ApplicationInstance.Current.Services.RegisterService<IAppEnvironmentService, AppEnvironmentLocalService>(false);
            ApplicationInstance.Current.Services.RegisterService<IAppOnlineService, AppOnlineService>(false);

            // The environment service is located right after it is registered, because the log
            // file lives under its UserDataPath. The sink then records all message types with
            // thread and class names.
            _lfAppLog = new LogFile(ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>().UserDataPath);
            AppLog.Output.Sinks.Add(new LogFileSink(WelmeLio.Core.Architecture.Logging.Components.MessageType.All, WelmeLio.Core.Architecture.Logging.Components.AdditionalInfo.ThreadInfo | WelmeLio.Core.Architecture.Logging.Components.AdditionalInfo.ClassName, _lfAppLog));

            // The license service is located here, not registered, and UnRegisterServices does not
            // remove it.
            _licenseService = ApplicationInstance.Current.Services.Locate<IAppLicenseService>();
        }

        private static void UnRegisterServices()
        {
            // Sinks are cleared before the file they write to is closed.
            AppLog.Output.Sinks.Clear(true);
            // Null when RegisterServices failed before creating the log file, or when this method
            // has already run.
            if (_lfAppLog != null)
            {
                _lfAppLog.Close();
                _lfAppLog = null;
            }

            // Removes the same four services that RegisterServices added.
            ApplicationInstance.Current.Services.Remove<IAppProductService>();
            ApplicationInstance.Current.Services.Remove<IAppFacilitiesService>();
            ApplicationInstance.Current.Services.Remove<IAppEnvironmentService>();
            ApplicationInstance.Current.Services.Remove<IAppOnlineService>();
        }

    }
}
