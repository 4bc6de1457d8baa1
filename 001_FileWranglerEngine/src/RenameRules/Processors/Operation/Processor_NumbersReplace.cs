/*
 * Finds numbers in a name with a regex built from the find format and culture, and picks which
 * matches to change: one given value, the match at an offset from either end, or all of them. It
 * applies a replace or arithmetic step to each picked value and writes it back formatted, leaving
 * all other text as it was. The constructor copies the rule settings, parses the find and replace
 * numbers, and then calls Initialize, which builds the regex and format string from the copied
 * fields. ProcessValue rebuilds the string gap by gap from the match positions, and IsMatch and
 * GetMatchExpression expose the same regex.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Helper;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRulesContext.Interface;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_NumbersReplace : ProcessorBase
	{
		readonly NumberFormat				_formatFind;
		readonly ReplaceMatchNumber			_rmMatch;
		readonly string						_strNumberFind;
		readonly bool						_bMatchWholeNumber;
		readonly CultureInfo				_ciParseRegion;
		readonly int						_intOffset;
		readonly OffsetPosition				_opOffsetAnchor;
		readonly ReplaceOperationNumber		_roAction;
		readonly string						_strNumberReplace;
		readonly NumberFormat				_formatReplace;
		readonly int						_nDigits;
		readonly int						_nDecimalPlaces;
		readonly CultureInfo				_ciFormatRegion;
		/// <summary>
		/// Parsed find value, null when the find text is empty or does not parse. A null never
		/// equals a parsed match, so Number matching then changes nothing.
		/// </summary>
		readonly decimal?					_decFind;
		/// <summary>
		/// Operand for the action, null for KeepMatch or for empty or unparsable text; each action
		/// below then falls back to its own default.
		/// </summary>
		readonly decimal?					_decReplace;
		Regex								_reNumber;
		/// <summary>
		/// Composite format passed to AppendFormat, such as "{0:000}"; it is empty for Roman
		/// numeral output, where it is not used.
		/// </summary>
		string								_strFormat;


		public Processor_NumbersReplace(Rule_NumbersReplace rbBuild) : base(rbBuild)
		{
			_formatFind = rbBuild.FormatFind;
			_rmMatch = rbBuild.Match;
			_strNumberFind = rbBuild.NumberFind;
			_bMatchWholeNumber = rbBuild.MatchWholeNumber;
			_ciParseRegion = rbBuild.ParseRegion;
			_intOffset = rbBuild.Offset;
			_opOffsetAnchor = rbBuild.OffsetAnchor;
			_roAction = rbBuild.Action;
			_strNumberReplace = rbBuild.NumberReplace;
			_formatReplace = rbBuild.FormatReplace;
			_nDigits = rbBuild.Digits;
			_nDecimalPlaces = rbBuild.DecimalPlaces;
			_ciFormatRegion = rbBuild.FormatRegion;

			_decFind = ParseFindNumber();
			_decReplace = ParseReplaceNumber();
			Initialize();
		}



		#region Implementation of IProcessor
		public override bool SupportsMatch()
		{
			return true;
		}


		public override bool IsMatch(IProcessorContext processorContext, string strSource)
		{
			if (_reNumber is null) return false;
			if (string.IsNullOrEmpty(strSource)) return false;

			return _reNumber.IsMatch(strSource);
		}


		public override Regex GetMatchExpression()
		{
			return _reNumber;
		}


		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// No action
			if (_rmMatch == ReplaceMatchNumber.Number && string.IsNullOrEmpty(_strNumberFind)) return strSource;

			StringBuilder		sbBuild = new StringBuilder();
			MatchCollection		matchAll;
			Group				grpFound;
			string				strMatch;
			int					nOffset = -1;
			int					nLastProcessed = 0;
			decimal				decMatch = 0;
			int					nMatched = 0;

			sbBuild.Length = 0;
			matchAll = _reNumber.Matches(strSource);

			switch (_rmMatch)
			{
				// Turns the offset into a zero-based match index. From the front it is used as is;
				// from the end, with 3 matches and offset 0, it gives 3 - 0 - 1 = 2, the last
				// match. In any other mode nOffset stays -1, which no match index equals.
				case ReplaceMatchNumber.Offset:		switch (_opOffsetAnchor)
														{
															case OffsetPosition.Front:
																nOffset = _intOffset;
																break;

															case OffsetPosition.End:
																nOffset = matchAll.Count - _intOffset - 1;
																break;
														}

							   break;
		   }

			while(nMatched < matchAll.Count)
			{
				bool		bProcess = false;


				// Only the "num" group is replaced. The text between the previous match and this
				// one is copied unchanged first, so every non-number character is kept.
				grpFound = matchAll[nMatched].Groups["num"];
				strMatch = grpFound.Value;

				sbBuild.Append(strSource.Substring(nLastProcessed, grpFound.Index - nLastProcessed));

				if (!string.IsNullOrEmpty(strMatch))
				{
					switch (_formatFind)
					{
						case NumberFormat.Whole:
						// A failed parse leaves decMatch at 0, so an unreadable match is treated
						// as zero.
						case NumberFormat.Decimal:		decimal.TryParse(strMatch, NumberStyles.Number, _ciParseRegion, out decMatch);
														break;

						case NumberFormat.RomanNumeral:	decMatch = RomanNumeral.From(strMatch);
														break;
					}

					switch (_rmMatch)
					{
						// Compares by value, so any match that parses to the same value is picked,
						// whatever its written form.
						case ReplaceMatchNumber.Number:	bProcess = decMatch == _decFind;
														break;

						case ReplaceMatchNumber.Offset:	bProcess = nMatched == nOffset;
														break;

						case ReplaceMatchNumber.All:	bProcess = true;
														break;
					}

					if (bProcess == true)
					{
						switch (_roAction)
						{
							// Without a parsed operand, Replace writes 0, Add and Subtract change
							// nothing, Multiply uses 1 and Divide is skipped, so a zero divisor
							// never reaches the division. KeepMatch has no case here and keeps the
							// value, which is still reformatted below. Example: Add with "5" on a
							// match "7" gives 12, which "{0:000}" writes as "012".
							case ReplaceOperationNumber.Replace:	decMatch = _decReplace.GetValueOrDefault();
																	break;

							case ReplaceOperationNumber.Add:		decMatch += _decReplace.GetValueOrDefault();
																	break;

							case ReplaceOperationNumber.Subtract:	decMatch -= _decReplace.GetValueOrDefault();
																	break;

							case ReplaceOperationNumber.Multiply:	decMatch *= _decReplace.GetValueOrDefault(1m);
																	break;

							case ReplaceOperationNumber.Divide:		if (_decReplace.GetValueOrDefault(0) != 0) decMatch /= _decReplace.GetValueOrDefault(1);
																	break;
						}

						switch (_formatReplace)
						{
							case NumberFormat.Whole:
							case NumberFormat.Decimal:				sbBuild.AppendFormat(_ciFormatRegion, _strFormat, decMatch);
																	break;

							// Roman output is written only when RomanNumeral.IsInRange accepts the
							// value; otherwise nothing is appended and the matched number drops
							// out of the result. The cast to uint discards any fraction.
							case NumberFormat.RomanNumeral:			if (RomanNumeral.IsInRange(decMatch)) sbBuild.Append(RomanNumeral.To((uint) decMatch));
																	break;
						}
					}
					else
					{
						sbBuild.Append(strMatch);
					}
				}

				// Moves past the match so the next gap copy, and the final tail copy, start right
				// after it.
				nLastProcessed = grpFound.Index + grpFound.Length;

				nMatched++;
			}

			sbBuild.Append(strSource.Substring(nLastProcessed, strSource.Length - nLastProcessed));

			return sbBuild.ToString();
		}

		#endregion

		void Initialize()
		{
			StringBuilder sbBuild = new StringBuilder();


			sbBuild.Length = 0;
			// With MatchWholeNumber the number must sit on word boundaries, so the 12 inside
			// "a12b" is not taken.
			if (_bMatchWholeNumber) sbBuild.Append(@"\b");
			sbBuild.Append("(?<num>");
			sbBuild.Append(NumberHelper.GetNumberMatchExpression(_formatFind, _ciParseRegion));
			sbBuild.Append(")");
			if (_bMatchWholeNumber) sbBuild.Append(@"\b");
			_reNumber = new Regex(sbBuild.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

			sbBuild.Length = 0;
			switch (_formatReplace)
			{
				// Digits sets a minimum width with zero padding: Digits 3 gives "{0:000}", so 7
				// becomes "007". With Digits 0 the value is written by the plain "{0}" format.
				case NumberFormat.Whole:			sbBuild.Append("{0");
													if (_nDigits > 0)
													{
														sbBuild.Append(":");
														sbBuild.Append('0', _nDigits);
													}
													sbBuild.Append("}");
													break;

				// Digits and decimal places combine into one custom format: 2 and 2 give
				// "{0:00.00}", writing 3.5 as "03.50"; places only, 2, gives "{0:.00}", writing
				// 0.5 as ".50".
				case NumberFormat.Decimal:			sbBuild.Append("{0");
													if (_nDigits > 0 || _nDecimalPlaces > 0) sbBuild.Append(":");
													if (_nDigits > 0) sbBuild.Append('0', _nDigits);
													if (_nDecimalPlaces > 0)
													{
														sbBuild.Append(".");
														sbBuild.Append('0', _nDecimalPlaces);
													}
													sbBuild.Append("}");
													break;

				case NumberFormat.RomanNumeral:		break;
			}
			_strFormat = sbBuild.ToString();
		}


		decimal? ParseFindNumber()
		{
			if (string.IsNullOrEmpty(_strNumberFind)) return null;

			decimal	dValue;


			switch (_formatFind)
			{
				case NumberFormat.Whole:
				case NumberFormat.Decimal:			return decimal.TryParse(_strNumberFind, NumberStyles.Number, _ciParseRegion, out dValue) ? dValue : (decimal?) null;

				// Roman find text is converted with RomanNumeral.From instead of being parsed with
				// the culture.
				case NumberFormat.RomanNumeral:		return (decimal) RomanNumeral.From(_strNumberFind);
			}

			return null;
		}


		decimal? ParseReplaceNumber()
		{
			// We have nothing to process
			if (_roAction == ReplaceOperationNumber.KeepMatch) return null;

			if (string.IsNullOrEmpty(_strNumberReplace)) return null;


			// The operand is parsed with the parse culture, not the format culture, so it is read
			// the same way as the numbers found in the name.
			return decimal.TryParse(_strNumberReplace, NumberStyles.Number, _ciParseRegion, out decimal dValue) ? dValue : (decimal?) null;
		}


		decimal Normalize(decimal value)
		{
			return value / 1.0000000000000000000000000000m;
		}
	}
}
