using System;
using System.Collections.Generic;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
	/// <summary>
	/// Size and Position are non-nullable here, so every source must supply both.
	/// </summary>
	public interface ISource : IDisposable
	{
		/// <summary>
		/// A set of pertinent value names for this source type.
		/// </summary>
		NameValueBagObject ValueBag { get; }

		long Size { get; }

		long Position { get; }

		ColumnCollection OpenSchema();

		/// <summary>
		/// Returns one row as a list of strings, one entry per column text.
		/// </summary>
		List<string> FetchRowText();

		void Close();
	}
}
