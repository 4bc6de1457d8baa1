/*
 * Splits a name into tokens on a fixed text, matched case-insensitively, then swaps, moves, copies
 * or deletes tokens by index. The result is joined with the split text. The reordering works on a
 * list of token indexes instead of the tokens, and the output string is built once from whichever
 * indexes remain.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.Text.Extensions;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_SplitName : ProcessorBase
	{
		readonly string				_strSplitOn;
		readonly SplitAction		_saAction;
		readonly int				_nPosition1;
		readonly int				_nPosition2;
		readonly Regex				_reSplit;


		public Processor_SplitName(Rule_SplitName rbBuild) : base(rbBuild)
		{
			_strSplitOn = rbBuild.SplitOn;
			_saAction = rbBuild.Action;
			_nPosition1 = rbBuild.Position1;
			_nPosition2 = rbBuild.Position2;

			// The split text is escaped, so it is matched literally.
			_reSplit = new Regex(_strSplitOn.EscapeRegex(), RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}


		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// No point processing if nothing would be changed (a copy or delete at one position does)
			if (_nPosition1 == _nPosition2 && _saAction != SplitAction.Delete && _saAction != SplitAction.Copy) return strSource;

			if (string.IsNullOrEmpty(strSource)) return strSource;


			StringBuilder	sbBuild = new StringBuilder();
			List<int>		alPosition = new List<int>();
			// Regex.Split keeps an empty string between adjacent separators, so each such gap
			// takes a token position.
			string[]		acTokens = _reSplit.Split(strSource);


			// Nothing to split
			if (acTokens.Length <= 1) return strSource;

			// Populate the initial index for each token
			for (int nIndex = 0; nIndex < acTokens.Length; nIndex++) alPosition.Add(nIndex);

			// Perform the swap
			switch (_saAction)
			{
				case SplitAction.Swap:		if (InRange(_nPosition1, alPosition.Count) && InRange(_nPosition2, alPosition.Count))
											{
												alPosition[_nPosition2] = _nPosition1;
												alPosition[_nPosition1] = _nPosition2;
											}
											break;

				// Remove deletes the index value, which at this point equals its position, and the
				// index is then reinserted at Position2. Example: "a_b_c" split on "_" with Move 0
				// to 2 goes from [0,1,2] to [1,2] to [1,2,0], giving "b_c_a".
				case SplitAction.Move:		alPosition.Remove(_nPosition1);
											if (InRange(_nPosition2, alPosition.Count + 1)) alPosition.Insert(_nPosition2, _nPosition1);
											break;

				// Copy inserts a second reference to the token: Copy 0 to 1 on "a_b_c" gives
				// [0,0,1,2], that is "a_a_b_c".
				case SplitAction.Copy:		if (InRange(_nPosition2, alPosition.Count + 1)) alPosition.Insert(_nPosition2, _nPosition1);
											break;

				case SplitAction.Delete:	alPosition.Remove(_nPosition1);
											break;
			}

			// Build the string
			for (int nIndex = 0; nIndex < alPosition.Count; nIndex++)
			{
				int			nNext = alPosition[nIndex];


				// Indexes that name no token are skipped, such as an out-of-range Position1
				// reinserted by Move.
				if (InRange(nNext, acTokens.Length))
				{
					// The split text goes only between appended tokens. It is written as given in
					// the rule, not as the case-insensitive match found in the name.
					if (sbBuild.Length > 0) sbBuild.Append(_strSplitOn);
					sbBuild.Append(acTokens[nNext]);
				}
			}

			return sbBuild.ToString();
		}


		bool InRange(int intTest, int intCount)
		{
			return intTest >= 0 && intTest < intCount;
		}
	}
}
