/*
 * Enumerates three options, Remove, Collapse and Leave, chosen by name.
 */
namespace FileWrangler.Engine.RenameRules.Constant
{
    public enum TrimCentre
    {
        Remove,
        Collapse,
        Leave
    }
}
