// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Text.Serialisation.JSON
{
    using System.IO;
    using System.Text.Json;

    /// <summary>
    /// JSON reading and writing, through System.Text.Json.
    /// </summary>
    public static class JSON
    {
        public static T DecodeFrom<T>(TextReader trSource)
        {
            return JsonSerializer.Deserialize<T>(trSource.ReadToEnd());
        }

        public static void EncodeTo(object objSource, TextWriter twTarget)
        {
            twTarget.Write(JsonSerializer.Serialize(objSource, objSource.GetType()));
        }
    }
}
