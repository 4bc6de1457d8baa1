using System;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Exchange.Interface
{
   /// <summary>
   /// Encapsulates a write access interface to a configuration.
   /// </summary>
   public interface IConfiguration : ICloneable
   {
      /// <summary>
      /// Gets or sets true if this is readonly operation.
      /// </summary>
      bool ReadOnly { get; set; }

      /// <summary>
      /// True if there is a header in the import data.
      /// </summary>
      bool HasHeader { get; set; }

      /// <summary>
      /// The CultureCode associated with the data.
      /// </summary>
      string CultureCode { get; set; }
   }
}
