/*
 * Writes table rows as delimited text into a writer created by the adaptor's container. The call
 * order is Open, then WriteRow for each row, then Close. Open creates or reuses the writer,
 * prepares the quote and separator strings and the cell formatter, writes an optional encoding
 * header line, and writes the header row. A line break is written before each row except the
 * first, so the text ends without one unless Close appends it. Each cell passes through the
 * formatter, which decides whether it must be surrounded by the field open and close strings.
 */
using System;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Target
{
    using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

    using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
    using WelmeLio.Core.TextTable.TabularFormat;

    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Adapter;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Shared;
    using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;

    public class TargetCSV : TargetBase
    {
        private readonly AdaptorCSV _adaptor;

        private IWriterText? _textStorage;
        /// <summary>
        /// Counts the rows written, including the header. A value above 0 means the next row must
        /// be preceded by a line break.
        /// </summary>
        private int _rowCount;

        private CellFormater? _fieldProcessor;

        /// <summary>
        /// Read once from the configuration in the constructor. Later configuration changes do not
        /// affect this instance.
        /// </summary>
        private readonly bool _bAlwaysSurround;
        private string _strFieldOpen = string.Empty;
        private string _strFieldClose = string.Empty;
        private string _strFieldSeparate = string.Empty;

        public TargetCSV(AdaptorCSV adaptor, NameValueBagObject valueBag) : base(valueBag)
        {
            _adaptor = adaptor;
            _bAlwaysSurround = _adaptor.Configuration.AlwaysSurround;
        }

        public IWriterText? Storage => _textStorage;

        public bool AlwaysSurround => _bAlwaysSurround;

        #region TargetBase - Method Override

        /// <summary>
        /// Sink_Open must come before the other output steps because they write through
        /// _textStorage. Output_Initialise must run before any Output_Cell, since it sets the
        /// separator strings and the formatter.
        /// </summary>
        public override void Open(IColumnCollection sourceSchema)
        {
            bool bShowHeader = _adaptor.Configuration.HasHeader;

            _rowCount = 0;

            Sink_Open();
            Output_Initialise();
            Output_ExtraLines();

            if (bShowHeader)
            {
                for (int i = 0; i < sourceSchema.Count; i++)
                {
                    Column col = sourceSchema[i];

                    if (i > 0)
                    {
                        _textStorage?.Output.Write(_strFieldSeparate);
                    }

                    Output_Cell(col.Name);
                }

                // The header counts as a row, so the first data row starts on a new line.
                _rowCount++;
            }
        }

        /// <summary>
        /// Cells are looked up by column object, not by position, and written in schema order. For
        /// example, schema [A, B] with A="x" and B="y" writes "x", then the separator, then "y".
        /// </summary>
        public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
        {
            int i = 0;

            if (_rowCount > 0)
            {
                _textStorage?.Output.WriteLine();
            }

            while (i < sourceSchema.Count)
            {
                Column col = sourceSchema[i];

                if (i > 0)
                {
                    _textStorage?.Output.Write(_strFieldSeparate);
                }

                string strContent = dataRow[col];
                Output_Cell(strContent);

                i++;
            }

            _rowCount++;
        }
            
        /// <summary>
        /// Does nothing when no writer is open. The trailing line break is added only on success
        /// and only when the configuration asks for it. The success flag is then passed to the
        /// writer's close.
        /// </summary>
        public override void Close(IColumnCollection sourceSchema, bool bSuccessful)
        {
            if (_textStorage == null)
            {
                return;
            }

            if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            {
                _textStorage.Output.WriteLine();
            }

            Sink_Close(bSuccessful);
        }

        #endregion //TargetBase - Method Override

        /// <summary>
        /// If only one of the open and close strings is set, it is used for both. For example, open
        /// "\"" with an empty close gives "\"" on each side of a field.
        /// </summary>
        private void Output_Initialise()
        {
            _strFieldOpen = _adaptor.Configuration.Delimeters.FieldOpenString;
            _strFieldClose = _adaptor.Configuration.Delimeters.FieldCloseString;
            _strFieldSeparate = _adaptor.Configuration.Delimeters.FieldSeparateString;

            if ( (_strFieldOpen.Length > 0) && (_strFieldClose.Length == 0) )
            {
                _strFieldClose = _strFieldOpen;
            }

            if ((_strFieldOpen.Length == 0) && (_strFieldClose.Length > 0))
            {
                _strFieldOpen = _strFieldClose;
            }

            _fieldProcessor = new CellFormater(_adaptor.Configuration.Delimeters, _adaptor.Configuration.CellSeperator);
        }

        /// <summary>
        /// Writes the configured encoding header as ASCII on its own line, before any header row.
        /// </summary>
        public void Output_ExtraLines()
        {
            if (_adaptor.Configuration.UseEncodingHeader && !String.IsNullOrEmpty(_adaptor.Configuration.EncodingHeader))
            {
                _textStorage?.WriteASCII(_adaptor.Configuration.EncodingHeader);
                _textStorage?.Output.WriteLine();
            }
        }

        /// <summary>
        /// An empty result from the formatter writes nothing, not even the surrounding quotes, even
        /// when AlwaysSurround is set.
        /// </summary>
        private void Output_Cell(string strContent)
        {
            bool bEscaped = false;

            string strProcessed = _fieldProcessor?.ProcessString(strContent, out bEscaped) ?? string.Empty;

            if (string.IsNullOrEmpty(strProcessed))
            {
                return;
            }

            if (_bAlwaysSurround)
            {
                bEscaped = true;
            }

            if (bEscaped)
            {
                _textStorage?.Output.Write(_strFieldOpen);
            }

            _textStorage?.Output.Write(strProcessed);

            if (bEscaped)
            {
                _textStorage?.Output.Write(_strFieldClose);
            }
        }

        #region TextStore Storage

        private void Sink_Open()
        {
            // The writer is created only once per instance. Sink_Close clears it, so the next Open
            // creates a new one.
            if (_textStorage == null)
            {
                System.Text.Encoding encoding = _adaptor.Configuration.CreateEncoding(true);
                _textStorage = _adaptor.Container.CreateWriter(encoding, _adaptor.Configuration.LineSeperator, _adaptor.Configuration.Compressed, ValueBag);
            }

            _textStorage.OutputOpen();
        }

        private void Sink_Close(bool bSuccessful)
        {
            if (_textStorage == null)
            {
                return;
            }

            _textStorage.OutputClose(bSuccessful);

            _textStorage = null;
        }

        #endregion //TextStore Storage
    }
}
