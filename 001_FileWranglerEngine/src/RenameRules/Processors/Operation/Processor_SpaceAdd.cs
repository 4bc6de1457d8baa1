/*
 * Inserts a space at each boundary between a run of one character class and a neighbouring
 * character of a contrasting class, on the side or sides chosen by ExpandWhere. The constructor
 * turns the chosen class into a pair of regex sets, the class itself and its contrast, and
 * compiles one regex per side. ProcessValue applies whichever regexes were built, the before side
 * first, then trims the result.
 */
using System.Text;
using System.Text.RegularExpressions;

using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.Text.Extensions;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_SpaceAdd : ProcessorBase
	{
		readonly string					_strSpecificChars;
		readonly CharacterClass			_ccExpSource;
		readonly Placement				_pExpWhere;
		readonly Regex					_reExpandBefore;
		readonly Regex					_reExpandAfter;


		public Processor_SpaceAdd(Rule_SpaceAdd rbBuild) : base(rbBuild)
		{
			_strSpecificChars = rbBuild.SpecificCharacters;
			_ccExpSource = rbBuild.ExpandSource;
			_pExpWhere = rbBuild.ExpandWhere;

			string			strSource		= string.Empty;
			string			strAlt			= string.Empty;
			StringBuilder	sbBuilder		= new StringBuilder();


			// Each case sets the class and its contrast. For specific characters the contrast is
			// every character not in the list, and the list is escaped so regex metacharacters in
			// it are taken literally.
			switch (_ccExpSource)
			{
				case CharacterClass.CapitalLetters:			strSource = "[A-Z]";
															strAlt = "[a-z0-9]";
															break;

				case CharacterClass.Letters:				strSource = "[A-Za-z]";
															strAlt = "[0-9]";
															break;

				case CharacterClass.LowerLetters:			strSource = "[a-z]";
															strAlt = "[A-Z0-9]";
															break;

				case CharacterClass.Numbers:				strSource = "[0-9]";
															strAlt = "[A-Za-z]";
															break;

				case CharacterClass.Punctuation:			strSource = "[^A-Za-z0-9\\s]";
															strAlt = "[A-Za-z0-9]";
															break;

				case CharacterClass.SpecificCharacters:		strSource = "[" + _strSpecificChars.EscapeRegex() + "]";
															strAlt = "[^" + _strSpecificChars.EscapeRegex() + "]";
															break;
			}

			// Before-side regex: one contrast character followed by a run of the class, replaced
			// as "pre char". It is built unless placement is After.
			if (_pExpWhere != Placement.After)
			{
				sbBuilder.Length = 0;
				sbBuilder.Append("(?<pre>");	sbBuilder.Append(strAlt);		sbBuilder.Append(")");
				sbBuilder.Append("(?<char>");	sbBuilder.Append(strSource);	sbBuilder.Append("+)");
				_reExpandBefore = new Regex(sbBuilder.ToString(), RegexOptions.Compiled | RegexOptions.Singleline);
			}

			// After-side regex: a run of the class followed by one contrast character. It is built
			// unless placement is Before, so any other placement builds both.
			if (_pExpWhere != Placement.Before)
			{
				sbBuilder.Length = 0;
				sbBuilder.Append("(?<char>");	sbBuilder.Append(strSource);	sbBuilder.Append("+)");
				sbBuilder.Append("(?<pst>");	sbBuilder.Append(strAlt);		sbBuilder.Append(")");
				_reExpandAfter = new Regex(sbBuilder.ToString(), RegexOptions.Compiled | RegexOptions.Singleline);
			}
		}


		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// An empty specific-character list gives nothing to expand, so the source is returned
			// untouched.
			if (_ccExpSource == CharacterClass.SpecificCharacters && string.IsNullOrEmpty(_strSpecificChars)) return strSource;
			if (string.IsNullOrEmpty(strSource))
			{
				strSource = string.Empty;
			}

			string			strReturn = strSource;


			// Example with Numbers on both sides: "track12final" becomes "track 12final" after the
			// first pass and "track 12 final" after the second.
			if (_reExpandBefore != null) strReturn = _reExpandBefore.Replace(strReturn, "${pre} ${char}");
			if (_reExpandAfter != null) strReturn = _reExpandAfter.Replace(strReturn, "${char} ${pst}");

			// Trim drops leading and trailing whitespace from the result, including any that was
			// already in the source.
			return strReturn.Trim();
		}
	}
}
