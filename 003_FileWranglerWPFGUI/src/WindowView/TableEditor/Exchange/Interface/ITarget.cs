using System;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
	/// <summary>
	/// A redirectable target.
	/// </summary>
	public interface ITarget : IDisposable
	{
		/// <summary>
		/// Encapsulates the instruction to open target.
		/// </summary>
		/// <param name="sourceSchema">
		/// The schema of the mapped columns.
		/// </param>
		void Open(IColumnCollection sourceSchema);

		/// <param name="sourceSchema">
		/// The schema of the mapped columns.
		/// </param>
		void WriteRow(IColumnCollection sourceSchema, Row dataRow);

		/// <param name="sourceSchema">
		/// The schema of the mapped columns.
		/// </param>
		void Close(IColumnCollection sourceSchema, bool bSuccessful);
	}
}
