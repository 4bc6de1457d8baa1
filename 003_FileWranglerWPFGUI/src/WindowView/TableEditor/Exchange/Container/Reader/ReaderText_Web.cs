/*
 * Opens a URL over HTTP as a TextReader, decompressing gzip bodies and detecting the text encoding
 * when none was supplied. It follows the same layered-stream pattern as the file reader, but the
 * bottom stream is the HTTP response body and the content type comes from the response header.
 * HTML responses get their encoding from HTMLFileHelper instead of the text-file detector. Size
 * and Position are always null here. While a reader exists, a second Open call returns at once,
 * and Dispose releases the streams and then the response.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.IO.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.WEB.Extensions;
using WelmeLio.Core.WEB.Helper;
using WelmeLio.Core.WEB.Interface;
using WelmeLio.Core.WEB.Location;
using WelmeLio.Core.WEB.Shared;
using WelmeLio.Core.WEBEngine.Helper;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;


namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Reader
{
    public class ReaderText_Web : IReaderText
    {
        #region Fields

        private bool _bDisposed;

        private readonly Url _urlSource;
        private readonly NameValueBagObject _valueBag;
        private bool _compressed;
        private Encoding _encodingDocument;
        private readonly ITextEncodingFactory _fallbackFactory;
        private string _encodingHeader;

        private HttpWebRequest _webRequest;
        private HttpWebResponse _webResponse;
        private Stream _streamFile;
        private StreamRollback _streamRollbackFile;

        private Stream _streamCompressed;
        private Stream _streamRead;

        private StreamRollback _streamRollbackText;
        private TextReader _textReader;

        private MIMEType _contentType;
        
        #endregion

        #region Constants

        private const int BUFFER_SIZE = 65536;

        #endregion 

        #region Constructor and Destructor

        public ReaderText_Web(string strFileURL, Encoding encText, ITextEncodingFactory fallbackFactory, NameValueBagObject valueBag)          
        {
            _urlSource = new Url(strFileURL);
            _encodingDocument = encText;
            _fallbackFactory = fallbackFactory;
            _valueBag = valueBag;
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so
        /// ConfigurationHelper.InitInternet has been called before any request is built.
        /// </summary>
        static ReaderText_Web()
        {
            ConfigurationHelper.InitInternet();
        }

        private ReaderText_Web(TextReader textReader)
        {
            _textReader = textReader;
        }

        #endregion

        #region IDisposable Members with virtuals

        #region IDispose - Actual disposal

        public void Dispose()
        {
            // Call the virtual method 
            this.DisposeObject(true);

            // Prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This is the Virtual dispose method. It can be overriden
        /// in derived classes in order to clean up further resources.
        /// </summary> 
        protected virtual void DisposeObject(bool bDisposing)
        {
            // Lets not try to dispose twice (Just to be safe)
            if (!_bDisposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (bDisposing)
                {
                    // Layers are disposed from the reader down to the response stream, with the
                    // HttpWebResponse last; _streamRead is only an alias for _streamCompressed or
                    // _streamRollbackFile, so it needs no separate call.
                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }

                    if (_streamRollbackText != null)
                    {
                        _streamRollbackText.Dispose();
                        _streamRollbackText = null;
                    }

                    if (_streamCompressed != null)
                    {
                        _streamCompressed.Dispose();
                        _streamCompressed = null;
                    }

                    if (_streamRollbackFile != null)
                    {
                        _streamRollbackFile.Dispose();
                        _streamRollbackFile = null;
                    }

                    if (_streamFile != null)
                    {
                        _streamFile.Dispose();
                        _streamFile = null;
                    }

                    if (_webResponse != null)
                    {
                        _webResponse.Dispose();
                        _webResponse = null;
                    }
                }
            }
            // Marked disposed on every call, including the finalizer path, which releases nothing.
            _bDisposed = true;
        }

        #endregion

        #region IDispose helpers


        protected bool Disposed
        {
            get { return _bDisposed; }
        }

        protected void _CheckDisposed()
        {
            if (_bDisposed)
                throw new ObjectDisposedException(GetType().FullName);
        }

        #region Destructor

        // Finalize allows object to clean up resources.
        // It is not guaranteed to ever be called, but faster 
        // when the Dispose is used.

        /// <summary>
        /// This is the .net defined Destructor, it is not guaranteed
        /// to run (i.e. might cause memory leaks)
        /// It's a good idea to have one, just in case . . .
        /// </summary>
        ~ReaderText_Web()
        {
            DisposeObject(false);
        }

        #endregion

        #endregion
        #endregion

        #region IReadText Members

        public TextReader Reader
        {
            get { return _textReader; }
        }

        public MIMEType ContentType
        {
            get { return _contentType; }
        }

        public bool? Compressed
        {
            get { return _compressed; }
        }

        public Encoding EncodingDocument
        {
            get { return _encodingDocument; }
        }

        public string EncodingHeader
        {
            get { return _encodingHeader; }
        }

        /// <summary>
        /// Always null, unlike the file reader, so code that relies on Size or Position gets no
        /// value for web sources.
        /// </summary>
        public long? Size
        {
            get { return null; }
        }

        public long? Position
        {
            get { return null; }
        }        

        public void Open(Action<TextReader> postOpenProcess = null)
        {
            if (_textReader != null)
                return;

            int offsetCharset = 0;
            // The internet service is optional: TryLocate may give null, and the null-conditional
            // then passes a null proxy configuration to WebRequestFactory.
            var internetService = ApplicationInstance.Current.Services.TryLocate<IInternetEnvironmentService>();

            _webRequest = WebRequestFactory.CreateRequest(_urlSource, null, internetService?.ProxyConfig);
            // GetResponse blocks until the headers arrive and throws WebException for failures
            // such as an HTTP error status, so Open can throw here before any stream exists.
            _webResponse = (HttpWebResponse)_webRequest.GetResponse();

            // The content type is read from the response header, not the URL, and later decides
            // between HTML and text encoding detection.
            _contentType = MIMEType.Parse(_webResponse.ContentType);

            _streamFile = _webResponse.GetResponseStream();
            _streamRollbackFile = new StreamRollback(_streamFile);            

            // As in the file reader, the gzip probe reads through the rollback wrapper, and
            // Rollback(0, false) returns to offset 0 so the probed bytes are read again.
            _compressed = CompressionHelper.IsPossiblyGZippedStream(_streamRollbackFile);
            _streamRollbackFile.Rollback(0, false);

            //  Create new Stream To Decompress
            if (_compressed)
            {
                // The content type is left as the server sent it even for gzip, since it came from
                // the header rather than a file name.
                _streamCompressed = new System.IO.Compression.GZipStream(_streamRollbackFile, System.IO.Compression.CompressionMode.Decompress);
                _streamRead = _streamCompressed;                                
            }
            else
            {
                _streamRead = _streamRollbackFile;                
            }

            _streamRollbackText = new StreamRollback(_streamRead);

            // Detection is skipped when the constructor was given an encoding, leaving
            // offsetCharset at 0 and EncodingHeader null.
            if (_encodingDocument == null)
            {
                if (_contentType.IsHTML())         //  Is a HTML file
                {
                    // HTML detection uses UTF8 as its default and leaves offsetCharset at 0, so no
                    // bytes are skipped and EncodingHeader stays null.
                    _encodingDocument = HTMLFileHelper.DetectEncoding(_streamRollbackText, Encoding.UTF8);                    
                }
                else        //  CSV File etc.
                {
                    int offsetEncodingHeader;
                    string encodingSpecific;

                    var encodingSupported = TextFileEncoding.DetectFileEncoding(_streamRollbackText, _fallbackFactory.Encoding,
                                                                                out offsetEncodingHeader, out encodingSpecific);
                    _encodingDocument = EncodingHelper.CreateEncodingWithFallback(encodingSupported, _fallbackFactory);

                    // Skips the detected prefix, or, when an encoding header was found, its text
                    // plus one character, so a 7-character header gives an offset of 8.
                    if (string.IsNullOrEmpty(encodingSpecific))
                        offsetCharset = offsetEncodingHeader;
                    else
                    {
                        _encodingHeader = encodingSpecific;
                        offsetCharset = encodingSpecific.Length + 1;
                    }
                }
            }

            if (postOpenProcess != null)
            {
                // The callback reads through a temporary StreamReader with leaveOpen true, so the
                // shared rollback stream survives that reader's disposal.
                _streamRollbackText.Rollback(offsetCharset, true);

                using (var textReader = new StreamReader(_streamRollbackText, _encodingDocument, false, BUFFER_SIZE, true))
                    postOpenProcess(textReader);
            }

            //  Rollback after preOpen processing.
            _streamRollbackText.Rollback(offsetCharset, false);

            // Byte-order marks are not re-detected. leaveOpen is true, which is why DisposeObject
            // disposes _streamRollbackText and the lower layers itself.
            _textReader = new StreamReader(_streamRollbackText, _encodingDocument, false, BUFFER_SIZE, true);            
        }
        public void Close()
        {
            Dispose();
        }

        #endregion 
    }
}
