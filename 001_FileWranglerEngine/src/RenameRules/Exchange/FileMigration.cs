/*
 * Converts an older XML rule-set file into the current layout and writes it to a second path,
 * reporting through its return value whether a converted file was written. MigrateOldFile loads
 * the document, renames the root and every Rule_Base element, and moves the Name, AppliesTo and
 * Enabled child elements into attributes. MapChildValues then rewrites old enum spellings through
 * the shared _valueMap, and ProcessChildNodes rebuilds LookupList and Sorter children. Rules of
 * type Rule_FileTagAdd are collected during the loop and deleted only after it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.Operation.Sorting;

namespace FileWrangler.Engine.RenameRules.Exchange
{
	public static class FileMigration
	{
        /// <summary>
        /// Keys are compared case-insensitively, so "file_name" and "File_Name" both map to
        /// "FileName"; values are taken from nameof, so they follow the current enum member names.
        /// </summary>
        private static readonly Dictionary<string, string> _valueMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "File_Name", nameof(FileNamePart.FileName) },
            { "Roman_Numeral", nameof(NumberFormat.RomanNumeral) },
            { "Regular_Expression", nameof(SearchOptions.RegularExpression) },
            { "Capital_Letters", nameof(CharacterClass.CapitalLetters) },
            { "Lower_Letters", nameof(CharacterClass.LowerLetters) },
            { "Specific_Characters", nameof(CharacterClass.SpecificCharacters) },
            { "System_Time", nameof(DateSource.SystemTime) },
            { "File_Created", nameof(DateSource.FileCreated) },
            { "File_Modified", nameof(DateSource.FileModified) },
            { "File_Last_Accessed", nameof(DateSource.FileLastAccessed) },
            { "Short_date", nameof(FormatDateTime.ShortDate) },
            { "Long_date", nameof(FormatDateTime.LongDate) },
            { "Short_time", nameof(FormatDateTime.ShortTime) },
            { "Long_time", nameof(FormatDateTime.LongTime) },
            { "General_short_time", nameof(FormatDateTime.GeneralShortTime) },
            { "General_long_time", nameof(FormatDateTime.GeneralLongTime) },
            { "Full_short_time", nameof(FormatDateTime.FullShortTime) },
            { "Full_long_time", nameof(FormatDateTime.FullLongTime) },
            { "Month_day", nameof(FormatDateTime.MonthDay) },
            { "Year_month", nameof(FormatDateTime.YearMonth) },
            { "Keep_Match", nameof(ReplaceOperationNumber.KeepMatch) },
            { "Front", nameof(TextAnchorRemove.RemoveFromFront) }
        };

        /// <summary>
        /// Returns false without writing destFile when the root is already RuleSet or when any step
        /// throws, since the catch below swallows every exception.
        /// </summary>
        public static bool MigrateOldFile(string filePath, string destFile)
        {
            // Define the namespace for xsi (required for attribute access)
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            XDocument xmlDocument;
            List<XElement> fileTags = new List<XElement>();
            try
            {
                // The true argument lets a byte order mark override the UTF-8 default.
                using (TextReader reader = new StreamReader(filePath, Encoding.UTF8, true)) {
                    xmlDocument = XDocument.Load(reader);
                }

                if (xmlDocument.Root == null)
                    return false;

                // get outa she if it's already migrated
                if (xmlDocument.Root.Name == "RuleSet")
                    return false;

                // update our migrated version to match new version
                xmlDocument.Root.Name = "RuleSet";

                // Update each rule... remove the attributes, adn set the correct nodes.
                foreach (XElement rule in xmlDocument.Descendants("Rule_Base"))
                {
                    // The xsi:type value is read before RemoveAttributes clears it and is written
                    // back at the line that sets it again.
                    string ruleType = (string)rule.Attribute(xsi + "type");
                    if (ruleType == "Rule_FileTagAdd")
                    {
                        // These rules are removed after the loop because removing them while
                        // Descendants is still being enumerated would change the sequence in use.
                        fileTags.Add(rule);
                        continue;
                    }

                    // A missing child gives an empty string, so the attribute is still written,
                    // with an empty value.
                    string ruleName = FetchAndRemoveChild(rule, "Name");
                    string appliesTo = FetchAndRemoveChild(rule, "AppliesTo");
                    string enabled = FetchAndRemoveChild(rule, "Enabled");

                    rule.Name = "FileWranglerule";
                    rule.RemoveAttributes();

                    rule.SetAttributeValue(xsi + "type", ruleType);
                    rule.SetAttributeValue("Name", ruleName);
                    rule.SetAttributeValue("AppliesTo", ProcessValue(appliesTo));
                    rule.SetAttributeValue("Enabled", enabled);

                    // Values are mapped before ProcessChildNodes runs, so text inside LookupList
                    // and Sorter has already passed through ProcessValue when those nodes are
                    // rebuilt.
                    MapChildValues(rule);
                    ProcessChildNodes(rule);
                }

                // remove unsupported file tags
                foreach (XElement e in fileTags)
                    e.Remove();

                xmlDocument.Save(destFile);
                return true;
            }
            catch
            {
            }

            return false;
        }

        private static void MapChildValues(XElement parent)
        {
            foreach (XElement element in parent.Elements())
            {
                if (element.HasElements)
                {
                    MapChildValues(element);
                    continue;
                }

                var lvalue = element.Name.LocalName;
                var rvalue = element.Value;

                // A leaf is left unchanged only when its name contains OffsetAnchor and its value
                // is "Front"; any other "Front" becomes "RemoveFromFront", and unmapped values
                // pass through unchanged.
                if ((lvalue.IndexOf("OffsetAnchor", StringComparison.Ordinal) == -1) || (rvalue != "Front"))
                    element.Value = ProcessValue(element.Value);
            }
        }

        /// <summary>
        /// Only the direct children of the rule are examined; nested LookupList or Sorter elements
        /// are not rebuilt.
        /// </summary>
        private static void ProcessChildNodes(XElement parent)
        {
            if (parent.HasElements)
            {
				// Elements() gives a lazy sequence that ReplaceWith changes during the loop, so the
				// loop runs over a copy and every later sibling is still visited.
				foreach (XElement element in parent.Elements().ToList())
				{
					string localName = element.Name.LocalName;
					switch (localName)
					{
						case "LookupList":
							ProcessLookupList(element);
							break;
						case "Sorter":
							ProcessSorter(element);
							break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only children whose xsi:type is LookupEntry and turns each one's Find and Replace
        /// text into Key and Value; when Find or Replace is absent, the new element is empty.
        /// </summary>
        private static void ProcessLookupList(XElement lookupList)
		{
			XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

			// Select only LookupEntry elements
			XElement lookupItems = new XElement("LookupItems",
			from entry in lookupList.Elements()
			where (string)entry.Attribute(xsi + "type") == "LookupEntry"
				select new XElement("LookupEntry",
					new XElement("Key", entry.Element("Find")?.Value),
					new XElement("Value", entry.Element("Replace")?.Value)
				)
			);

			// Replace the original lookup list
			lookupList.ReplaceWith(lookupItems);
		}

		private static void ProcessSorter(XElement sorter)
		{
			if(sorter != null)
			{
				// Descendants also finds Comparer elements nested deeper than one level, and they
				// are used in document order.
				List<XElement> comparers = sorter.Descendants("Comparer").ToList();
				var colMapper = FileWrangler.Engine.Operation.Sorting.Macro.ColumnMapper.GetPathToEnumMap();
				List<XElement> nodes = new List<XElement>();

				// Always emits exactly three column/direction pairs. For example, two comparers
				// give SortColumn1, SortColumn2 and their directions, and a third pair of
				// NotSorted/Ascending; a fourth comparer is ignored.
				for(var idx = 0; idx < 3; ++idx)
				{
					string name;
					SortColumn enumValue;
					SortDirection dirValue;
					if(idx < comparers.Count)
					{
						var comparer = comparers[idx];
						name = (string)comparer.Attribute("Name");
						// A column name with no entry in the ColumnMapper map falls back to
						// NotSorted.
						if(!colMapper.TryGetValue(name, out enumValue))
							enumValue = SortColumn.NotSorted;

						var direction = (string)comparer.Attribute("Direction");
						// Any Direction other than the exact text "Ascending", including a missing
						// attribute, becomes Descending.
						dirValue = direction == "Ascending" ? SortDirection.Ascending : SortDirection.Descending;
					}
					else
					{
						// This is just for backwards compatability if there are 0-3
						name = null;
						enumValue = SortColumn.NotSorted;
						dirValue = SortDirection.Ascending;
					}

					var colNode = new XElement($"SortColumn{idx + 1}", enumValue);
					nodes.Add(colNode);

					var dirNode = new XElement($"SortDirection{idx + 1}", dirValue);
					nodes.Add(dirNode);
				}

				// The six new nodes take the Sorter element's place as siblings rather than being
				// wrapped in a container element.
				sorter.ReplaceWith(nodes);
			}
		}

        /// <summary>
        /// Empty or null input, and any value without a map entry, is returned as it was given.
        /// </summary>
        private static string ProcessValue(string value)
        {
            // replace odl values
            if (!string.IsNullOrEmpty(value) && _valueMap.TryGetValue(value, out string newValue))
                return newValue;

            return value;
        }

        private static string FetchAndRemoveChild(XElement parent, string nodeName)
        {
            string nodeVal = string.Empty;
            XElement node = parent.Element(nodeName);

            if (node != null)
            {
                nodeVal = node.Value;
                node.Remove();
            }

            return nodeVal;
        }
    }
}
