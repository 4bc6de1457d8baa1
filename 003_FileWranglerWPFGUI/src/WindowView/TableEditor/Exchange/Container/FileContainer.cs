/*
 * Binds a file path to the reader and writer used for it. Reads go through ReaderText_File with
 * the given encoding, fallback factory and value bag. Writes go through WriterText_FileSafe, which
 * builds the output in a temporary file and swaps it in on success.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Reader;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Writer;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container
{
    public class FileContainer : IContainer
    {
        private readonly string _fileName;

        public FileContainer(string fileName)
        {
            _fileName = fileName;
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
        }

        public IReaderText CreateReader(Encoding encText, ITextEncodingFactory fallbackFactory, NameValueBagObject valueBag)
        {
            IReaderText readerText = new ReaderText_File(_fileName, encText, fallbackFactory, valueBag);
            return readerText;
        }

        /// <summary>
        /// WriterText_FileSafe is used rather than WriterText_File, so an existing file is replaced
        /// only after a successful write.
        /// </summary>
        public IWriterText CreateWriter(Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            IWriterText writerText = new WriterText_FileSafe(_fileName, encText, lineSeperator, compress, valueBag);
            return writerText;
        }
    }
}
