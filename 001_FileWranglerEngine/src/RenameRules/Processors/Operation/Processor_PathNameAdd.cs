/*
 * Inserts part of the file's directory path into the name. The directory is split into segments,
 * and a run of Length segments is taken from an offset counted from the front or the end. The
 * segments are joined with "-", padded, and handed to ProcessorAddTextAction, which decides where
 * the text goes. The StringBuilder is an instance field shared by every call and is cleared before
 * each use.
 */
using System;
using System.Text;

using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
using FileWrangler.Engine.RenameRules.Processors.Shared;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_PathNameAdd : ProcessorBase
	{
		readonly int						_nOffset;
		readonly int						_nLength;
		readonly TextAnchor					_ancPathAnchor;
		readonly string						_strTextPadding;
		readonly ProcessorAddTextAction		_ataAdd;
		readonly StringBuilder				_sbBuffer = new StringBuilder();
		readonly char[]						_acPathSplit = new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };

		public Processor_PathNameAdd(Rule_PathNameAdd rbBuild) : base(rbBuild)
		{
			_nOffset = rbBuild.Offset;
			_nLength = rbBuild.Length;
			_ancPathAnchor = rbBuild.ApplyTo;
			_strTextPadding = rbBuild.TextPadding;

			_ataAdd = new ProcessorAddTextAction(rbBuild.Position);
		}

		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// Both separator kinds are split on and empty entries dropped, so a doubled or leading
			// separator adds no empty segment.
			string[]	acPath = processorContext.File.Physical.DirectoryName.Split(_acPathSplit, StringSplitOptions.RemoveEmptyEntries);
			int			nIndex = 0, nLength = _nLength;


			_sbBuffer.Length = 0;

			// Apply the start anchor
			switch (_ancPathAnchor)
			{
				case TextAnchor.Front:		nIndex = _nOffset;
											break;

				// From the end, the start is counted back so the run ends Offset segments before
				// the last one. For segments C:, Media, Holiday, Beach with offset 0 and length 2,
				// the start is 4 - 0 - 2 = 2, giving "Holiday-Beach".
				case TextAnchor.End:		nIndex = acPath.Length - _nOffset - _nLength;
											break;
			}
			// Clamps the start into the array, so an offset past either end still starts at the
			// last or first segment. With no segments the loop below adds nothing.
			nIndex = Math.Min(nIndex, acPath.Length - 1);
			nIndex = Math.Max(nIndex, 0);

			// Process the path
			for(; nIndex < acPath.Length && nLength > 0; nIndex++, nLength--)
			{
				if (_sbBuffer.Length > 0) _sbBuffer.Append("-");
				_sbBuffer.Append(acPath[nIndex]);
			}

			//	Pad the the start and end with a user defined character / number of characters
			switch (_ataAdd.TextAction)
			{
				case AddTextAction.Action.AddFront:
				// Padding is added on each side only where IsAtStart or IsAtEnd reports false for
				// this source and text length; other actions get no padding.
				case AddTextAction.Action.AddEnd:	if (!_ataAdd.IsAtStart(strSource, _sbBuffer.Length)) _sbBuffer.Insert(0, _strTextPadding);
													if (!_ataAdd.IsAtEnd(strSource, _sbBuffer.Length)) _sbBuffer.Append(_strTextPadding);
													break;
			}

			return _ataAdd.Process(strSource, _sbBuffer.ToString());
		}
	}
}
