// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Serialisation.Scripting
{
    using WelmeLio.Core.Text.Serialisation.Scripting.Parser;
    using WelmeLio.Core.Text.Serialisation.Scripting.Resolver;

    /// <summary>
    /// A template processor: a parser and the resolver its tokens are looked up in.
    /// </summary>
    public class TokenProcessor
    {
        public TokenProcessor(TokenParserDirect parser, TokenResolverBatch resolver)
        {
            Resolver = resolver;
        }

        public TokenResolverBatch Resolver { get; }
    }
}
