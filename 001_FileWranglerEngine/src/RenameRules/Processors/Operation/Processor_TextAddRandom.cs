/*
 * Generates a random string and inserts it into the name through ProcessorAddTextAction. Its
 * length is drawn from the minimum and maximum. Each character first picks one of four pools
 * (upper case, lower case, digits, punctuation) with probability proportional to its weight, then
 * a random character from that pool. The instance buffer is filled, padded, copied out and cleared
 * within each call.
 */
using System;
using System.Text;

using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
using FileWrangler.Engine.RenameRules.Processors.Shared;
using FileWrangler.Engine.RenameRulesContext.Interface;

namespace FileWrangler.Engine.RenameRules.Processors.Operation
{
	public class Processor_TextAddRandom : ProcessorBase
	{
		const string						PasswordCharsLcase = "abcdefgijkmnopqrstwxyz"; 
		const string						PasswordCharsUcase = "ABCDEFGHJKLMNPQRSTWXYZ"; 
		const string						PasswordCharsNumeric= "0123456789"; 
		const string						PasswordCharsSpecial = "*$-+?_&=!%{}/";

		/// <summary>
		/// Seeded from the current tick count, cast to int.
		/// </summary>
		readonly Random						_randGen = new Random((int) DateTime.Now.Ticks);
		readonly int						_intMinLength;
		readonly int						_intMaxLength;
		readonly string						_strTextPadding;
		readonly ProcessorAddTextAction		_ataAdd;
		readonly StringBuilder				_sbBuffer = new StringBuilder();
		readonly int[]						_aintWeights = new int[4];
		/// <summary>
		/// Sum of the weights of the included pools; excluded pools count as 0.
		/// </summary>
		readonly int						_intTotalWeight;


		public Processor_TextAddRandom(Rule_TextAddRandom rbBuild) : base(rbBuild)
		{
			_intMinLength = rbBuild.MinLength;
			_intMaxLength = rbBuild.MaxLength;
			_strTextPadding = rbBuild.TextPadding;
			_ataAdd = new ProcessorAddTextAction(rbBuild.Position);

			_aintWeights[0] = rbBuild.IncludeCharactersUpper ? rbBuild.CharactersWeightUpper : 0;
			_aintWeights[1] = rbBuild.IncludeCharactersLower ? rbBuild.CharactersWeightLower : 0;
			_aintWeights[2] = rbBuild.IncludeNumbers ? rbBuild.NumbersWeight : 0;
			_aintWeights[3] = rbBuild.IncludePunctuation ? rbBuild.PunctuationWeight : 0;

			_intTotalWeight = _aintWeights[0] + _aintWeights[1] + _aintWeights[2] + _aintWeights[3];
		}


		public override string ProcessValue(IProcessorContext processorContext, string strSource)
		{
			// In rare cases we get a null value passed allow us to add a value without having to initialize the value everywhere
			if (string.IsNullOrEmpty(strSource))
			{
				strSource = string.Empty;
			}


			string				strReturn = string.Empty;
			// Random.Next(n) returns 0 to n - 1, so the length runs from MinLength to MaxLength -
			// 1 and equals MinLength when both are the same. A maximum below the minimum makes
			// Next throw.
			int					intLength = _intMinLength + _randGen.Next(_intMaxLength - _intMinLength);


			while (_sbBuffer.Length < intLength)
			{
				// Picks a point in [0, total) and walks the weights. With upper 2, lower 1, digits
				// 1 and punctuation 0, points 0 and 1 give upper case, 2 gives lower case and 3
				// gives a digit. When every weight is 0 the walk runs off the end with nType 4,
				// which falls to the default upper-case pool.
				int				nPoint = (int) (_randGen.NextDouble() * _intTotalWeight);
				int				nType;
				string			strChars;


				for(nType = 0; nType < _aintWeights.Length; nType++)
				{
					if (nPoint < _aintWeights[nType]) break;
					nPoint -= _aintWeights[nType];
				}


				switch (nType)
				{
					case 1:			strChars = PasswordCharsLcase;
									break;

					case 2:			strChars = PasswordCharsNumeric;
									break;

					case 3:			strChars = PasswordCharsSpecial;
									break;

					case 0:
					default:		strChars = PasswordCharsUcase;
									break;
				}


				_sbBuffer.Append(strChars[_randGen.Next(0, strChars.Length)]);
			}


			//	Pad the the start and end with a user defined character / number of characters
			switch (_ataAdd.TextAction)
			{
				case AddTextAction.Action.AddFront:
				// Padding is added on each side only where IsAtStart or IsAtEnd reports false for
				// this source and text length.
				case AddTextAction.Action.AddEnd:	if (!_ataAdd.IsAtStart(strSource, _sbBuffer.Length)) _sbBuffer.Insert(0, _strTextPadding);
													if (!_ataAdd.IsAtEnd(strSource, _sbBuffer.Length)) _sbBuffer.Append(_strTextPadding);
													break;
			}


			strReturn = _sbBuffer.ToString();
			// Clearing here leaves the buffer empty for the next call, since the fill loop above
			// counts its current length.
			_sbBuffer.Length = 0;
			return _ataAdd.Process(strSource, strReturn);
		}
	}
}
