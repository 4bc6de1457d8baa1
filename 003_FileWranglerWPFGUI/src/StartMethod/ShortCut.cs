/*
 * Describes a saved folder shortcut: a target directory kept both as a full path and as a path
 * relative to the shortcut file's own folder, plus depth, entity filter, file filter and rule set.
 * Save writes these as elements of an indented UTF-8 XML document, in a file whose extension is
 * forced to .bfrlnk, and FromFile reads them back. Both call Paths_Resolve once the shortcut's
 * file path is known. An existing directory reached through the relative path therefore takes
 * precedence over the stored full path, and the relative path is then recomputed from the full
 * path.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using FileWrangler.Engine.Operation.Bits;
using FileWrangler.Engine.Operation.Constants;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.IO;

namespace FileWrangler.WPFGUI.StartMethod
{
    public class ShortCut
    {
        private int? _intDirDepth;

        private FileSystemFilter? _fsfEntityFilter;

        /// <summary>
        /// The private constructor used for loading creates this filter, but the public one does
        /// not. A shortcut made from a directory therefore has no filter until FileFilter is first
        /// read.
        /// </summary>
        private FileFilter _ffFilter;

        private string _strDirFullPath = string.Empty;

        private string _strDirRelativePath = string.Empty;

        private string _strFilePath = string.Empty;

        private string _strRuleSet = string.Empty;

        /// <summary>
        /// Used only by FromFile, which needs the filter object ready to receive the loaded
        /// pattern.
        /// </summary>
        private ShortCut()
        {
            _ffFilter = new FileFilter();
        }

        public ShortCut(string strDirectory)
        {
            _strDirFullPath = strDirectory;
        }

        public string FilePath => _strFilePath;

        public string DirectoryPath => _strDirFullPath;

        public string DirectoryRelativePath => _strDirRelativePath;

        public int? DirectoryDepth
        {
            get => _intDirDepth;
            set => _intDirDepth = value;
        }

        public FileSystemFilter? EntityFilter
        {
            get => _fsfEntityFilter;
            set => _fsfEntityFilter = value;
        }

        public FileFilter FileFilter
        {
            get
            {
                if (_ffFilter == null)
                {
                    _ffFilter = new FileFilter();
                }
                return _ffFilter;
            }
        }

        public string RuleSet
        {
            get => _strRuleSet;
            set => _strRuleSet = value;
        }

        /// <summary>
        /// True once a filter object exists. For a shortcut built from a directory, this becomes
        /// true only after the FileFilter property has been read, including by Save.
        /// </summary>
        public bool HaveFilter()
        {
            if (_ffFilter != null)
            {
                return true;
            }
            return false;
        }

        public void Save(string strFileName)
        {
            XmlTextWriter xmlTextWriter = null;
            // The extension of the given name is replaced by .bfrlnk, so the file written may
            // differ from strFileName.
            string fileName = MakeFileName(strFileName);
            try
            {
                // With append set to false, any existing file is overwritten.
                xmlTextWriter = new XmlTextWriter(new StreamWriter(fileName, append: false, Encoding.UTF8));
                xmlTextWriter.Formatting = Formatting.Indented;
                // Set before Paths_Resolve so the relative path is computed against the folder the
                // shortcut is being saved to.
                _strFilePath = fileName;
                Paths_Resolve();

                xmlTextWriter.WriteStartElement("Shortcut");
                WriteXML(xmlTextWriter, "DirectoryPath", DirectoryPath);
                WriteXML(xmlTextWriter, "DirectoryRelativePath", DirectoryRelativePath);

                // A null depth or entity filter is written as an empty element, because ToString
                // on an empty nullable returns an empty string.
                WriteXML(xmlTextWriter, "Depth", DirectoryDepth.ToString());
                WriteXML(xmlTextWriter, "EntityFilter", EntityFilter.ToString());
                WriteXML(xmlTextWriter, "FileFilter", FileFilter.Filter);
                WriteXML(xmlTextWriter, "Ruleset", RuleSet);

                xmlTextWriter.WriteEndElement();
            }
            finally
            {
                // Closing the writer also closes the underlying stream writer, even when writing
                // throws.
                xmlTextWriter?.Close();
                xmlTextWriter = null;
            }
        }

        /// <summary>
        /// Builds folder + separator + base name + .bfrlnk, trimming trailing separators from the
        /// folder first. For example, a folder ending in a separator with the name Photos.txt gives
        /// the folder, exactly one separator, then Photos.bfrlnk.
        /// </summary>
        public static string MakeFileName(string strPath, string strName)
        {
            // if the path entered has a trailing separator: trim it.
            string shortCutPath =
                strPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) +
                Path.DirectorySeparatorChar +
                Path.GetFileNameWithoutExtension(strName) +
                ".bfrlnk";
            return shortCutPath;
        }

        public static string MakeFileName(string strFileName)
        {
            // Keeps the folder and base name and swaps the extension, so a path ending in b.xml
            // becomes the same folder with b.bfrlnk.
            string fileName = Path.Combine(Path.GetDirectoryName(strFileName),
                Path.GetFileNameWithoutExtension(strFileName) +
                ".bfrlnk");
            return fileName;
        }

        /// <summary>
        /// A missing file yields an empty shortcut, not null. Any exception while reading is logged
        /// and yields null, so callers must handle both outcomes.
        /// </summary>
        public static ShortCut FromFile(string strFileName)
        {
            ShortCut shortCut = new ShortCut();
            XmlTextReader xmlTextReader = null;
            string text = string.Empty;
            bool flag = true;
            try
            {
                if (File.Exists(strFileName))
                {
                    shortCut._strFilePath = strFileName;
                    xmlTextReader = new XmlTextReader(new StreamReader(strFileName));
                    // DTDs are skipped and no external resources are resolved while reading.
                    xmlTextReader.DtdProcessing = DtdProcessing.Ignore;
                    xmlTextReader.XmlResolver = null;
                    while (xmlTextReader.Read())
                    {
                        switch (xmlTextReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // The current element name is lower-cased so the text-node switch
                                // below matches names without regard to case.
                                text = xmlTextReader.Name.ToLower();
                                break;

                            case XmlNodeType.Text:
                                switch (text)
                                {
                                    case "shortcut":
                                        break;

                                    case "directorypath":
                                        shortCut._strDirFullPath = xmlTextReader.Value;
                                        break;

                                    case "directoryrelativepath":
                                        shortCut._strDirRelativePath = xmlTextReader.Value;
                                        break;

                                    case "depth":
                                        // Depth text that is not numeric loads as 0 through
                                        // ParseXML_Int.
                                        shortCut._intDirDepth = ParseXML_Int(xmlTextReader.Value);
                                        break;

                                    case "entityfilter":
                                        try
                                        {
                                            // Parsed without regard to case. An unknown name is
                                            // swallowed and the filter stays null.
                                            shortCut._fsfEntityFilter =
                                                (FileSystemFilter)Enum.Parse(typeof(FileSystemFilter), xmlTextReader.Value, ignoreCase: true);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        break;

                                    case "filefilter":
                                        // _ffFilter exists here because the private constructor
                                        // created it.
                                        shortCut._ffFilter.Filter = xmlTextReader.Value;
                                        break;

                                    case "ruleset":
                                        shortCut._strRuleSet = xmlTextReader.Value;
                                        break;
                                }
                                break;

                            case XmlNodeType.EndElement:
                                // Reading stops after an end element named exactly shortcut. The
                                // current name is cleared so that text after a closing tag is not
                                // assigned to the previous element.
                                flag = xmlTextReader.Name != "shortcut";
                                text = string.Empty;
                                break;
                        }
                        if (!flag)
                        {
                            break;
                        }
                    }
                    // Re-bases the loaded paths on the shortcut file's folder.
                    shortCut.Paths_Resolve();
                    return shortCut;
                }
                return shortCut;
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Loading shortcut", ex);
                shortCut = null;
                return shortCut;
            }
            finally
            {
                xmlTextReader?.Close();
                xmlTextReader = null;
            }
        }

        private static int ParseXML_Int(string strValue)
        {
            // TryParse leaves 0 on failure: "12" gives 12, while "abc" or an empty string gives 0.
            int.TryParse(strValue, out int result);
            return result;
        }

        /// <summary>
        /// When an anchor folder exists, a relative path that leads to an existing directory
        /// replaces the full path. Then, if the full path exists, the relative path is recomputed
        /// from it. Without an anchor, both paths stay as stored.
        /// </summary>
        private void Paths_Resolve()
        {
            string text = Paths_GetAnchor();
            if (!string.IsNullOrEmpty(text))
            {
                if (!string.IsNullOrEmpty(_strDirRelativePath))
                {
                    string text2 = LocalPath.FullPath(text, _strDirRelativePath);
                    if (Directory.Exists(text2))
                    {
                        _strDirFullPath = text2;
                    }
                }
                if (Directory.Exists(_strDirFullPath))
                {
                    _strDirRelativePath = LocalPath.RelativePath(text, _strDirFullPath);
                }
            }
        }

        private void Paths_Update(string strSourcePath, bool bAbsolute)
        {
            string text = Paths_GetAnchor();
            if (!string.IsNullOrEmpty(text))
            {
                if (bAbsolute)
                {
                    if (Directory.Exists(strSourcePath))
                    {
                        _strDirFullPath = strSourcePath;
                        _strDirRelativePath = LocalPath.RelativePath(text, _strDirFullPath);
                    }
                }
                else
                {
                    string text2 = LocalPath.FullPath(text, strSourcePath);
                    if (Directory.Exists(text2))
                    {
                        _strDirFullPath = text2;
                        _strDirRelativePath = strSourcePath;
                    }
                }
            }
            else if (bAbsolute)
            {
                if (Directory.Exists(strSourcePath))
                {
                    _strDirFullPath = strSourcePath;
                }
            }
            else
            {
                _strDirRelativePath = strSourcePath;
            }
        }

        private string Paths_GetAnchor()
        {
            if (!string.IsNullOrEmpty(_strFilePath))
            {
                // The anchor is the folder holding the shortcut file. It is empty when no file
                // path is set or that folder does not exist, which turns off relative-path
                // handling.
                string directoryName = Path.GetDirectoryName(_strFilePath);
                if (Directory.Exists(directoryName))
                {
                    return directoryName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// WriteString escapes the value, so paths and filter text containing markup characters are
        /// stored as plain text.
        /// </summary>
        private void WriteXML(XmlTextWriter twOut, string strName, string strValue)
        {
            twOut.WriteStartElement(strName);
            twOut.WriteString(strValue);
            twOut.WriteEndElement();
        }
    }
}
