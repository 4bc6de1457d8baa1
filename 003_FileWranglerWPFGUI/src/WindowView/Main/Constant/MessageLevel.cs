/*
 * Message severity levels, from None, the default value 0, up to Error.
 */
using WelmeLio.Core.MVVM.EntityRelationship.Loader;

namespace FileWrangler.WPFGUI.WindowView.Main.Constant
{    
    public enum MessageLevel
    {
        None,
        Information,
        Success,
        Warning,
        Error
    }
}
