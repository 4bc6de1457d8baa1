/*
 * Each test drives a Session built with a Background processor: it sets the rule set and root
 * folder, then waits on events or polls the preview, because scanning and applying rules run off
 * the test thread. The first test waits for a rule pass that ends after the scan has ended, then
 * renames through the returned tracker. The second test removes a rule by index and undoes the
 * removal, checking the preview, each rule's Index and the removed rule's Parent.
 */
namespace FileWrangler.Tests
{
    using System;
    using System.Threading;
    using FileWrangler.Engine.Operation;
    using FileWrangler.Engine.RenameRules;
    using FileWrangler.Engine.RenameRules.Rules;
    using FileWrangler.Engine.RenameRules.Rules.Interface;
    using FileWrangler.Engine.RenameRules.Rules.Operation;
    using WelmeLio.Core.Architecture;
    using WelmeLio.Core.Architecture.Interface;
    using Xunit;

    /// <summary>
    /// A session with a background processor, as the GUI drives it.
    /// </summary>
    public class BackgroundSessionTests
    {
        [Fact]
        public void Session_ScansAppliesAndRenamesInTheBackground()
        {
            using TempFolder files = new TempFolder().With("a.txt", "b.txt");
            Background background = new Background();
            Session session = new Session(background, true);
            // The apply-end handler signals only after a refresh has ended, so a rule pass that
            // finishes before the files are listed does not release the wait; such a pass can
            // follow setting RuleSet ahead of RootDirectory.
            bool refreshed = false;
            int reported = 0;
            ManualResetEventSlim applied = new ManualResetEventSlim();
            // Each RefreshFile raise is counted, and the two-file folder is expected to give
            // exactly 2.
            session.RefreshFile += (sender, e) => reported++;
            session.FileRefreshEnd += (sender, e) => refreshed = true;
            session.RulesApplyNamesEnd += (sender, e) =>
            {
                if (refreshed)
                {
                    applied.Set();
                }
            };

            session.RuleSet = RenamingRules.CreateNew(true);
            session.RuleSet.Rules.Add(new Rule_TextAdd { Text = "x_" });
            // The test makes no refresh call, so it relies on setting RootDirectory to start the
            // background scan and the rule pass after it.
            session.PhysicalFiles.RootDirectory = files.Path;

            // The 20-second limit keeps a stalled worker from hanging the run: Wait gives false
            // and the assertion fails.
            Assert.True(applied.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(2, reported);
            ITracker tracker = session.StartRename(session.GetRenameJobList(), false);
            // The renames run in the background, so the test polls the tracker until it is no
            // longer active before reading the folder.
            Assert.True(SpinWait.SpinUntil(() => !tracker.IsActive(), TimeSpan.FromSeconds(20)));
            Assert.Equal(new[] { "x_a.txt", "x_b.txt" }, files.Names());
        }

        [Fact]
        public void Session_RemovingARuleAtAnIndex_ReappliesWithoutIt_AndItsUndoBringsItBack()
        {
            using TempFolder files = new TempFolder().With("a.txt");
            Background background = new Background();
            Session session = new Session(background, true);
            session.RuleSet = RenamingRules.CreateNew(true);
            FileWranglerule first = new Rule_TextAdd { Text = "x_" };
            FileWranglerule second = new Rule_TextAdd { Text = "y_" };
            session.RuleSet.Rules.Add(first);
            session.RuleSet.Rules.Add(second);
            session.PhysicalFiles.RootDirectory = files.Path;
            // The background reapply updates RenameFiles later, so each check polls until the
            // single row shows the expected new name or 20 seconds pass.
            Func<string, bool> previews = name => SpinWait.SpinUntil(() => session.RenameFiles.Count == 1 && session.RenameFiles[0].NewName == name, TimeSpan.FromSeconds(20));
            // Rules apply in list order: "x_" first makes x_a.txt, then "y_" makes y_x_a.txt;
            // Index counts from 1, so the second rule is 2.
            Assert.True(previews("y_x_a.txt"));
            Assert.Equal(2, second.Index);

            // Removing the first rule shifts the second to Index 1, detaches the removed rule
            // (Parent becomes null) and triggers a reapply.
            session.RuleSet.Rules.RemoveAt(0);

            Assert.True(previews("y_a.txt"));
            Assert.Equal(1, second.Index);
            Assert.Null(((IRenamingRuleElement)first).Parent);
            // The undo puts the removed rule back ahead of the other, so the preview returns to
            // y_x_a.txt and the second rule to Index 2.
            session.RuleSet.UndoBroker.UndoStack.Undo();
            Assert.True(previews("y_x_a.txt"));
            Assert.Equal(2, second.Index);
        }
    }
}
