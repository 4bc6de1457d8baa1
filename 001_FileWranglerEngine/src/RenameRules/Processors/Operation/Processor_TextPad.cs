/*
 * Pads the name to a minimum length with one padding character, at the front or end as the rule
 * says, and at the front for any other action. A padding text that is not exactly one character,
 * or a minimum length of 0, makes the processor return the name unchanged.
 */
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_TextPad : ProcessorBase
	{
		readonly PadAction			_padAction;
		readonly char				_cPad;
		readonly int				_nMinLength;

		public Processor_TextPad(Rule_TextPad rbBuild) : base(rbBuild)
		{
			_padAction = rbBuild.Action;
			_cPad = rbBuild.PaddingChar.Length == 1 ? rbBuild.PaddingChar[0] : '\0';
			_nMinLength = rbBuild.MinLength;
		}

		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// '\0' is what the constructor stores for a padding text of any length other than one.
			if (_cPad == 0) return strSource;
			if (_nMinLength == 0) return strSource;

			// In rare cases we get a null value passed allow us to add a value without having to initialize the value everywhere
			if (string.IsNullOrEmpty(strSource))
			{
				// A null or empty source is padded in full, so minimum 3 with '0' gives "000".
				strSource = string.Empty;
			}

			string strReturn;
			switch (_padAction)
			{
				case PadAction.Front:
				{
					// PadLeft leaves strings already at or over the minimum unchanged; "7" with
					// '0' and minimum 3 becomes "007".
					strReturn = strSource.PadLeft(_nMinLength, _cPad);
					break;
				}
				case PadAction.End:
				{
					strReturn = strSource.PadRight(_nMinLength, _cPad);
					break;
				}
				default:
				{
					strReturn = strSource.PadLeft(_nMinLength, _cPad);
					break;
				}
			}

			return strReturn;
		}
	}
}
