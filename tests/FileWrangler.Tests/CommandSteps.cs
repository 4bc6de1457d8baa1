namespace FileWrangler.Tests
{
    using System;
    using System.Collections.Generic;
    using FileWrangler.Engine.Operation;
    using FileWrangler.Engine.Operation.Constants;
    using FileWrangler.Engine.Operation.Model;
    using FileWrangler.Engine.RenameRules;
    using WelmeLio.Core.Architecture.AsyncWorker;
    using WelmeLio.Core.Architecture.EntityRelationship;

    /// <summary>
    /// The steps that the command's Main takes after its licence check (which always refuses here),
    /// in the same order and through the same engine calls.
    /// </summary>
    internal static class CommandSteps
    {
        /// <summary>
        /// Runs the command's rename; beforeRename runs between the preview and the renames. Gives
        /// the preview (current name, new name) of each job and the lines the command prints for
        /// the RenamedFile events.
        /// </summary>
        public static (List<(string From, string To)> Preview, List<string> Printed) Run(string[] args, Action<Session> beforeRename = null)
        {
            CommandLineParsed cla = new CommandLineParsed(args);
            FileSystemFilter filterType = cla.HasOption("directories") ? FileSystemFilter.Directories : FileSystemFilter.Files;
            int depth = cla.HasOption("depth") ? cla.GetOptionValue<int>("depth", 1) : -1;
            Session file = new Session(true);

            file.RuleSet = RenamingRules.FromFile(cla.Entries[1]);
            file.PhysicalFiles.EntityFilter = filterType;
            file.PhysicalFiles.SubDirectoryDepth = depth;
            file.FileFilter.Filter = cla.GetOptionValue("filter");
            file.PhysicalFiles.RootDirectory = cla.Entries[0];
            file.ResolveConflicts = cla.HasOption("resolve");
            file.PhysicalRefreshDirect();
            file.ApplyRulesDirect();

            RenameJobCollection renameJobs = file.GetRenameJobList();
            List<(string, string)> preview = new List<(string, string)>();
            List<string> printed = new List<string>();
            foreach (RenameJob job in renameJobs)
            {
                preview.Add((job.NameFrom, job.NameTo));
            }

            renameJobs.RenamedFile += (sender, e) => printed.Add("\tfrom '" + e.Item.NameFrom + "' to '" + e.Item.NameTo + "'.");
            beforeRename?.Invoke(file);

            renameJobs.RenameFiles(new MonitorEmpty());
            if ((renameJobs.ErroredCount > 0) && cla.HasOption("rollback"))
            {
                renameJobs.RollbackFiles(new MonitorEmpty());
            }

            return (preview, printed);
        }
    }
}
