/*
 * Strips, trims or collapses whitespace and other chosen characters in a name. The constructor
 * builds two sets: characters always removed (the decoded trim list, NUL, space, and tabs or line
 * breaks when their options are on) and characters always kept (tabs or line breaks when their
 * options are off). ShouldRemove checks the remove set, then the keep set, then the Unicode
 * category. ProcessValue skips removable characters at the front, handles each removable run in
 * the middle by the centre action, and optionally trims the end.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.WEB.Markup.HTML.Common;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_SpaceRemove : ProcessorBase
	{
		/// <summary>
		/// Never assigned elsewhere, so spaces are always removable here.
		/// </summary>
		readonly bool					_bRemoveSpace = true;
		readonly bool					_bRemoveTabs;
		readonly bool					_bRemoveCrnl;
		readonly bool					_bRemoveOther;
		readonly bool					_bTrimFront;
		readonly bool					_bTrimEnd;
		readonly Constant.TrimCentre		_teAction;
		readonly string					_strCollapseTo;

		/// <summary>
		/// The remove set is checked before the ignore set, so a character in the trim list is
		/// removed even when its own option is off.
		/// </summary>
		readonly HashSet<char>			_setRemove;
		readonly HashSet<char>			_setIgnore;


		public Processor_SpaceRemove(Rule_SpaceRemove rbBuild) : base(rbBuild)
		{
			_bRemoveTabs = rbBuild.RemoveTabs;
			_bRemoveCrnl = rbBuild.RemoveCrnl;
			_bRemoveOther = rbBuild.RemoveOther;
			_bTrimFront = rbBuild.TrimFront;
			_bTrimEnd = rbBuild.TrimEnd;
			_teAction = rbBuild.CentreAction;
			_strCollapseTo = HTMLText.HtmlDecode(rbBuild.CentreCollapseTo);

			_setRemove = new HashSet<char>(HTMLText.HtmlDecode(rbBuild.TrimCharacters));
			_setIgnore = new HashSet<char>();

			// Explicit NULL exclusion, this is never overridden by and ignore character
			_setRemove.Add((char) 0);

			// Prepare the character lists we use to filter
			if (_bRemoveSpace == true) _setRemove.Add(' ');
			else _setIgnore.Add(' ');

			// Tab and vertical tab are Unicode control characters. When RemoveTabs is off they go
			// into the ignore set, which stops ShouldRemove from removing them under RemoveOther.
			if (_bRemoveTabs == true)
			{
				_setRemove.Add((char) 0x09);
				_setRemove.Add((char) 0x0b);
			}
			else
			{
				_setIgnore.Add((char) 0x09);
				_setIgnore.Add((char) 0x0b);
			}

			// CR and LF are kept out of the category test the same way when RemoveCrnl is off.
			if (_bRemoveCrnl == true)
			{
				_setRemove.Add((char) 0x0d);
				_setRemove.Add((char) 0x0a);
			}
			else
			{
				_setIgnore.Add((char) 0x0d);
				_setIgnore.Add((char) 0x0a);
			}
		}


		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			if (string.IsNullOrEmpty(strSource)) return strSource;

			StringBuilder		sbBuffer = new StringBuilder();
			bool				bCollapse = false;
			int					nIndex = 0;
			char				cCheck;


			#region Front Trim
			if (_bTrimFront == true)
			{
				for(; nIndex < strSource.Length; nIndex++)
				{
					cCheck = strSource[nIndex];
					if (!ShouldRemove(cCheck)) break;
				}
			}
			#endregion

			#region Process each character
			for(; nIndex < strSource.Length; nIndex++)
			{
				cCheck = strSource[nIndex];

				if (ShouldRemove(cCheck))
				{
					switch (_teAction)
					{
						// Collapse keeps the run in the buffer and only sets a flag; the run is
						// replaced when the next kept character arrives.
						case Constant.TrimCentre.Remove:		break;

						case Constant.TrimCentre.Collapse:		sbBuffer.Append(cCheck);
																bCollapse = true;
																break;	

						case Constant.TrimCentre.Leave:			sbBuffer.Append(cCheck);
																break;	
					}
				}
				else
				{
					if (bCollapse == true)
					{
						// Cuts the removable run just appended off the buffer and writes the
						// collapse text in its place: "a  b" with collapse text "_" becomes "a_b".
						// A run at the very end is never replaced and stays unless TrimEnd removes
						// it.
						TrimBuffer(sbBuffer);
						sbBuffer.Append(_strCollapseTo);
						bCollapse = false;
					}

					sbBuffer.Append(cCheck);
				}
			}
			#endregion

			#region Back Trim
			if (_bTrimEnd == true) TrimBuffer(sbBuffer);
			#endregion

			return sbBuffer.ToString();
		}

		void TrimBuffer(StringBuilder sbText)
		{
			int			nIndex;


			// Only valid if the passed string has at least one character
			if (sbText.Length > 0)
			{
				for(nIndex = sbText.Length - 1; nIndex >= 0; nIndex--)
				{
					if (!ShouldRemove(sbText[nIndex])) break;
				}

				// nIndex is the last kept character, or -1 when every character is removable,
				// which empties the buffer.
				sbText.Length = nIndex + 1;
			}
		}

		bool ShouldRemove(char c)
		{
			if (_setRemove.Contains(c)) return true;
			if (_setIgnore.Contains(c)) return false;

			// Characters in neither set fall back to their Unicode category. Other space
			// separators follow the space option, and line and paragraph separators follow the
			// line-break option. Control, format and unassigned characters follow RemoveOther, and
			// everything else is kept.
			switch (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c))
			{
				case UnicodeCategory.SpaceSeparator:			return _bRemoveSpace;
				case UnicodeCategory.LineSeparator:
				case UnicodeCategory.ParagraphSeparator:		return _bRemoveCrnl;

				case UnicodeCategory.Control:
				case UnicodeCategory.Format:
				case UnicodeCategory.OtherNotAssigned:			return _bRemoveOther;

				// just ignore
				default:
					return false;
			}
		}
	}
}
