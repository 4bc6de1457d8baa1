/*
 * Most tests run the command's steps end to end on temporary folders of real files, then read each
 * folder back to see what was renamed. The rules are first saved to a ruleset file, because the
 * command loads them by path, and options such as /FILTER, /DEPTH, /DIRECTORIES, /RESOLVE and
 * /ROLLBACK are passed as extra arguments. Two tests drive a Session directly instead, to check
 * the scan depth and the suffixes that resolved conflicts show in the preview.
 */
namespace FileWrangler.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using FileWrangler.Engine.Operation;
    using FileWrangler.Engine.RenameRules;
    using FileWrangler.Engine.RenameRules.Constant;
    using FileWrangler.Engine.RenameRules.Rules;
    using FileWrangler.Engine.RenameRules.Rules.Operation;
    using Xunit;

    /// <summary>
    /// The command's rename, behind its licence check, through CommandSteps.
    /// </summary>
    public class CommandRenameTests
    {
        /// <summary>
        /// Rules are added in the order given, which is the order they apply in. The file goes into
        /// its own folder so that it is not among the files being scanned and renamed.
        /// </summary>
        internal static string SaveRules(TempFolder folder, params FileWranglerule[] rules)
        {
            RenamingRules ruleSet = RenamingRules.CreateNew();
            foreach (FileWranglerule rule in rules)
            {
                ruleSet.Rules.Add(rule);
            }

            string path = folder.Combine("rules.ruleset");
            ruleSet.SaveAs(path);
            return path;
        }

        [Fact]
        public void Rename_RenamesEveryFileAsPreviewedAndReportsEach()
        {
            using TempFolder files = new TempFolder().With("photo_b.txt", "photo_a.txt", "photo_c.jpg");
            using TempFolder ruleFolder = new TempFolder();
            // Replacing comes before numbering, so "photo_a.txt" becomes "img_a.txt" and then "01
            // - img_a.txt". Numbers follow the sorted names, so photo_a gets 01 even though
            // photo_b was created first.
            string rules = SaveRules(ruleFolder, new Rule_TextReplace { SearchFor = "photo", ReplaceWith = "img" }, new Rule_NumbersAdd());

            var (preview, printed) = CommandSteps.Run(new[] { files.Path, rules });

            Assert.Equal(new[] { "01 - img_a.txt", "02 - img_b.txt", "03 - img_c.jpg" }, files.Names());
            // Sorted, the previewed new names equal the names now on disk, so each preview was
            // carried out as shown.
            Assert.Equal(preview.Select(p => p.To).OrderBy(n => n), files.Names());
            // One printed line per job, in preview order, shows that RenamedFile fires once for
            // each job, in job order.
            Assert.Equal(preview.Select(p => "\tfrom '" + p.From + "' to '" + p.To + "'."), printed);
        }

        /// <summary>
        /// The filter takes patterns separated by "|", so a.jpg is skipped. Without /DEPTH (-1) the
        /// scan stays in the root, so sub/d.txt keeps its name. /DEPTH:1 reaches d.txt but still
        /// renames files only, so the folder sub keeps its name. /DIRECTORIES renames only the
        /// folder, to x_sub, and leaves every file as it was.
        /// </summary>
        [Theory]
        [InlineData("/FILTER:*.txt|*.md", new[] { "a.jpg", "x_b.txt", "x_c.md", "sub" }, new[] { "d.txt" })]
        [InlineData("/DEPTH:1", new[] { "x_a.jpg", "x_b.txt", "x_c.md", "sub" }, new[] { "x_d.txt" })]
        [InlineData("/DIRECTORIES", new[] { "a.jpg", "b.txt", "c.md", "x_sub" }, null)]
        public void Rename_FilterDepthAndDirectoriesChooseWhatIsRenamed(string option, string[] expectedRoot, string[] expectedSub)
        {
            using TempFolder files = new TempFolder().With("a.jpg", "b.txt", "c.md", "sub/d.txt");
            using TempFolder ruleFolder = new TempFolder();
            string rules = SaveRules(ruleFolder, new Rule_TextAdd { Text = "x_" });

            CommandSteps.Run(new[] { files.Path, rules, option });

            Assert.Equal(expectedRoot.OrderBy(n => n, StringComparer.Ordinal), files.Names());
            // A null expectedSub marks the case in which the folder itself was renamed, so its
            // contents are read under x_sub.
            Assert.Equal(expectedSub ?? new[] { "d.txt" }, files.Names(expectedSub == null ? "x_sub" : "sub"));
        }

        [Fact]
        public void Scan_WithoutLongPaths_StopsAtTheTargetDepth()
        {
            using TempFolder files = new TempFolder().With("a.txt", "sub/b.txt", "sub/deep/c.txt");
            foreach ((int depth, string[] expected) in new[] { (-1, new[] { "a.txt" }), (1, new[] { "a.txt", "b.txt" }) })
            {
                Session session = new Session(false);
                session.PhysicalFiles.SubDirectoryDepth = depth;
                session.PhysicalFiles.RootDirectory = files.Path;
                // The scan runs on the calling thread, so RenameFiles can be read straight after
                // it. Depth -1 lists only a.txt; depth 1 adds sub/b.txt but not sub/deep/c.txt.
                session.PhysicalRefreshDirect();

                Assert.Equal(expected, Enumerable.Range(0, session.RenameFiles.Count).Select(i => session.RenameFiles[i].CurrentName).OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void Preview_ResolvedConflictsShowTheirSuffix()
        {
            using TempFolder files = new TempFolder().With("a.txt", "b.txt");
            Session session = new Session(true);
            session.RuleSet = RenamingRules.CreateNew();
            // With the default part, the pattern matches the name without its extension, so "a"
            // and "b" both become "same" and keep ".txt". Resolving then places _v1 and _v2 before
            // the extension.
            session.RuleSet.Rules.Add(new Rule_TextReplace { SearchFor = "^[ab]$", ReplaceWith = "same", SearchType = SearchOptions.RegularExpression });
            session.ResolveConflicts = true;
            session.PhysicalFiles.RootDirectory = files.Path;
            session.PhysicalRefreshDirect();
            session.ApplyRulesDirect();

            Assert.Equal(new[] { "same_v1.txt", "same_v2.txt" }, Enumerable.Range(0, session.RenameFiles.Count).Select(i => session.RenameFiles[i].NewName).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Theory]
        [InlineData("")]
        [InlineData("/RESOLVE")]
        public void Rename_CollidingNamesAreKeptUnlessResolved(string resolve)
        {
            // a.txt and b.txt both become same.txt; c.txt becomes hidden.log, which exists but is
            // hidden by the filter.
            using TempFolder files = new TempFolder().With("a.txt", "b.txt", "c.txt", "hidden.log");
            using TempFolder ruleFolder = new TempFolder();
            string rules = SaveRules(ruleFolder, new Rule_TextReplace { SearchFor = "^[ab]\\.txt$", ReplaceWith = "same.txt", SearchType = Engine.RenameRules.Constant.SearchOptions.RegularExpression, AppliesTo = Engine.RenameRules.Constant.FileNamePart.Combined },
                new Rule_TextReplace { SearchFor = "c.txt", ReplaceWith = "hidden.log", AppliesTo = Engine.RenameRules.Constant.FileNamePart.Combined });

            var (_, printed) = CommandSteps.Run(new[] { files.Path, rules, "/FILTER:*.txt", resolve });

            // Without /RESOLVE no file is renamed and nothing is printed, not even c.txt, whose
            // only clash is with hidden.log, a file that the filter hides.
            if (resolve.Length == 0)
            {
                Assert.Empty(printed);
                Assert.Equal(new[] { "a.txt", "b.txt", "c.txt", "hidden.log" }, files.Names());
            }
            else
            {
                Assert.Equal(3, printed.Count);
                // With /RESOLVE all three renames happen. c.txt becomes hidden_v2.log, because
                // hidden.log is still on disk even though the filter leaves it out of the scan.
                Assert.Equal(new[] { "hidden.log", "hidden_v2.log", "same_v1.txt", "same_v2.txt" }, files.Names());
            }
        }

        [Fact]
        public void Rename_RollbackUndoesTheRenamesDoneWhenOneFails()
        {
            using TempFolder files = new TempFolder().With("a.txt", "b.txt", "c.txt");
            using TempFolder ruleFolder = new TempFolder();
            string rules = SaveRules(ruleFolder, new Rule_TextAdd { Text = "x_" });

            // c.txt is deleted after the preview has listed it, so its rename fails. Because of
            // /ROLLBACK, the renames already done to a.txt and b.txt are then reversed.
            CommandSteps.Run(new[] { files.Path, rules, "/ROLLBACK" }, session => File.Delete(files.Combine("c.txt")));

            Assert.Equal(new[] { "a.txt", "b.txt" }, files.Names());
        }
    }
}
