namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
   /// <summary>
   /// Options of one exchange format, such as the CSV parser options.
   /// </summary>
   public interface IExchangeOptions
   {
   }
}
