/*
 * Opens a local file as a TextReader, decompressing gzip content and picking the text encoding
 * when none was supplied. Open builds a chain of streams: the FileStream, a StreamRollback over it
 * for the gzip probe, an optional GZipStream, and a second StreamRollback over the readable bytes
 * for encoding detection, with the final StreamReader on top. Reader, ContentType, EncodingHeader,
 * Size and Position only hold meaningful values after Open, and Dispose (or Close) releases the
 * chain from the top down. While a reader exists, a second Open call returns at once.
 */
using System;
using System.IO;
using System.Text;
using WelmeLio.Core.IO.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.WEB.Extensions;
using WelmeLio.Core.WEB.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Reader
{
    public class ReaderText_File : IReaderText
    {
        #region Fields

        private bool _bDisposed;
        
        private readonly string _strFileName;
        private readonly NameValueBagObject _valueBag;        
        private bool _compressed;
        private Encoding _encodingDocument;
        /// <summary>
        /// Supplies the fallback encoding choice to detection and to EncodingHelper when the
        /// document encoding has to be detected.
        /// </summary>
        private readonly ITextEncodingFactory _fallbackFactory; 
        private string _encodingHeader;

        private Stream _streamFile;
        private StreamRollback _streamRollbackFile;
        
        private Stream _streamCompressed;
        private Stream _streamRead;
        
        private StreamRollback _streamRollbackText;
        private TextReader _textReader;

        private MIMEType _contentType;
        
        #endregion

        #region Constants

        /// <summary>
        /// A 64 × 1024 byte buffer, used for the FileStream and for each StreamReader.
        /// </summary>
        private const int BUFFER_SIZE = 65536;

        #endregion 

        #region Constructor and Destructor

        public ReaderText_File(string strFileName, Encoding encText, ITextEncodingFactory fallbackFactory, NameValueBagObject valueBag)        
        {
            _strFileName = strFileName;
            _encodingDocument = encText;
            _fallbackFactory = fallbackFactory;
            _valueBag = valueBag;
        }

        private ReaderText_File(TextReader textReader)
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
                    // Disposal runs from the outermost layer down to the file; _streamRead is not
                    // disposed on its own because it always points at either _streamCompressed or
                    // _streamRollbackFile.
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
                }
            }
            // Set even on the finalizer path, where nothing is disposed.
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
        ~ReaderText_File()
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

        public long? Size
        {
            // Both values come from the raw file stream before decompression, so for a gzip file
            // they count compressed bytes; both are null until Open.
            get { return _streamRollbackFile == null ? (long?)null : _streamRollbackFile.Length; }
        }

        public long? Position
        {
            get { return _streamRollbackFile == null ? (long?)null : _streamRollbackFile.Position; }
        }

        public void Open(Action<TextReader> postOpenProcess = null)
        {
            if (_textReader != null)
                return;

            int offsetCharset = 0;

            // FileShare.Read lets other processes read the file while it is open here but not
            // write to it.
            _streamFile = new FileStream(_strFileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE);
            _streamRollbackFile = new StreamRollback(_streamFile);

            // The gzip probe reads from the rollback wrapper; Rollback(0, false) then returns to
            // offset 0 so the bytes the probe consumed are read again by the decompressor or the
            // reader.
            _compressed = CompressionHelper.IsPossiblyGZippedStream(_streamRollbackFile);
            _streamRollbackFile.Rollback(0, false);

            //  Create new Stream To Decompress
            if (_compressed)
            {
                _streamCompressed = new System.IO.Compression.GZipStream(_streamRollbackFile, System.IO.Compression.CompressionMode.Decompress);
                _streamRead = _streamCompressed;

                // For a gzip file the content type is taken from the name with its compressed
                // extension removed, so the inner file type is reported rather than gzip.
                _contentType = MIMETypeHelper.FromFileName(CompressionHelper.RemoveCompressedExtension(_strFileName));
            }
            else
            {
                _streamRead = _streamRollbackFile;

                _contentType = MIMETypeHelper.FromFileName(_strFileName);
            }

            _streamRollbackText = new StreamRollback(_streamRead);
            _encodingHeader = null;            

            // Detection runs only when no encoding was passed to the constructor; with a
            // caller-given encoding, offsetCharset stays 0 and EncodingHeader stays null.
            if (_encodingDocument == null)
            {
                int offsetEncodingHeader;
                string encodingSpecific;

                var encodingSupported = TextFileEncoding.DetectFileEncoding(_streamRollbackText, _fallbackFactory.Encoding,
                                                                            out offsetEncodingHeader, out encodingSpecific);
                _encodingDocument = EncodingHelper.CreateEncodingWithFallback(encodingSupported, _fallbackFactory);

                // Without an encoding header, the reader starts after whatever prefix detection
                // reported; with a header, it skips the header text plus one character, so a
                // 10-character header gives an offset of 11.
                if (string.IsNullOrEmpty(encodingSpecific))
                    offsetCharset = offsetEncodingHeader;                    
                else
                {
                    _encodingHeader = encodingSpecific;
                    offsetCharset = encodingSpecific.Length + 1;
                }
            }
            
            if (postOpenProcess != null)
            {
                // The optional callback gets its own StreamReader over the same rollback stream;
                // leaveOpen is true, so disposing that reader does not close the stream the main
                // reader needs.
                _streamRollbackText.Rollback(offsetCharset, true);
                
                using (var textReader = new StreamReader(_streamRollbackText, _encodingDocument, false, BUFFER_SIZE, true))
                    postOpenProcess(textReader);
            }

            //  Rollback after preOpen processing.
            _streamRollbackText.Rollback(offsetCharset, false);

            // detectEncodingFromByteOrderMarks is false, so the chosen encoding is used as is.
            // leaveOpen is true, which is why DisposeObject disposes _streamRollbackText itself.
            _textReader = new StreamReader(_streamRollbackText, _encodingDocument, false, BUFFER_SIZE, true);
        }
        public void Close()
        {
            Dispose();
        }

        #endregion 
    }
}
