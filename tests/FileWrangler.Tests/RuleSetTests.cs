/*
 * Exercises rule sets: every rule type saved and reloaded with changed settings, an old-format
 * file migrated and loaded, clean-up, consolidation, and undo and redo of edits. The round trip is
 * driven by reflection: RuleTypes lists the serializable rule types, Saved picks the properties
 * written, SetNonDefaults changes each and records the result through Comparable, and the reloaded
 * copy is checked against that record.
 */
namespace FileWrangler.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.IO;
    using System.Xml.Serialization;
    using FileWrangler.Engine.Operation;
    using FileWrangler.Engine.Operation.Extensions;
    using FileWrangler.Engine.RenameRules;
    using FileWrangler.Engine.RenameRules.Constant;
    using FileWrangler.Engine.RenameRules.Exchange;
    using FileWrangler.Engine.RenameRules.Macro;
    using FileWrangler.Engine.RenameRules.Rules;
    using FileWrangler.Engine.RenameRules.Rules.Interface;
    using FileWrangler.Engine.RenameRules.Rules.Operation;
    using FileWrangler.Engine.RenameRules.Rules.Operation.Model;
    using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
    using WelmeLio.Core.ActionUndoStructure;
    using Xunit;

    /// <summary>
    /// Rule sets: save and load, import, clean up, consolidate, undo and redo.
    /// </summary>
    public class RuleSetTests
    {
        /// <summary>
        /// Every rule type that a rule set file may hold.
        /// </summary>
        public static IEnumerable<object[]> RuleTypes()
        {
            // The XmlInclude attributes on the base rule list the types the XML serializer knows;
            // the subclass filter keeps only rule types, each passed by name and turned back into
            // a type by the round-trip theory.
            return typeof(FileWranglerule).GetCustomAttributes<XmlIncludeAttribute>()
                .Where(a => a.Type.IsSubclassOf(typeof(FileWranglerule)))
                .Select(a => new object[] { a.Type.Name });
        }

        private static IEnumerable<PropertyInfo> Saved(Type type)
        {
            // Public properties not marked XmlIgnore that either have a public setter or are
            // AddTextAction, which is kept even without a setter because its inner values are what
            // get changed.
            return type.GetProperties().Where(p => p.GetCustomAttribute<XmlIgnoreAttribute>() == null
                && (p.PropertyType == typeof(AddTextAction) || (p.CanWrite && p.SetMethod.IsPublic)));
        }

        private static object Comparable(object value)
        {
            // Reference-typed settings are reduced to values that compare by content: a position
            // becomes a (TextAction, Offset) tuple, and entries (k1, v1) and (k2, empty) become
            // "k1=v1;k2=". Anything else is compared by its own Equals.
            return value switch
            {
                AddTextAction position => (position.TextAction, position.Offset),
                LookupEntryCollection lookup => string.Join(";", lookup.Select(e => e.Key + "=" + e.Value)),
                _ => value,
            };
        }

        /// <summary>
        /// Sets every saved setting of the rule to a value other than its default; gives the values.
        /// </summary>
        private static Dictionary<string, object> SetNonDefaults(FileWranglerule rule)
        {
            Dictionary<string, object> expected = new Dictionary<string, object>();

            // A maximum is raised before its minimum, as a user must, so both keep their values.
            foreach (PropertyInfo property in Saved(rule.GetType()).OrderBy(p => p.Name.StartsWith("Min")))
            {
                // AddTextAction and lookup values are changed in place through the instance the
                // getter returns; other types get a new value assigned.
                object value = property.GetValue(rule);
                if (value is AddTextAction position)
                {
                    position.TextAction = AddTextAction.Action.AddEnd;
                    position.Offset = 2;
                }
                else if (value is LookupEntryCollection lookup)
                {
                    lookup.Add(new LookupEntry("k1", "v1"));
                    lookup.Add(new LookupEntry("k2", string.Empty));
                }
                else
                {
                    // A bool is flipped, an int raised by 31 (0 gives 31), region names get a real
                    // culture name, PaddingChar one character, other strings "v" plus the property
                    // name, such as "vText". An enum takes its last member not equal to the
                    // current one, which needs at least two members. A null string matches no
                    // pattern, so it and any unlisted type reach the throw naming the property.
                    property.SetValue(rule, value switch
                    {
                        bool b => !b,
                        int i => i + 31,
                        string when property.Name.EndsWith("RegionName") => "fr-FR",
                        string when property.Name == "PaddingChar" => "#",
                        string => "v" + property.Name,
                        DateTime => new DateTime(2001, 2, 3, 4, 5, 6),
                        TimeSpan => TimeSpan.FromHours(5),
                        Enum e => Enum.GetValues(e.GetType()).Cast<object>().Last(v => !v.Equals(e)),
                        _ => throw new NotSupportedException(property.Name),
                    });
                }

                // The value is read back after assignment, so what the setter stored, not what was
                // assigned, is what the reload must reproduce.
                expected[property.Name] = Comparable(property.GetValue(rule));
            }

            return expected;
        }

        [Theory]
        [MemberData(nameof(RuleTypes))]
        public void SaveAsThenFromFile_KeepsEverySetting(string typeName)
        {
            using TempFolder folder = new TempFolder();
            // Single throws unless exactly one type in the rule assembly has that name.
            FileWranglerule rule = (FileWranglerule)Activator.CreateInstance(typeof(FileWranglerule).Assembly.GetTypes().Single(t => t.Name == typeName));
            Dictionary<string, object> expected = SetNonDefaults(rule);
            RenamingRules rules = RenamingRules.CreateNew();
            rules.Rules.Add(rule);

            rules.SaveAs(folder.Combine("set.ruleset"));
            RenamingRules loaded = RenamingRules.FromFile(folder.Combine("set.ruleset"));

            FileWranglerule copy = Assert.Single(loaded.Rules);
            Assert.IsType(rule.GetType(), copy);
            // Dictionary equality compares each property name with its comparable value, so one
            // lost or altered setting fails the theory.
            Assert.Equal(expected, Saved(rule.GetType()).ToDictionary(p => p.Name, p => Comparable(p.GetValue(copy))));
        }
        [Fact]
        public void MigrateOldFile_ThenFromFile_LoadsTheSameRules()
        {
            using TempFolder folder = new TempFolder();
            // An old-format file: rules are Rule_Base elements typed by xsi:type, enum values use
            // underscores, and sort order is a Sorter list of named comparers. It also holds a
            // Rule_FileTagAdd, an Entry of an unknown type and a comparer named Unknown, which the
            // assertions expect to be dropped or mapped to NotSorted.
            File.WriteAllText(folder.Combine("old.xml"), @"<?xml version=""1.0"" encoding=""utf-8""?>
<RenamingRules xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <Rules>
    <Rule_Base xsi:type=""Rule_TextReplace"">
      <Name>Replace photo</Name><AppliesTo>File_Name</AppliesTo><Enabled>true</Enabled>
      <SearchFor>photo\d</SearchFor><ReplaceWith>img</ReplaceWith><SearchType>Regular_Expression</SearchType>
    </Rule_Base>
    <Rule_Base xsi:type=""Rule_FileTagAdd""><Name>Tags</Name></Rule_Base>
    <Rule_Base xsi:type=""Rule_DateTimeAdd"">
      <Name>Date</Name><AppliesTo>Extension</AppliesTo><Enabled>false</Enabled>
      <Source>File_Modified</Source><Display>Short_date</Display>
    </Rule_Base>
    <Rule_Base xsi:type=""Rule_TextReplaceBulk"">
      <Name>Lookup</Name><AppliesTo>File_Name</AppliesTo><Enabled>true</Enabled>
      <LookupList><Entry xsi:type=""LookupEntry""><Find>a</Find><Replace>b</Replace></Entry><Entry xsi:type=""Other"" /></LookupList>
      <Sorter><Comparer Name=""CurrentName"" Direction=""Ascending"" /></Sorter>
    </Rule_Base>
    <Rule_Base xsi:type=""Rule_NumbersAdd"">
      <Name>Numbers</Name><AppliesTo>File_Name</AppliesTo><Enabled>true</Enabled>
      <Sorter><Comparer Name=""Physical.Size"" Direction=""Descending"" /><Comparer Name=""Unknown"" Direction=""Ascending"" /></Sorter>
    </Rule_Base>
  </Rules>
</RenamingRules>");

            // MigrateOldFile is expected to return true when it writes the new file, and the
            // result must load through FileExchange.
            Assert.True(FileMigration.MigrateOldFile(folder.Combine("old.xml"), folder.Combine("new.ruleset")));
            RenamingRules rules = FileExchange.FromFile(folder.Combine("new.ruleset"));
            // The migrated file has no Sorter element; the sort keys come back through the
            // numbered SortColumn properties.
            Assert.DoesNotContain("<Sorter", File.ReadAllText(folder.Combine("new.ruleset")));

            // Rule order is kept, and the Rule_FileTagAdd named Tags is absent.
            Assert.Equal(new[] { "Replace photo", "Date", "Lookup", "Numbers" }, rules.Rules.Select(r => r.Name));
            Rule_TextReplace replace = Assert.IsType<Rule_TextReplace>(rules.Rules[0]);
            Assert.Equal((FileNamePart.FileName, true, "photo\\d", "img", SearchOptions.RegularExpression), (replace.AppliesTo, replace.Enabled, replace.SearchFor, replace.ReplaceWith, replace.SearchType));
            Rule_DateTimeAdd date = Assert.IsType<Rule_DateTimeAdd>(rules.Rules[1]);
            Assert.Equal((FileNamePart.Extension, false, DateSource.FileModified, FormatDateTime.ShortDate), (date.AppliesTo, date.Enabled, date.Source, date.Display));
            // Only the typed entry survives, giving "a=b"; the entry of type Other is dropped.
            Assert.Equal("a=b", Comparable(Assert.IsType<Rule_TextReplaceBulk>(rules.Rules[2]).LookupItems));
            Rule_NumbersAdd numbers = Assert.IsType<Rule_NumbersAdd>(rules.Rules[3]);
            // Comparers fill SortColumn1 onward in order: Physical.Size Descending gives Size,
            // Unknown gives NotSorted, and the third column, with no comparer left, is NotSorted
            // too.
            Assert.Equal((SortColumn.Size, SortDirection.Descending, SortColumn.NotSorted, SortColumn.NotSorted), (numbers.SortColumn1, numbers.SortDirection1, numbers.SortColumn2, numbers.SortColumn3));

            // A file that is already a rule set is not migrated again.
            Assert.False(FileMigration.MigrateOldFile(folder.Combine("new.ruleset"), folder.Combine("again.ruleset")));
        }

        [Fact]
        public void CleanUp_DropsOnlyTheRulesThatCannotRun()
        {
            // The test expects a default text replace, a text add with empty Text and a bulk rule
            // with no entries to go, while a default text add and a bulk rule whose one entry
            // replaces with empty text stay; removals is added last, so it ends the list.
            RenamingRules rules = RenamingRules.CreateNew();
            Rule_TextReplaceBulk removals = new Rule_TextReplaceBulk();
            removals.LookupItems.Add(new LookupEntry("_draft", string.Empty));
            rules.Rules.Add(new Rule_TextReplace { Name = "empty" });
            rules.Rules.Add(new Rule_TextAdd { Name = "add" });
            rules.Rules.Add(new Rule_TextAdd { Name = "no text", Text = string.Empty });
            rules.Rules.Add(new Rule_TextReplaceBulk { Name = "no entries" });
            removals.Name = "removals";
            rules.Rules.Add(removals);

            rules.CleanUp();

            Assert.Equal(new[] { "add", "removals" }, rules.Rules.Select(r => r.Name));
        }

        [Fact]
        public void ConsolidateTextReplace_GivesBulkRulesThatRenameAsTheSeparateRules()
        {
            using TempFolder files = new TempFolder().With("A_draft.txt", "a_Draft.txt", "a b.txt");
            Session session = new Session(true);
            session.RuleSet = RenamingRules.CreateNew(true);
            session.RuleSet.Rules.Add(new Rule_TextReplace { SearchFor = "_draft", MatchCase = true });
            session.RuleSet.Rules.Add(new Rule_TextReplace { SearchFor = "a", ReplaceWith = "x", WholeWord = true });
            session.RuleSet.Rules.Add(new Rule_TextAdd { Text = "new_" });
            session.PhysicalFiles.RootDirectory = files.Path;
            session.PhysicalRefreshDirect();
            session.ApplyRulesDirect();
            string[] separate = Enumerable.Range(0, session.RenameFiles.Count).Select(i => session.RenameFiles[i].NewName).ToArray();

            session.ConsolidateTextReplace();
            session.ApplyRulesDirect();

            // A_draft.txt loses "_draft", and its A then matches the whole-word a, which ignores
            // case, giving new_x.txt; in a_Draft.txt the case differs and the a is joined to the
            // underscore, so only the prefix is added; a b.txt gives new_x b.txt. File order is
            // not assumed, hence the ordinal sort.
            Assert.Equal(new[] { "new_a_Draft.txt", "new_x b.txt", "new_x.txt" }, separate.OrderBy(n => n, StringComparer.Ordinal));
            // The same session keeps its file order, so after consolidation the names are compared
            // position by position.
            Assert.Equal(separate, Enumerable.Range(0, session.RenameFiles.Count).Select(i => session.RenameFiles[i].NewName));
            // Each bulk rule keeps the MatchCase and WholeWord of the rule it came from, in the
            // same order, and a count of three means the text add stays beside them.
            Assert.Equal(new[] { (true, false), (false, true) }, session.RuleSet.Rules.OfType<Rule_TextReplaceBulk>().Select(r => (r.MatchCase, r.WholeWord)));
            Assert.Equal(3, session.RuleSet.Rules.Count);
        }
        [Fact]
        public void UndoRedo_PropertyAddRemoveMoveAndBatch()
        {
            RenamingRules rules = RenamingRules.CreateNew(true);
            rules.Rules.Add(new Rule_TextAdd { Name = "A" });
            rules.Rules.Add(new Rule_TextAdd { Name = "B" });
            rules.Rules.Add(new Rule_TextAdd { Name = "C" });
            ActionUndoStack stack = rules.UndoBroker.UndoStack;
            Func<string> names = () => string.Concat(rules.Rules.Select(r => r.Name));
            Assert.True(rules.HasChanged());
            // ResetChanges sets the point HasChanged measures from, so the three adds before it
            // stop counting as changes.
            rules.ResetChanges();
            Assert.False(rules.HasChanged());

            rules.Rules[0].Name = "X";
            Rule_TextAdd second = (Rule_TextAdd)rules.Rules[1];
            second.Position.Offset = 4;
            Assert.True(rules.HasChanged());
            // Each edit is its own undo step and undo goes last first: the Offset change is
            // reverted before the Name change, and with both undone HasChanged is false again.
            stack.Undo();
            Assert.Equal(0, second.Position.Offset);
            stack.Undo();
            Assert.Equal("ABC", names());
            Assert.False(rules.HasChanged());
            stack.Redo();
            Assert.Equal("XBC", names());
            // Each section ends with an undo so the next one starts from ABC.
            stack.Undo();

            rules.Rules.MoveItem(0, 2);
            Assert.Equal("BCA", names());
            stack.Undo();
            Assert.Equal("ABC", names());
            stack.Redo();
            Assert.Equal("BCA", names());
            stack.Undo();

            ((IRenamingRuleContainer)rules.Rules).RemoveAt(1);
            rules.Rules.Add(new Rule_TextAdd { Name = "D" });
            Assert.Equal("ACD", names());
            // Two undos revert the add of D and then the removal of B; one redo reapplies only the
            // removal, giving AC.
            stack.Undo();
            stack.Undo();
            Assert.Equal("ABC", names());
            stack.Redo();
            Assert.Equal("AC", names());
            stack.Undo();

            // Between EnterUndoBatch and ExitUndoBatch both removals at index 0, of A then B, are
            // recorded as one step, so a single undo restores ABC with no change left.
            rules.EnterUndoBatch();
            ((IRenamingRuleContainer)rules.Rules).RemoveAt(0);
            ((IRenamingRuleContainer)rules.Rules).RemoveAt(0);
            rules.ExitUndoBatch();
            Assert.Equal("C", names());
            stack.Undo();
            Assert.Equal("ABC", names());
            Assert.False(rules.HasChanged());
            stack.Redo();
            Assert.Equal("C", names());
        }
    }
}
