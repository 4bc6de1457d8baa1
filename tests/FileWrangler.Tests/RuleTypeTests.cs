/*
 * Checks the new names each rule type gives by building a temp folder of files or folders, loading
 * the rules into a Session's rule set, and reading each entry's NewName after a refresh and an
 * apply. Preview does that setup and maps results back to input order; Cases gives one rule, its
 * inputs and expected names per row, with a "re:" prefix marking a regular expression. Further
 * tests cover rule order, the passes around the rules, disabled rules and member-based sorting.
 */
namespace FileWrangler.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using FileWrangler.Engine.Operation;
    using FileWrangler.Engine.Operation.Constants;
    using FileWrangler.Engine.Operation.Sorting;
    using FileWrangler.Engine.Operation.Sorting.Constant;
    using FileWrangler.Engine.RenameRules;
    using FileWrangler.Engine.RenameRules.Constant;
    using FileWrangler.Engine.RenameRules.Rules;
    using FileWrangler.Engine.RenameRules.Rules.Operation;
    using FileWrangler.Engine.RenameRules.Rules.Operation.Model;
    using FileWrangler.Engine.RenameRules.Rules.Operation.Shared;
    using Xunit;

    /// <summary>
    /// New names given by each rule type, through a Session and its rule set as the programs join
    /// them.
    /// </summary>
    public class RuleTypeTests
    {
        /// <summary>
        /// File i is modified this time plus i minutes, so sorting by date follows input order
        /// while every file keeps the same day.
        /// </summary>
        private static readonly DateTime Modified = new DateTime(2020, 5, 6, 7, 8, 9);

        /// <summary>
        /// Previews the rules on a folder holding the names (a name ending in '/' is a folder; with
        /// folders, folders are renamed); gives the new names in the order of the names. A file
        /// holds its name, and each is modified a minute after the one before.
        /// </summary>
        internal static string[] Preview(string[] names, params FileWranglerule[] rules)
        {
            using TempFolder folder = new TempFolder();
            // One name ending in '/' makes every entry a folder, and only folders are then listed
            // and renamed.
            bool directories = names.Any(n => n.EndsWith("/"));
            foreach (string name in names)
            {
                string path = folder.Combine(name.TrimEnd('/'));
                if (directories)
                {
                    Directory.CreateDirectory(path);
                }
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // Each file holds its own name, so its size is the name's length: bbb.txt 7,
                    // a.txt 5, cc.txt 6.
                    File.WriteAllText(path, name);
                    File.SetLastWriteTime(path, Modified.AddMinutes(Array.IndexOf(names, name)));
                }
            }

            Session session = new Session(true);
            session.RuleSet = RenamingRules.CreateNew();
            foreach (FileWranglerule rule in rules)
            {
                session.RuleSet.Rules.Add(rule);
            }

            session.PhysicalFiles.EntityFilter = directories ? FileSystemFilter.Directories : FileSystemFilter.Files;
            // Depth is the largest number of '/' in any trimmed name: A/b.txt gives 1, flat names
            // 0.
            session.PhysicalFiles.SubDirectoryDepth = names.Max(n => n.TrimEnd('/').Count(c => c == '/'));
            session.PhysicalFiles.RootDirectory = folder.Path;
            session.PhysicalRefreshDirect();
            session.ApplyRulesDirect();

            // Keys are LocalFilePath without its leading '/'; the lookup below needs that to equal
            // each name as written without its trailing '/', and throws if an entry is missing.
            Dictionary<string, string> newNames = Enumerable.Range(0, session.RenameFiles.Count)
                .ToDictionary(i => session.RenameFiles[i].Physical.LocalFilePath.TrimStart('/'), i => session.RenameFiles[i].NewName);
            return names.Select(n => newNames[n.TrimEnd('/')]).ToArray();
        }

        private static object[] Case(FileWranglerule rule, string[] names, params string[] expected)
        {
            // The type name comes first so each theory row and failure message names the rule.
            return new object[] { rule.TypeName, rule, names, expected };
        }

        public static IEnumerable<object[]> Cases()
        {
            string[] plain = { "my file.txt", "noext", "a.b.TXT" };
            // By default only the name part changes: "my file" keeps .txt, and a.b.TXT shows the
            // extension starts after the last dot.
            yield return Case(new Rule_ChangeCase { NewCase = Rule_ChangeCase.CaseChange.Upper }, plain, "MY FILE.txt", "NOEXT", "A.B.TXT");
            yield return Case(new Rule_ChangeCase { NewCase = Rule_ChangeCase.CaseChange.Title, AppliesTo = FileNamePart.Each }, new[] { "the BIG dog.TXT" }, "The Big Dog.Txt");
            yield return Case(new Rule_ChangeCase { NewCase = Rule_ChangeCase.CaseChange.Sentence, AppliesTo = FileNamePart.Combined }, new[] { "the BIG dog.TXT" }, "The big dog.txt");
            yield return Case(new Rule_ChangeCase { NewCase = Rule_ChangeCase.CaseChange.Lower, AppliesTo = FileNamePart.Extension }, new[] { "The Dog.TXT" }, "The Dog.txt");
            // For folders the whole name changes, dot included: my.dir gives MY.DIR.
            yield return Case(new Rule_ChangeCase { NewCase = Rule_ChangeCase.CaseChange.Upper }, new[] { "my.dir/", "other/" }, "MY.DIR", "OTHER");
            yield return Case(new Rule_ChangeExtension { Change = ExtensionAction.Set, NewExtension = "md" }, plain, "my file.md", "noext.md", "a.b.md");
            // With defaults, a name without an extension gets .txt and existing extensions stay as
            // they are.
            yield return Case(new Rule_ChangeExtension(), plain, "my file.txt", "noext.txt", "a.b.TXT");
            yield return Case(new Rule_ChangeExtension { Change = ExtensionAction.Remove }, plain, "my file", "noext", "a.b");
            yield return Case(new Rule_DateTimeAdd { Source = DateSource.FileModified, Display = FormatDateTime.Custom, DisplayManual = "yyyy-MM-dd", RegionName = "en-US" }, plain, "2020-05-06 - my file.txt", "2020-05-06 - noext", "2020-05-06 - a.b.TXT");
            // Sortable output adds a zero time to a matched date; a name with no date is left
            // alone.
            yield return Case(new Rule_DateTimeReplace { OutputFormat = FormatDateTime.Sortable }, new[] { "report 2021-03-04.txt", "no date.txt" }, "report 2021-03-04 00.00.00.txt", "no date.txt");
            yield return Case(new Rule_DateTimeReplace { MatchFormat = MatchMethodDateTime.Manual, MatchExpression = "yyyy-MM-dd HH-mm", OutputFormat = FormatDateTime.Custom, FormatCustom = "yyyyMMdd_HHmm" }, new[] { "log 2021-03-04 14-05.txt" }, "log 20210304_1405.txt");
            yield return Case(new Rule_DateTimeReplace { MatchFormat = MatchMethodDateTime.Unix, OutputFormat = FormatDateTime.Custom, FormatCustom = "yyyy", Action = ReplaceOperationDateTime.Add, ActionTimeSpan = TimeSpan.FromDays(366) }, new[] { "log 1600000000.txt" }, "log 2021.txt");
            yield return Case(new Rule_HTMLEncode(), new[] { "a&b.txt", "<tag>.txt" }, "a&amp;b.txt", "&lt;tag&gt;.txt");
            yield return Case(new Rule_HTMLEncode { Encode = false }, new[] { "a&amp;b.txt" }, "a&b.txt");
            yield return Case(new Rule_HTMLEncode { Encoding = EncodingType.Url }, new[] { "a b&c.txt" }, "a+b%26c.txt");
            yield return Case(new Rule_HTMLEncode { Encoding = EncodingType.Url, Encode = false }, new[] { "a%20b.txt" }, "a b.txt");
            // The default order is by name, so a.txt gets 1 although it is listed second;
            // ZeroPadding 0 adds no leading zeros.
            yield return Case(new Rule_NumbersAdd { ZeroPadding = 0 }, new[] { "b.txt", "a.txt", "c" }, "2 - b.txt", "1 - a.txt", "3 - c");
            // Numbering from 9 gives IX and X, added at the end of the name after "_".
            yield return Case(new Rule_NumbersAdd { NumberType = NumberTypes.RomanNumeral, Start = 9, Position = { TextAction = AddTextAction.Action.AddEnd }, TextPadding = "_" }, new[] { "a.txt", "b.txt" }, "a_IX.txt", "b_X.txt");
            // Sizes 5, 6 and 7 number a.txt, cc.txt and bbb.txt from 1 to 3.
            yield return Case(new Rule_NumbersAdd { ZeroPadding = 0, SortColumn1 = SortColumn.Size, SortColumn2 = SortColumn.NotSorted }, new[] { "bbb.txt", "a.txt", "cc.txt" }, "3 - bbb.txt", "1 - a.txt", "2 - cc.txt");
            yield return Case(new Rule_NumbersAdd { ZeroPadding = 0, SortColumn1 = SortColumn.DateModified, SortDirection1 = SortDirection.Descending, SortColumn2 = SortColumn.NotSorted }, new[] { "x.txt", "y.txt", "z.txt" }, "3 - x.txt", "2 - y.txt", "1 - z.txt");
            // Numbering restarts in folder B, so c.txt gets 1 after folder A has used 1 and 2.
            yield return Case(new Rule_NumbersAdd { ZeroPadding = 0, ResetOnDirChange = true }, new[] { "A/b.txt", "A/a.txt", "B/c.txt" }, "2 - b.txt", "1 - a.txt", "1 - c.txt");
            yield return Case(new Rule_NumbersAdd { ZeroPadding = 0, SortColumn1 = SortColumn.Size, SortColumn2 = SortColumn.Name }, new[] { "d2/", "d1/" }, "2 - d2", "1 - d1");
            // Leading and trailing numbers go with their spaces while the 12 in the middle stays;
            // Collapse below turns a middle number and its spaces into "_".
            yield return Case(new Rule_NumbersRemove(), new[] { "01 track 12 title 3.txt" }, "track 12 title.txt");
            yield return Case(new Rule_NumbersRemove { CentreAction = RemoveCentre.Collapse, CentreCollapseTo = "_" }, new[] { "01 track 12 title 3.txt" }, "track_title.txt");
            // Add raises every number by 10: 5 to 15 and 2 to 12.
            yield return Case(new Rule_NumbersReplace { Action = ReplaceOperationNumber.Add, NumberReplace = "10" }, new[] { "ep 5 part 2.txt" }, "ep 15 part 12.txt");
            // Offset 1 picks the second number, 2, which is replaced by 7 and padded to three
            // digits.
            yield return Case(new Rule_NumbersReplace { Match = ReplaceMatchNumber.Offset, Offset = 1, Action = ReplaceOperationNumber.Replace, NumberReplace = "7", Digits = 3 }, new[] { "ep 5 part 2.txt" }, "ep 5 part 007.txt");
            yield return Case(new Rule_PathNameAdd(), new[] { "Holiday/a.txt", "Work/b.txt" }, "Holiday - a.txt", "Work - b.txt");
            yield return Case(new Rule_SpaceAdd(), new[] { "MyHolidayPhoto.jpg" }, "My Holiday Photo.jpg");
            // Spaces go around each comma without doubling the one already after it.
            yield return Case(new Rule_SpaceAdd { ExpandSource = CharacterClass.Punctuation, ExpandWhere = Placement.Around }, new[] { "a,b c, d.txt" }, "a , b c , d.txt");
            // Leading and trailing spaces go, including the one before the extension, and runs
            // shrink to one.
            yield return Case(new Rule_SpaceRemove(), new[] { " a   b .txt" }, "a b.txt");
            // The parts around '-' swap; a name without '-' stays.
            yield return Case(new Rule_SplitName(), new[] { "artist-title.mp3", "single.mp3" }, "title-artist.mp3", "single.mp3");
            yield return Case(new Rule_SplitName { Action = SplitAction.Copy, Position2 = 0 }, new[] { "artist-title.mp3" }, "artist-artist-title.mp3");
            yield return Case(new Rule_SplitName { Action = SplitAction.Delete }, new[] { "artist-title-2020.mp3" }, "title-2020.mp3");
            // Offset counts back from the end of the name: abc gives abxc, and for a the text
            // lands at the start.
            yield return Case(new Rule_TextAdd { Text = "x", Position = { TextAction = AddTextAction.Action.AddEnd, Offset = 1 } }, new[] { "abc.txt", "a" }, "abxc.txt", "xa");
            yield return Case(new Rule_TextAdd { Text = "new", Position = { TextAction = AddTextAction.Action.Replace } }, new[] { "abc.txt" }, "new.txt");
            // With letters and punctuation off only digits are left, so the expectation is a
            // pattern.
            yield return Case(new Rule_TextAddRandom { MinLength = 5, MaxLength = 5, IncludeCharactersUpper = false, IncludeCharactersLower = false, IncludePunctuation = false }, new[] { "a.txt" }, "re:[0-9]{5} - a\\.txt");
            yield return Case(new Rule_TextPad { PaddingChar = "0", MinLength = 3 }, new[] { "7.txt", "1234.txt" }, "007.txt", "1234.txt");
            yield return Case(new Rule_TextPad { PaddingChar = "_", MinLength = 3, Action = PadAction.End }, new[] { "7.txt" }, "7__.txt");
            // Removes two characters from index 1; a name too short for that is unchanged.
            yield return Case(new Rule_TextRemove { Offset = 1, Length = 2 }, new[] { "abcdef.txt", "a.txt" }, "adef.txt", "a.txt");
            yield return Case(new Rule_TextRemove { ApplyTo = TextAnchorRemove.KeepTruncate, Length = 3 }, new[] { "abcdef.txt" }, "abc.txt");
            // A plain search is literal and ignores case: "a." matches "A." too, and "$" is
            // inserted as it is.
            yield return Case(new Rule_TextReplace { SearchFor = "a.", ReplaceWith = "$" }, new[] { "a.a_ab.txt", "A.b.txt" }, "$a_ab.txt", "$b.txt");
            yield return Case(new Rule_TextReplace { SearchFor = "b*d", ReplaceWith = "X", SearchType = SearchOptions.Wildcard, MatchCase = true }, new[] { "abcde.txt", "aBcde.txt" }, "aXe.txt", "aBcde.txt");
            // x* matches the empty string at every position, so "-" lands before, between and
            // after the letters.
            yield return Case(new Rule_TextReplace { SearchFor = "x*", ReplaceWith = "-", SearchType = SearchOptions.RegularExpression }, new[] { "abc.txt" }, "-a-b-c-.txt");
            yield return Case(new Rule_TextReplace { SearchFor = "(\\d+)", ReplaceWith = "[$1]", SearchType = SearchOptions.RegularExpression }, new[] { "a12b3.txt" }, "a[12]b[3].txt");
            yield return Case(new Rule_TextReplace { SearchFor = "cafe", ReplaceWith = "tea", WholeWord = true }, new[] { "Cafe bar.txt", "cafeteria.txt" }, "tea bar.txt", "cafeteria.txt");
            yield return Case(new Rule_TextReplace { SearchFor = "café", ReplaceWith = "bar", IgnoreAccents = true }, new[] { "cafe day.txt", "Café night.txt" }, "bar day.txt", "bar night.txt");
            yield return Case(new Rule_TextReplaceBulk { IgnoreAccents = true, LookupItems = { new LookupEntry("café", "bar") } }, new[] { "Café night.txt" }, "bar night.txt");
            // Entries apply in order to the previous result: one_old becomes 1_old, then uno_old,
            // then uno.
            yield return Case(new Rule_TextReplaceBulk { LookupItems = { new LookupEntry("one", "1"), new LookupEntry("1", "uno"), new LookupEntry("_old", string.Empty) } }, new[] { "one_old.txt", "two.txt" }, "uno.txt", "two.txt");
            yield return Case(new Rule_TextReverse(), new[] { "abc.txt", "x" }, "cba.txt", "x");
            // End with Length 2 reverses only the last two characters of abcd.
            yield return Case(new Rule_TextReverse { Action = ReverseAction.End, Length = 2 }, new[] { "abcd.txt" }, "abdc.txt");
        }

        [Theory]
        [MemberData(nameof(Cases))]
        public void Rule_GivesTheExpectedNewNames(string typeName, FileWranglerule rule, string[] names, string[] expected)
        {
            string[] actual = Preview(names, rule);

            for (int i = 0; i < names.Length; i++)
            {
                // A "re:" prefix marks a pattern, anchored at both ends; other expectations must
                // match exactly, with a message naming the rule, input and result.
                if (expected[i].StartsWith("re:"))
                {
                    Assert.Matches("^" + expected[i].Substring(3) + "$", actual[i]);
                }
                else
                {
                    Assert.True(expected[i] == actual[i], typeName + ": " + names[i] + " gave " + actual[i] + ", expected " + expected[i]);
                }
            }
        }

        [Fact]
        public void Rules_RunInOrderBetweenThePreAndPostPasses_DisabledRulesSkipped()
        {
            string[] names = { "a`s_b.txt" };

            // Rules run in order: a to b then b to c turns both letters into c, while the reverse
            // order leaves the new b.
            Assert.Equal(new[] { "c's_c.txt" }, Preview(names, new Rule_TextReplace { SearchFor = "a", ReplaceWith = "b" }, new Rule_TextReplace { SearchFor = "b", ReplaceWith = "c" }));
            Assert.Equal(new[] { "b's_c.txt" }, Preview(names, new Rule_TextReplace { SearchFor = "b", ReplaceWith = "c" }, new Rule_TextReplace { SearchFor = "a", ReplaceWith = "b" }));
            // The backtick becomes an apostrophe before any rule runs, so "'" is found and turned
            // into "_", then every "_" into "/", which comes out as "-" after the rules.
            Assert.Equal(new[] { "a-s-b.txt" }, Preview(names, new Rule_TextReplace { SearchFor = "'", ReplaceWith = "_" }, new Rule_TextReplace { SearchFor = "_", ReplaceWith = "/" }));
            // The disabled first rule is skipped, so only the original lower-case b becomes B.
            Assert.Equal(new[] { "a's_B.txt" }, Preview(names, new Rule_TextReplace { SearchFor = "a", ReplaceWith = "b", Enabled = false }, new Rule_TextReplace { SearchFor = "b", ReplaceWith = "B", MatchCase = true }));
        }

        public class Holder
        {
            public Holder Inner { get; set; }

            public string Name { get; set; }
        }

        [Fact]
        public void Sorting_RandomKeyGivesEveryOrder_AndANullAlongAPathSortsFirst()
        {
            // The "*" key compares at random, so over 100 comparisons of equal objects at least
            // one is expected to give 1.
            MemberComparer<Holder> random = new MemberComparer<Holder>();
            random.Add("*", Direction.Ascending);
            Assert.Contains(1, Enumerable.Range(0, 100).Select(i => random.Compare(new Holder(), new Holder())));

            PropertyAccessorCache<Holder> paths = new PropertyAccessorCache<Holder>();
            paths.Add("Inner.Name", "Inner name");
            MemberComparer<Holder> byInnerName = new MemberComparer<Holder>();
            byInnerName.Add("Inner.Name", Direction.Ascending);
            // Resolve links the comparer's "Inner.Name" key to the accessor added to paths; the
            // holder whose Inner is null is expected to sort first.
            byInnerName.Resolve(paths);
            Holder[] items = { new Holder { Inner = new Holder { Name = "b" } }, new Holder(), new Holder { Inner = new Holder { Name = "a" } } };
            Array.Sort(items, byInnerName);
            Assert.Equal(new[] { null, "a", "b" }, items.Select(h => h.Inner?.Name));
        }
    }
}
