/*
 * Reports whether a session may rename: never for a null session, always in Premium or PremiumPlus
 * mode, and otherwise only while it holds 75 rename files or fewer.
 */
using ApplicationMode = WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants.ApplicationMode;

namespace FileWrangler.Engine.Operation
{
  public static class SessionCapabilities
  {
    public static bool CanRename(this Session session, ApplicationMode applicationMode)
    {
      if (session == null)
        return false;

      if (applicationMode == ApplicationMode.PremiumPlus)
        return true;

      if (applicationMode == ApplicationMode.Premium)
        return true;

      if (session.RenameFiles.Count > 75)
        return false;

      return true;
    }
  }
}
