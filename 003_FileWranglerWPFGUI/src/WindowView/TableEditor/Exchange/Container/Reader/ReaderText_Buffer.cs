using System;
using System.IO;
using System.Text;
using WelmeLio.Core.Text.Serialisation.Shared;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.WEB.Shared;
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Reader
{
    /// <summary>
    /// Serves an in-memory string as CSV text. Nothing is decoded, so Compressed is always false,
    /// EncodingHeader is always null and EncodingDocument stays null.
    /// </summary>
    public class ReaderText_Buffer : IReaderText
    {
        #region Fields

        private bool _bDisposed;

        private readonly string _strSource;
        /// <summary>
        /// Never assigned, so EncodingDocument always returns null for this reader.
        /// </summary>
        private readonly Encoding _encodingDocument;

        private StringReader _textReader;
        private readonly MIMEType _contentType = new MIMEType(FileDisposition.Text, "csv");

        #endregion

        #region Constructor and Destructor

        public ReaderText_Buffer(string strSource)
        {
            _strSource = strSource;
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
                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                }
            }
            // Set outside the check so that even a finalizer pass marks the object as disposed.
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
        ~ReaderText_Buffer()
        {
            DisposeObject(false);
        }

        #endregion

        #endregion
        #endregion 

        #region IReadText Members

        public bool? Compressed
        {
            get { return false; }
        }

        public TextReader Reader
        {
            get { return _textReader; }
        }

        public MIMEType ContentType
        {
            get { return _contentType; }
        }

        public Encoding EncodingDocument
        {
            get { return _encodingDocument; }
        }

        public string EncodingHeader
        {
            get { return null; }
        }                

        /// <summary>
        /// Counts characters, not bytes, because the source is already a string.
        /// </summary>
        public long? Size
        {
            get { return _strSource.Length; }
        }

        /// <summary>
        /// Always 0; the reader position is not tracked.
        /// </summary>
        public long? Position
        {
            get { return 0; }
        }

        /// <summary>
        /// Does nothing if already opened. When postOpenProcess is given, it gets its own
        /// StringReader, which is disposed afterwards, so the Reader returned later still starts at
        /// the first character.
        /// </summary>
        public void Open(Action<TextReader> postOpenProcess = null)
        {
            if (_textReader != null)
                return;

            if (postOpenProcess != null)
            {
                using (var textReader = new StringReader(_strSource))
                    postOpenProcess(textReader);
            }

            // Created after the optional pre-pass so callers never see a reader the pre-pass has
            // advanced.
            _textReader = new StringReader(_strSource);
        }

        /// <summary>
        /// Close and Dispose are the same; once closed, the object cannot be opened again.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        #endregion
    }
}
