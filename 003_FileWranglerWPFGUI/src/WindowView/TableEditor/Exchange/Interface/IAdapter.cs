namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
   public interface IAdapter
   {
      /// <summary>
      /// Gets access to the Configuration interface for this operation.
      /// </summary>
      IConfiguration Configuration { get; }
      /// <summary>
      /// Gets access to the Container for the interface.
      /// </summary>
      IContainer Container { get; }

      /// <summary>
      /// The flag is passed through to the reader, so the same adapter can read with or without
      /// encoding detection.
      /// </summary>
      IReaderText CreateReader(bool detectEncoding);

      ISource CreateSource();

      ITarget CreateTarget();
   }
}
