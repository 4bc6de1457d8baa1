/*
 * Replaces a file only after a write succeeds. OutputOpen locks the existing target, if any, and
 * sends output to a numbered temporary file beside it, optionally through GZip. OutputClose closes
 * every stream. On success it deletes the original and moves the temporary file into its name; on
 * failure it deletes the temporary file, so a failed write leaves the original untouched. Calls
 * must run OutputOpen, then writes through Output or WriteASCII, then OutputClose once.
 */
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Container.Writer
{
    public class WriterText_FileSafe : Interface.IWriterText
    {
        private readonly string _strFileName;

        private readonly Encoding _encText;

        private readonly LineBreak.Format _lineSeperator;

        private readonly bool _compress;

        private readonly NameValueBagObject _valueBag;

        private StreamWriter _writerOut;

        private FileStream _streamFile;

        /// <summary>
        /// Set when the target existed at OutputOpen, so OutputClose knows to delete it before
        /// moving the temporary file in.
        /// </summary>
        private bool _originalExists;

        private string _strTempFileName;

        private FileStream _streamTemp;

        private Stream _streamCompressed;

        private Stream _streamOut;

        /// <summary>
        /// 65536, used as in WriterText_File.
        /// </summary>
        public const int BUFFER_SIZE = 0x10000;

        public WriterText_FileSafe(string strFileName, Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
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

            _strTempFileName = MakeTempFileName();

            if (File.Exists(_strFileName))
            {
                // Opening the target for write without truncating checks that it can be written.
                // With FileShare.None it also keeps other processes from opening it until
                // OutputClose; nothing is written through this stream.
                _streamFile = new FileStream(_strFileName, FileMode.Open, FileAccess.Write, FileShare.None, 1, FileOptions.SequentialScan);
                _originalExists = true;
            }
            try
            {
                _streamTemp = new FileStream(_strTempFileName, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan);
            }
            catch
            {
                // The lock on the target is released here, as OutputClose does nothing for a writer
                // that never opened.
                _streamFile?.Dispose();
                _streamFile = null;
                throw;
            }

            if (_compress)
            {
                _streamCompressed = new GZipStream(_streamTemp, CompressionLevel.Optimal, leaveOpen: true);

                _streamOut = _streamCompressed;
            }
            else
            {
                _streamOut = _streamTemp;
            }

            _writerOut = new StreamWriter(_streamOut, _encText, BUFFER_SIZE, leaveOpen: true);
            _writerOut.NewLine = LineBreak.FormatToString(_lineSeperator);
        }

        public virtual void OutputClose(bool bSucessful)
        {
            if (_writerOut == null)
            {
                return;
            }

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

            // The lock on the target must be released before File.Delete below, since this stream
            // was opened with FileShare.None.
            if (_streamFile != null)
            {
                _streamFile.Dispose();
                _streamFile = null;
            }

            if (_streamTemp != null)
            {
                _streamTemp.Dispose();
                _streamTemp = null;
            }

            try
            {
                if (bSucessful)
                {
                    // File.Move fails when the destination exists, so the original is deleted
                    // first; between the two calls the data exists only in the temporary file.
                    if (_originalExists)
                    {
                        File.Delete(_strFileName);
                    }

                    File.Move(_strTempFileName, _strFileName);
                }
            }
            catch
            {
                // A failed delete or move is passed on to the caller. The temporary file is removed
                // only while the original is still there; once it is gone, the temporary file holds
                // the only copy of the data.
                if (File.Exists(_strFileName))
                {
                    try
                    {
                        File.Delete(_strTempFileName);
                    }
                    catch
                    {
                        // Suppress errors, so that the delete or move error is the one passed on
                    }
                }

                throw;
            }

            // On failure the temporary file is dropped, and the original, never written to, stays
            // as it was.
            if (!bSucessful)
            {
                try
                {
                    File.Delete(_strTempFileName);
                }
                catch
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

            // As in WriterText_File, these bytes bypass the writer's encoding but still pass
            // through compression when it is on.
            byte[] bufferOut = Encoding.ASCII.GetBytes(textOut);
            _streamOut.Write(bufferOut, 0, bufferOut.Length);
        }

        /// <summary>
        /// Builds the first unused name made of the target name, a dot and a three-digit counter,
        /// for example data.csv.001, then data.csv.002 if that exists. The loop stops at the first
        /// free name or once n passes 1000, so at most 1001 names are checked.
        /// </summary>
        private string MakeTempFileName()
        {
            string strNewName;
            int n = 0;

            do
            {
                n++;
                strNewName = string.Format("{0}.{1:000}", _strFileName, n);
            }
            while (File.Exists(strNewName) && n <= 1000);

            return strNewName;
        }
    }
}
