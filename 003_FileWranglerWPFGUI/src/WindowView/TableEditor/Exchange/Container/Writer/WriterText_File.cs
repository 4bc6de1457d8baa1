/*
 * Writes output straight to the target file, optionally through GZip compression. OutputOpen
 * creates the file and stacks an optional GZipStream and a StreamWriter on it, each opened with
 * leaveOpen so every layer must be closed explicitly. OutputClose disposes the writer, then the
 * compression stream, then the file, and deletes the file when the write failed. Output is null
 * before OutputOpen and after OutputClose.
 */
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Writer
{
    public class WriterText_File : Interface.IWriterText
    {
        private readonly string _strFileName;

        private readonly Encoding _encText;

        private readonly LineBreak.Format _lineSeperator;

        private readonly bool _compress;

        private StreamWriter _writerOut;

        private FileStream _streamFile;

        private Stream _streamCompressed;

        /// <summary>
        /// The stream WriteASCII writes to: the GZipStream when compressing, otherwise the file
        /// stream itself.
        /// </summary>
        private Stream _streamOut;

        private readonly NameValueBagObject _valueBag;

        /// <summary>
        /// 0x10000 is 65536, used both as the FileStream buffer size in bytes and as the
        /// StreamWriter buffer size in characters.
        /// </summary>
        public const int BUFFER_SIZE = 0x10000;

        public WriterText_File(string strFileName, Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            _strFileName = strFileName;

            _encText = encText;
            _lineSeperator = lineSeperator;

            _compress = compress;

            _valueBag = valueBag;
        }

        public string FileName
        {
            get
            {
                return _strFileName;
            }
        }

        public Encoding TextEncoding
        {
            get
            {
                return _encText;
            }
        }

        public bool Compress
        {
            get
            {
                return _compress;
            }
        }

        public TextWriter Output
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

            // FileMode.Create truncates an existing file at open, so its previous contents are
            // gone from this point.
            _streamFile = new FileStream(_strFileName, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan);

            if (_compress)
            {
                _streamCompressed = new GZipStream(_streamFile, CompressionLevel.Optimal, leaveOpen: true);

                _streamOut = _streamCompressed;
            }
            else
            {
                _streamOut = _streamFile;
            }

            _writerOut = new StreamWriter(_streamOut, _encText, BUFFER_SIZE, leaveOpen: true);
            _writerOut.NewLine = LineBreak.FormatToString(_lineSeperator);
        }

        /// <summary>
        /// The writer must be disposed before the GZipStream so its buffered text gets compressed.
        /// The GZipStream must be disposed before the file so its final block reaches the file.
        /// </summary>
        public virtual void OutputClose(bool bSucessful)
        {
            if (_writerOut != null)
            {
                _writerOut.Dispose();
                _writerOut = null;
            }

            if (_streamCompressed != null)
            {
                _streamCompressed.Dispose();
                _streamCompressed = null;
            }

            if (_streamFile != null)
            {
                _streamFile.Dispose();
                _streamFile = null;
            }

            // On failure the partly written file is removed rather than left in place.
            if (!bSucessful)
            {
                try
                {
                    File.Delete(_strFileName);
                }
                catch (System.Exception)
                {
                    // Suppress errors
                }
            }
        }

        public void WriteASCII(string textOut)
        {
            if (_writerOut == null)
            {
                return;
            }

            _writerOut.Flush();

            // These bytes skip the writer's encoding, not the compression; characters outside
            // ASCII are replaced.
            byte[] bufferOut = Encoding.ASCII.GetBytes(textOut);
            _streamOut.Write(bufferOut, 0, bufferOut.Length);
        }
    }
}
