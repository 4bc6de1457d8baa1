using System.Text;

using WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
   /// <summary>
   /// Readers and writers both take an explicit Encoding and a value bag. The reader also takes a
   /// fallback factory, which the writer does not need.
   /// </summary>
   public interface IContainer
   {
      /// <summary>
      /// Create a text Writer that matches the settings required for this container type.
      /// </summary>
      /// <param name="encText">
      /// The text encoding.
      /// </param>
      /// <param name="valueBag">
      /// Additional value parameters.
      /// </param>
      IReaderText CreateReader(Encoding encText, ITextEncodingFactory fallbackFactory, NameValueBagObject valueBag);

      /// <summary>
      /// Create a text Writer that matches the settings required for this container type.
      /// </summary>
      /// <param name="encText">
      /// The text encoding.
      /// </param>
      /// <param name="lineSeperator">
      /// The line break to use between lines.
      /// </param>
      /// <param name="compress">
      /// True to compress the data object.
      /// </param>
      /// <param name="valueBag">
      /// Additional value parameters.
      /// </param>
      IWriterText CreateWriter(Encoding encText, Format lineSeperator, bool compress, NameValueBagObject valueBag);
   }
}
