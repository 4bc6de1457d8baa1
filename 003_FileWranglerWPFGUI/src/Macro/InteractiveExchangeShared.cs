/*
 * Reads exchange data of a given clipboard format from an IDataObject and decodes it from JSON
 * into a typed array.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Serialisation.JSON;

namespace FileWrangler.WPFGUI.Macro
{
    // Macros
    public class InteractiveExchangeShared
    {
        public static bool HasExchangeData(IDataObject dataObject, string localFormat)
        {
            // Verify the format
            if (String.IsNullOrEmpty(localFormat))
                return false;

            // A null data object or an absent format both give false.
            if (dataObject != null && dataObject.GetDataPresent(localFormat))
                return true;

            return false;

        }
        public static T[] StartExchange<T>(IDataObject dataObject, string localFormat) where T : class
        {
            if (dataObject == null)
                return null;

            try
            {
                string strExchange = null;
                // The private format, stored as UTF-8 bytes, is preferred; plain text is read only
                // when the private format yields nothing.
                if (dataObject.GetDataPresent(localFormat))
                {
                    byte[] binaryData = dataObject.GetData(localFormat) as byte[];
                    if (binaryData != null)
                        strExchange = Encoding.UTF8.GetString(binaryData);
                }

                // No exchange yet
                if (String.IsNullOrEmpty(strExchange) && dataObject.GetDataPresent(DataFormats.Text))
                    strExchange = dataObject.GetData(DataFormats.Text) as String;

                // Was anything obtained
                if (!String.IsNullOrEmpty(strExchange))
                {
                    // Decode into a cleaners
                    var arrExchange = WelmeLio.Core.Text.Serialisation.JSON.JSON.Decode(strExchange) as object[];
                    // Only a JSON array is accepted; each element is cast with as, so an element
                    // that is not a T becomes a null entry and the array keeps its length.
                    if (arrExchange != null)
                        return Array.ConvertAll(arrExchange, input => input as T);
                }
            }
            catch (COMException)
            {
                // Only COM failures from clipboard access are caught here; other exceptions, for
                // example from decoding, reach the caller.
                return null;
            }

            return null;
        }
    }
}
