using System;

using WelmeLio.Core.Text.TextFile.TextFileEncoding;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
   /// <summary>
   /// Encapsulates a write access interface to a configuration.
   /// </summary>
   public interface IConfigurationText : IConfiguration, ICloneable
   {
      /// <summary>
      /// The text encoding.
      /// </summary>
      EncodingSupported? Encoding { get; set; }

      /// <summary>
      /// Gets the encoding in a specific format.
      /// </summary>
      string EncodingSpecific { get; }

      /// <summary>
      /// Gets or sets the auto detect fallback encoding.
      /// </summary>
      EncodingSupported AutoDetectFallbackEncoding { get; set; }

      /// <summary>
      /// Gets the auto detect fallback encoding specific formatting.
      /// </summary>
      string AutoDetectFallbackEncodingSpecific { get; }
   }
}
