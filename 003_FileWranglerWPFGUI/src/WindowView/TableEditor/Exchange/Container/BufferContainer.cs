/*
 * Holds table text in memory. CreateReader hands the current BufferText to a ReaderText_Buffer.
 * CreateWriter returns a WriterText_Buffer whose callback replaces BufferText once output is
 * closed successfully. The encoding, fallback factory and value bag passed to CreateReader are not
 * used.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Reader;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Writer;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container
{
    public class BufferContainer : IContainer
    {
        private string _bufferText;

        public BufferContainer()
        {
        }

        public BufferContainer(string bufferText)
        {
            _bufferText = bufferText;
        }

        public string BufferText
        {
            get
            {
                return _bufferText;
            }
            set
            {
                _bufferText = value;
            }
        }

        /// <summary>
        /// The reader gets the string held at this moment; a later assignment to BufferText does
        /// not reach it.
        /// </summary>
        public IReaderText CreateReader(Encoding encText, ITextEncodingFactory fallbackFactory, NameValueBagObject valueBag)
        {
            IReaderText readerText = new ReaderText_Buffer(_bufferText);

            return readerText;

        }

        public IWriterText CreateWriter(Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            IWriterText writerText = new WriterText_Buffer(encText, lineSeperator, _UpdateResult);

            return writerText;
        }

        /// <summary>
        /// WriterText_Buffer.OutputClose calls this only on success, so a failed write leaves the
        /// earlier text in place.
        /// </summary>
        private void _UpdateResult(string output)
        {
            _bufferText = output;
        }
    }
}
