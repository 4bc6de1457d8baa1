/*
 * Maps the rule's chosen case change onto a text transform: Upper and Lower use the framework's
 * current-culture ToUpper and ToLower, while Sentence, Title and Capitalise go to the Format
 * helpers.
 */
using WelmeLio.Core.Text.Extensions;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
    public class Processor_ChangeCase : ProcessorBase
    {
        /// <summary>
        /// Title is only an initial value; the constructor always replaces it with the rule's
        /// NewCase.
        /// </summary>
        private readonly Rule_ChangeCase.CaseChange _ccNewCase = Rule_ChangeCase.CaseChange.Title;

        public Processor_ChangeCase(Rule_ChangeCase rbBuild)
            : base(rbBuild)
        {
            _ccNewCase = rbBuild.NewCase;
        }

        public override string ProcessValue(IProcessorContext processorContext, string strSource)
        {
            // Null or empty input comes back as given, so the helpers never see it.
            if (string.IsNullOrEmpty(strSource))
                return strSource;

            switch (_ccNewCase)
            {
                case Rule_ChangeCase.CaseChange.Upper:
                    return strSource.ToUpper();
                case Rule_ChangeCase.CaseChange.Lower:
                    return strSource.ToLower();
                case Rule_ChangeCase.CaseChange.Sentence:
                    return Format.CaseSentence(strSource);
                case Rule_ChangeCase.CaseChange.Title:
                    return Format.CaseTitle(strSource);
                case Rule_ChangeCase.CaseChange.Capitalise:
                    return Format.CaseCapitalise(strSource);
            }

            // A case value outside the five handled ones yields an empty string.
            return string.Empty;
        }
    }
}
