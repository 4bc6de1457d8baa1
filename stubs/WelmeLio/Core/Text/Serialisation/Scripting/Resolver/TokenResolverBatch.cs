// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Serialisation.Scripting.Resolver
{
    using System.Collections.Generic;

    /// <summary>
    /// Named sources that tokens are resolved from.
    /// </summary>
    public class TokenResolverBatch
    {
        private readonly Dictionary<string, object> _dictSources = new Dictionary<string, object>();

        public void Add(string strName, object objSource)
        {
            _dictSources[strName] = objSource;
        }

        /// <summary>
        /// The named source, or default(T) when there is none of that type.
        /// </summary>
        public T Source<T>(string strName)
        {
            return _dictSources.TryGetValue(strName, out object objSource) && objSource is T source ? source : default(T);
        }
    }
}
