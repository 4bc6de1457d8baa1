/*
 * Builds a rename pipeline and runs a file name through it. The constructors keep only the rules
 * that are both enabled and executable, turn each into a processor, and build two regexes. Execute
 * then takes the physical file name and replaces backtick and acute accent with an apostrophe. It
 * applies every processor in list order, then swaps any character that is invalid in a file name
 * for a hyphen.
 */
using FileWrangler.Engine.RenameRules.Processors;
using FileWrangler.Engine.RenameRulesContext;

using WelmeLio.Core.Text.Serialisation.JSON;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;


namespace FileWrangler.Engine.RenameRules
{
	public class RenamingExecutor
	{
		private readonly List<ProcessorBase> _listOperations;
		private Regex _rePreProcess;
		private Regex _rePostProcess;

		public RenamingExecutor()
			: this((RenamingRules)null)
		{
		}

		internal RenamingExecutor(RenamingRules ruleSet)
		{
			if (ruleSet == null)
			{
				_listOperations = new List<ProcessorBase>();
			}
			else
			{
				// Processors are created once here, in rule order, so later rule edits don't reach
				// an existing executor.
				_listOperations = ruleSet.Rules.Where(rule => (rule.Enabled && rule.IsExecutable)).Select(rule => rule.CreateProcessor()).ToList();
			}
			MakePrePostRegex();
		}

		internal RenamingExecutor(IEnumerable<RenamingRules> ruleSets)
		{
			_listOperations = new List<ProcessorBase>();
			// Null sets are skipped, and the processors of all sets are chained in sequence order.
			foreach (RenamingRules ruleSet in ruleSets)
			{
				if (ruleSet != null)
				{
					_listOperations.AddRange(ruleSet.Rules.Where(rule => (rule.Enabled && rule.IsExecutable)).Select(rule => rule.CreateProcessor()));
				}
			}
			MakePrePostRegex();
		}

		public bool IsEmpty()
		{
			return _listOperations.Count == 0;
		}

		public string Execute(ProcessorContext processorContext)
		{
			string result = processorContext.File.Physical.FileName;

			// Pre remove of any unwanted characters, to get higher accuracy replace latin looks alikes with proper quote.
			result = _rePreProcess.Replace(result, "'");

			// Each processor receives the previous one's output, so rule order changes the result.
			for (int i = 0; i < _listOperations.Count; i++)
			{
				result = _listOperations[i].ApplyRule(processorContext, result);
			}
			// Post remove of any invalid characters
			result = _rePostProcess.Replace(result, "-");
			return result;
		}

		private void MakePrePostRegex()
		{
			// The character class holds the platform's invalid file name characters minus NUL,
			// escaped, so on Windows "a:b" ends as "a-b".
			string strInvalid = new String(Path.GetInvalidFileNameChars()).Replace("\0", String.Empty);
			_rePreProcess = new Regex(@"[`´]", RegexOptions.Compiled);
			_rePostProcess = new Regex(@"[" + Regex.Escape(strInvalid) + @"]", RegexOptions.Compiled);
		}
	}
}
