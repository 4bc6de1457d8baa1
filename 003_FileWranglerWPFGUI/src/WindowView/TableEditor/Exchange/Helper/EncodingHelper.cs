/*
 * Picks the encoding for text whose encoding was detected automatically, and turns to a configured
 * one when detection gave no usable answer.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface;
using WelmeLio.Core.Text.TextFile;
using System.Text;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Helper
{
    /// <summary>
    /// Provides helper methods for encoding/decoding text.
    /// </summary>
    public static class EncodingHelper
    {
        public static Encoding CreateEncodingWithFallback(TextFileEncoding.EncodingSupported encodingDetected, ITextEncodingFactory fallbackFactory)
        {
            // Only a Specialised fallback factory overrides an unspecified or Specialised
            // detection result; every other case creates the detected encoding with exceptions
            // suppressed.
            if (encodingDetected == TextFileEncoding.EncodingSupported.Not_Specified || encodingDetected == TextFileEncoding.EncodingSupported.Specialised)
            {
                if (fallbackFactory.Encoding == TextFileEncoding.EncodingSupported.Specialised)
                {
                    return fallbackFactory.CreateEncoding();
                }
            }

            return TextFileEncoding.CreateEncoding(encodingDetected, suppressExceptions: true);
        }
    }
}
