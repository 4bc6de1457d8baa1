/*
 * Returns the extension chosen by the rule's action, ignoring the source text except for
 * SetIfEmpty.
 */
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_ChangeExtension : ProcessorBase
    {
        private readonly ExtensionAction _extensionAction;
        private readonly string _strNewExtension;

        public Processor_ChangeExtension(Rule_ChangeExtension rbBuild)
            : base(rbBuild)
        {
            _extensionAction = rbBuild.Change;
            _strNewExtension = rbBuild.NewExtension;
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            switch (_extensionAction)
            {
                case ExtensionAction.Set:
                    return _strNewExtension;
                case ExtensionAction.SetIfEmpty:
                    // A whitespace-only value counts as empty here, so " " is replaced by the new
                    // extension.
                    return string.IsNullOrWhiteSpace(strSource) ? _strNewExtension : strSource;
                case ExtensionAction.Remove:
                    // An empty result makes ProcessorBase.ApplyRule skip the dot, so "photo.jpg"
                    // becomes "photo" when only the extension is processed.
                    return string.Empty;

                // Illegal
                default:
                    // Unknown actions also yield an empty extension.
                    return string.Empty;
            }
        }
    }
}
