// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Base of objects that tell of their property changes.
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the field when the value differs: changing gets the old value first, changed the new
        /// one after. Gives true when the value changed.
        /// </summary>
        protected bool SetAndNotifyChanging<T>(ref T field, T value, string strName, Action<string, object> changing, Action<string, object> changed)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            changing?.Invoke(strName, field);
            field = value;
            RaisePropertyChanged(strName);
            changed?.Invoke(strName, value);

            return true;
        }

        protected bool SetAndNotify<T>(ref T field, T value, string strName)
        {
            return SetAndNotifyChanging(ref field, value, strName, null, null);
        }

        protected void RaisePropertyChanged(string strName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strName));
        }
    }
}
