// Stand-in for the vendor framework WelmeLio (not available here): only what FileWrangler calls.
namespace WelmeLio.Core.Architecture.EntityRelationship
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A command line split into positional entries and options written /NAME or /NAME:value
    /// (names match ignoring case). An argument such as /tmp/dir, with a second slash, is an entry.
    /// </summary>
    public class CommandLineParsed
    {
        private static readonly Regex _reOption = new Regex(@"^/(?<name>\?|[A-Za-z]+)(:(?<value>.*))?$", RegexOptions.Singleline);
        private readonly Dictionary<string, string> _dictOptions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLineParsed(string[] arrArgs)
        {
            foreach (string strArg in arrArgs)
            {
                Match maOption = _reOption.Match(strArg);

                if (maOption.Success)
                {
                    _dictOptions[maOption.Groups["name"].Value] = maOption.Groups["value"].Value;
                }
                else
                {
                    Entries.Add(strArg);
                }
            }
        }

        public List<string> Entries { get; } = new List<string>();

        public bool HasOption(string strName)
        {
            return _dictOptions.ContainsKey(strName);
        }

        /// <summary>
        /// The option's value, empty when it has none or is not given.
        /// </summary>
        public string GetOptionValue(string strName)
        {
            return _dictOptions.TryGetValue(strName, out string strValue) ? strValue : string.Empty;
        }

        /// <summary>
        /// The option's value as T, or tDefault when it is missing or cannot be read as T.
        /// </summary>
        public T GetOptionValue<T>(string strName, T tDefault)
        {
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(GetOptionValue(strName));
            }
            catch (Exception)
            {
                return tDefault;
            }
        }
    }
}
