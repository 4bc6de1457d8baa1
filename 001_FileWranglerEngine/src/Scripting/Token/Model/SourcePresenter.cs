/*
 * Carries the properties of a source file for token templates. LocationFlat lazily turns Location
 * into a single segment by replacing each run of path separators with one underscore. The result
 * is cached until Location changes to a different value.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace FileWrangler.Engine.Scripting.Token.Model
{
    public class SourcePresenter
    {
        private readonly char[] _pathSeparators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

        private string _sourceLocation;
        private string _sourceLocationFlat;
        private Regex _pathClean;

        public DateTime DateCreated { get; set; }
        public string ContainerId { get; set; }
        public string ProfileId { get; set; }

        public long RowNumber { get; set; }

        public string Location
        {
            get
            {
                return _sourceLocation;
            }
            set
            {
                // Only a real change clears the cache, so setting the same path keeps the computed
                // value.
                if (!Equals(_sourceLocation, value))
                {
                    _sourceLocation = value;
                    _sourceLocationFlat = null;
                }
            }
        }

        public string LocationFlat
        {
            get
            {
                if (_sourceLocationFlat == null)
                {
                    CreateCleanRegex();
                    // "C:\data\in" becomes "C:_data_in" and "a//b" becomes "a_b"; a null Location
                    // makes Regex.Replace throw ArgumentNullException.
                    _sourceLocationFlat = _pathClean.Replace(_sourceLocation, "_");
                }
                return _sourceLocationFlat;
            }
        }

        public string Name { get; set; }

        public string Extension { get; set; }

        private void CreateCleanRegex()
        {
            if (_pathClean == null)
            {
                // Both separator characters go into the class; where they are the same character,
                // the duplicate changes nothing.
                string strInvalid = Regex.Escape(new string(_pathSeparators));
                string strRegexInvalid = "[" + strInvalid + "]+";
                _pathClean = new Regex(strRegexInvalid, RegexOptions.Compiled);
            }
        }
    }
}
