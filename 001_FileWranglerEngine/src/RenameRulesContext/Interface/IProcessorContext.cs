/*
 * Gives a processor a file, the file list, an index and a context data store.
 */
using FileWrangler.Engine.Operation.Model;
using FileWrangler.Engine.RenameRules.Shared;
using FileWrangler.Engine.RenameRules.Events;
using System;

namespace FileWrangler.Engine.RenameRulesContext.Interface
{
    public interface IProcessorContext
    {
        int Index { get; }
        RenameFileCollection FileList { get; }
        RenameFile File { get; }
        ContextDataStore Store { get; }

    }
}
