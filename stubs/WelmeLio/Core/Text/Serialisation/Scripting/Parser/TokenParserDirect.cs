// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Serialisation.Scripting.Parser
{
    /// <summary>
    /// Reads the tokens of a template as they are written.
    /// </summary>
    public class TokenParserDirect
    {
    }
}
