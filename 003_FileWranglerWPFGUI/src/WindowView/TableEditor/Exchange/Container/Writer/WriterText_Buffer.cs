/*
 * Collects output in a StringBuilder rather than a file. After OutputOpen, text goes in through
 * Output, a StringWriter over the builder, or through WriteASCII. OutputClose(true) then passes
 * the whole text to the callback given at construction. Calls must run OutputOpen, then the
 * writes, then OutputClose; Output is null outside that window.
 */
using WelmeLio.Core.Text.Extensions;
using System;
using System.Linq;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Writer
{
    public class WriterText_Buffer : Interface.IWriterText
    {
        private readonly Encoding _encText;

        private readonly LineBreak.Format _lineSeperator;

        private readonly StringBuilder _bufferOut;

        private System.IO.StringWriter _writerOut;

        private readonly Action<string> _actionResult;

        public WriterText_Buffer(Encoding encText, LineBreak.Format lineSeperator, Action<string> actionResult)
        {
            _encText = encText;
            _lineSeperator = lineSeperator;
            _actionResult = actionResult;

            _bufferOut = new StringBuilder();
        }

        public Encoding TextEncoding
        {
            get
            {
                return _encText;
            }
        }

        public System.IO.TextWriter Output
        {
            get
            {
                return _writerOut;
            }
        }

        public virtual void OutputOpen()
        {
            if (_writerOut != null)
            {
                return;
            }

            _writerOut = new System.IO.StringWriter(_bufferOut);
            // Line breaks written through Output follow the chosen LineBreak format rather than
            // the platform default.
            _writerOut.NewLine = LineBreak.FormatToString(_lineSeperator);
        }

        public virtual void OutputClose(bool bSucessful)
        {
            if (_writerOut == null)
            {
                return;
            }

            if (bSucessful)
            {
                _actionResult(_bufferOut.ToString());
            }

            // The builder is cleared on success and failure alike, so a reopened writer starts
            // empty.
            _bufferOut.Length = 0;

            _writerOut.Dispose();
            _writerOut = null;
        }

        public void WriteASCII(string textOut)
        {
            if (_writerOut == null)
            {
                return;
            }

            _writerOut.Flush();

            // The string is appended as is: unlike the file writers, there is no ASCII byte
            // conversion and TextEncoding is not applied.
            _bufferOut.Append(textOut);
        }
    }
}
