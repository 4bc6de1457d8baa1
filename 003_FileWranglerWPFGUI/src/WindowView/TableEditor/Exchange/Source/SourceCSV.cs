/*
 * Reads a delimited text table through a text reader supplied by the adaptor's container, and
 * exposes its header as a column collection and its records as string lists. OpenSchema must run
 * first: it opens the reader, optionally detects delimiters from the text, builds the cell parser
 * and the record reader, and returns the header. FetchRowText then pulls one record per call until
 * it returns null. Close writes what was learned while reading back into the adaptor
 * configuration: line breaks, a trailing line, encoding, compression and delimiters. TargetCSV
 * reads those same configuration fields when it writes.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Source
{
    using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

    using WelmeLio.Core.Text.Extensions;
    using WelmeLio.Core.Text.Constant;

    using WelmeLio.Core.TextTable.Shared;
    using WelmeLio.Core.TextTable.Driver;
    using WelmeLio.Core.TextTable.Detect.Delimit;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

    using WelmeLio.Core.Text.TextFile.Complexity;
    using WelmeLio.Core.Text.TextFile.TextFileEncoding;

    using WelmeLio.Core.TextTable.TableReader.TabularParser;
    using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
    using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;

    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Shared;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

    public class SourceCSV : SourceBase
    {
        private readonly AdaptorCSV _adaptor;

        /// <summary>
        /// Starts as the configured delimiter set, may be updated by detection, and is stored back
        /// into the configuration on Close.
        /// </summary>
        private DelimeterSet? _delimeterSet;
        private IReaderText? _textReader;
        private TextDataReader? _csvReader;

        /// <summary>
        /// Captured from the reader when the schema opens; it stays 0 if the reader reports no
        /// size.
        /// </summary>
        private long _sourceSize;

        public SourceCSV(AdaptorCSV adaptor, NameValueBagObject valueBag) : base(valueBag)
        {
            _adaptor = adaptor;
        }

        #region SourceBase - Properties

        public override long Size => _sourceSize;

        /// <summary>
        /// Before OpenSchema and after Close there is no reader, so this is 0.
        /// </summary>
        public override long Position => _textReader?.Position ?? 0;

        #endregion //SourceBase - Properties

        #region SourceBase - Method Override

        /// <summary>
        /// Builds the reader chain in order, because each step needs the one before: text reader,
        /// then delimiter detection during Open, then a cell parser from the final delimiters, then
        /// the record reader.
        /// </summary>
        public override ColumnCollection? OpenSchema()
        {
            System.Text.Encoding textEncoding = _adaptor.Configuration.CreateEncoding(false);
            _textReader = _adaptor.Container.CreateReader(textEncoding, _adaptor.Configuration.CreateFallbackEncodingFactory(), ValueBag);

            _delimeterSet = _adaptor.Configuration.Delimeters;

            if (_adaptor.ExchangeOptions.AutoDetectEnabled)
            {
                // DetectDelimeters is handed to Open as a callback, so any detected delimiters are
                // in place before the cell parser is built below.
                _textReader.Open(DetectDelimeters);
            }
            else
            {
                _textReader.Open(null);
            }

            ICellParser cellParser = CellParserFactory.FromTokenSet(_delimeterSet, _adaptor.ExchangeOptions.MaxCellSize.ToMaxCellSizeChars());
        
            // The record reader wraps the opened reader's TextReader. It is told whether the first
            // record is a header.
            _csvReader = new TextDataReader(_textReader.Reader, cellParser, _adaptor.Configuration.HasHeader, 0);

            _sourceSize = _textReader.Size ?? 0;

            return FetchHeader();
        }

        /// <summary>
        /// Returns null when there is no reader (OpenSchema not called, or already closed) or when
        /// Read reports no further record.
        /// </summary>
        public override List<string>? FetchRowText()
        {
            if (_csvReader?.Read() ?? false)
            {
                return _csvReader.GetValues();
            }

            return null;
        }

        /// <summary>
        /// Each reader is disposed and nulled after its results are copied out, so calling Close
        /// twice is harmless. The delimiter set is written back even when nothing was open.
        /// </summary>
        public override void Close()
        {
            if (_csvReader != null)
            {
                // The line-break style estimated for record ends becomes the output record
                // separator, and the style found inside cell text becomes the cell line separator.
                _csvReader.EstimateLineBreaks(out WelmeLio.Core.Text.Extensions.LineBreak.Format lineBreakRecord, out WelmeLio.Core.Text.Extensions.LineBreak.Format lineBreakText);

                _adaptor.Configuration.LineSeperator = lineBreakRecord;
                _adaptor.Configuration.CellSeperator = lineBreakText;
                _adaptor.Configuration.AppendExtraLine = _csvReader.HadTrailingLine;
                
                _csvReader.Dispose();
                _csvReader = null;
            }

            if (_textReader != null)
            {
                // The encoding settings are copied only when the reader identified a document
                // encoding; otherwise the configured encoding is kept.
                if (_textReader.EncodingDocument != null)
                {
                    _adaptor.Configuration.Compressed = _textReader.Compressed ?? false;
                    _adaptor.Configuration.Encoding = _textReader.EncodingDocument.DecodeEncoding();
                    _adaptor.Configuration.EncodingSpecific = _textReader.EncodingDocument?.WebName;
                    _adaptor.Configuration.EncodingHeader = _textReader?.EncodingHeader;
                }

                _textReader.Dispose();
                _textReader = null;
            }

            _adaptor.Configuration.Delimeters = _delimeterSet;
        }

        #endregion //SourceBase - Method Override

        /// <summary>
        /// Returns an empty collection when there is no reader or no header, never null.
        /// </summary>
        private ColumnCollection FetchHeader()
        {
            ColumnCollection columnCollection = new();

            if (_csvReader?.Headers != null)
            {
                for (int i = 0; i < _csvReader.Headers.Count; i++)
                {
                    _ = columnCollection.Add(_csvReader.Headers[i].Name);
                }
            }

            return columnCollection;
        }

        /// <summary>
        /// Detected separators override the current set. Quote and escape characters that detection
        /// did not find are taken from the delimiter profile when the matching exchange options
        /// allow it.
        /// </summary>
        private void DetectDelimeters(TextReader textReader)
        {
            DelimeterSet? detectedSet = DelimitDetectorHelper.ProcessText(textReader);

            if (detectedSet != null)
            {
                _delimeterSet?.UpdateFrom(detectedSet);

                if (_adaptor.Configuration?.DelimetersProfile != null)
                {
                    if ( !DelimeterSet.HasOpenClose(_delimeterSet) && _adaptor.ExchangeOptions.UseProfileOpenClose )
                    {
                        _delimeterSet?.UpdateFromFilledOpenClose(_adaptor.Configuration.DelimetersProfile);
                    }

                    if ( !DelimeterSet.HasEscape(_delimeterSet) && _adaptor.ExchangeOptions.UseProfileEscape )
                    {
                        if (_delimeterSet != null)
                        {
                            _delimeterSet.EscapeCharacter = _adaptor.Configuration.DelimetersProfile.EscapeCharacter;
                        }
                    }
                }
            }
        }
    }
}
