using System;
using System.Text;
using System.IO;

using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
	/// <summary>
	/// Reads from a data container.
	/// </summary>
	public interface IReaderText : IDisposable
	{
		/// <summary>
		/// Gets the associated Textreader.
		/// </summary>
		TextReader Reader { get; }

		/// <summary>
		/// Gets the MIME content type.
		/// </summary>
		MIMEType ContentType { get; }

		/// <summary>
		/// True if the data object is compressed.
		/// </summary>
		bool? Compressed { get; }

		/// <summary>
		/// Gets the text encoding of this document. This is the actual document which may not be the same
		/// as the encoding found in the header.
		/// </summary>
		Encoding EncodingDocument { get; }

		/// <summary>
		/// Gets the encoding specified in the header. This may not be the same as the
		/// actual document encoding.
		/// </summary>
		string EncodingHeader { get; }
		
		/// <summary>
		/// Size and Position are nullable here, unlike on ISource, so progress code must handle a
		/// reader that reports neither.
		/// </summary>
		long? Size { get; }
		
		/// <summary>
		/// Read together with Size, the two give progress; for example, Position 250 of Size 1000
		/// is a quarter done.
		/// </summary>
		long? Position { get; }

		/// <summary>
		/// Opens the container for reading.
		/// </summary>
		void Open(Action<TextReader> postOpenProcess = null);

		/// <summary>
		/// Closes the container.
		/// </summary>
		void Close();
	}
}
