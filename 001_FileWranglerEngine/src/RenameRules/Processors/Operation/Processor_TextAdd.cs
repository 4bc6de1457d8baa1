using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Processors.Shared;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	/// <summary>
	/// Adds fixed text at the configured position.
	/// </summary>
	public class Processor_TextAdd : ProcessorBase
	{
		readonly string						_strText;
		readonly ProcessorAddTextAction		_ataAdd;

		public Processor_TextAdd(Rule_TextAdd rbBuild) : base(rbBuild)
		{
			_strText = rbBuild.Text;
			_ataAdd = new ProcessorAddTextAction(rbBuild.Position);
		}

		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// In rare cases we get a null value passed allow us to add a value without having to initialize the value everywhere
			if (string.IsNullOrEmpty(strSource))
			{
				strSource = string.Empty;
			}

			return _ataAdd.Process(strSource, _strText);
		}
	}
}
