/*
 * Declares a text output with its writer and encoding, open and close calls, and an ASCII write
 * method.
 */
using System.Text;
using System.IO;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
	public interface IWriterText
	{
		TextWriter Output { get; }

		Encoding TextEncoding { get; }

		void OutputOpen();

		void OutputClose(bool bSucessful);

		void WriteASCII(string textOut);
	}
}
