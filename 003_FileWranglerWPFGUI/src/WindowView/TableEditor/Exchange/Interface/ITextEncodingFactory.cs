using System;
using System.Text;

using WelmeLio.Core.Text.TextFile.TextFileEncoding;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
   public interface ITextEncodingFactory : ICloneable
   {
      /// <summary>
      /// Gets the encoding.
      /// </summary>
      EncodingSupported Encoding { get; }

      /// <summary>
      /// Gets the encoding as a string.
      /// </summary>
      string EncodingSpecific { get; }

      /// <summary>
      /// Builds an Encoding object from the Encoding value. Because the factory is ICloneable, it
      /// can be copied, as a reader may need when given one as a fallback.
      /// </summary>
      Encoding CreateEncoding();
   }
}
