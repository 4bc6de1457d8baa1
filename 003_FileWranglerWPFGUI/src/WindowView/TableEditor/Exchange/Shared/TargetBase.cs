/*
 * Base for export targets: subclasses implement Open, WriteRow and Close, and this class supplies
 * disposal, a culture and a value bag. Dispose closes the target once as though the export
 * succeeded, passing no schema.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Globalization;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Shared
{
    public abstract class TargetBase : ITarget
    {
        // To detect redundant calls
        private bool _disposedValue;

        private CultureInfo _culture;

        private NameValueBagObject _valueBag;

        public abstract void Open(IColumnCollection sourceSchema);

        public abstract void WriteRow(IColumnCollection sourceSchema, Row dataRow);

        public abstract void Close(IColumnCollection sourceSchema, bool bSuccessful);

        protected TargetBase(NameValueBagObject valueBag)
        {
            _valueBag = valueBag;
        }

        /// <summary>
        /// Close runs only for an explicit Dispose and only the first time; the finalizer path
        /// skips it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Close(null, true);
                }

                _disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        ~TargetBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public CultureInfo Culture
        {
            get
            {
                // Falls back to the current culture at first read; assigning null resets it to
                // whatever culture is current at the next read.
                if (_culture == null)
                {
                    _culture = CultureInfo.CurrentCulture;
                }

                return _culture;
            }
            protected set
            {
                _culture = value;
            }
        }

        protected NameValueBagObject ValueBag
        {
            get
            {
                // A null bag from the constructor is replaced by an empty one on first use, so
                // subclasses never get null.
                return _valueBag ?? (_valueBag = new NameValueBagObject());
            }
        }
    }
}
