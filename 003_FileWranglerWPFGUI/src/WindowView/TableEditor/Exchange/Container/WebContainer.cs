/*
 * Wraps a URL as a container for reading: CreateReader passes the URL, encoding, fallback factory
 * and value bag to ReaderText_Web.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Reader;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container
{
    public class WebContainer : IContainer
    {
        private readonly string _fileURL;

        public WebContainer(string fileURL)
        {
            _fileURL = fileURL;
        }

        public string FileURL
        {
            get
            {
                return _fileURL;
            }
        }

        /// <summary>
        /// The URL is not checked here; it goes to ReaderText_Web as given.
        /// </summary>
        public IReaderText CreateReader(Encoding encText, ITextEncodingFactory fallbackFactory, NameValueBagObject valueBag)
        {
            IReaderText readerText = new ReaderText_Web(_fileURL, encText, fallbackFactory, valueBag);
            return readerText;
        }

        /// <summary>
        /// Writing is not offered for a URL; callers get null here and must check for it before
        /// writing.
        /// </summary>
        public IWriterText CreateWriter(Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            return null;
        }
    }
}
