using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;
using System.Collections.Generic;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Shared
{
    /// <summary>
    /// Base for readers that feed rows into the table. Disposing calls Close once. The finalizer
    /// path skips Close, so no other managed objects are touched there.
    /// </summary>
    public abstract class SourceBase : ISource
    {
        // To detect redundant calls
        private bool _disposedValue;

        private readonly NameValueBagObject _valueBag;

        public abstract long Size { get; }

        public abstract long Position { get; }

        public abstract ColumnCollection OpenSchema();

        /// <summary>
        /// Returns null at the end of input; ReadMappedRows stops on that.
        /// </summary>
        public abstract List<string> FetchRowText();

        public abstract void Close();

        protected SourceBase(NameValueBagObject valueBag)
        {
            _valueBag = valueBag;
        }

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Guard so that repeated Dispose calls do not run Close again.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Close();
                }

                _disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        // Finalizer
        ~SourceBase()
        {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public NameValueBagObject ValueBag
        {
            get
            {
                return _valueBag;
            }
        }
    }
}
