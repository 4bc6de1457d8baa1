/*
 * Holds the target values that templates such as {Target.FormatId} refer to.
 */
namespace FileWrangler.Engine.Scripting.Token.Model
{
    public class TargetPresenter
    {
        public string ContainerId { get; set; }
        public string FormatId { get; set; }
    }
}
