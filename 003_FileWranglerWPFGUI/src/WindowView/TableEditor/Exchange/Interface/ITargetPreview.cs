using System;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
	/// <summary>
	/// A redirectable target with a preview facility.
	/// </summary>
	public interface ITargetPreview : ITarget, IDisposable
	{
		/// <summary>
		/// Encapsulates the instruction to start the preview.
		/// </summary>
		/// <param name="sourceSchema">
		/// The schema of the mapped columns.
		/// </param>
		void PreviewStart(IColumnCollection sourceSchema);

		/// <summary>
		/// Encapsulates the instruction to preview a line of data.
		/// </summary>
		/// <param name="sourceSchema">
		/// The schema of the mapped columns.
		/// </param>
		void PreviewRow(IColumnCollection sourceSchema, Row dataRow);

		/// <summary>
		/// Encapsulates the instruction to finish the preview.
		/// </summary>
		/// <param name="sourceSchema">
		/// The schema of the mapped columns.
		/// </param>
		void PreviewEnd(IColumnCollection sourceSchema);
	}
}
