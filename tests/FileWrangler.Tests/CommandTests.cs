/*
 * Runs the command program's entry point on two files and a saved rule set with no licence
 * present, capturing console output, and expects the refusal messages, no completion message and
 * both file names unchanged.
 */
namespace FileWrangler.Tests
{
    using System;
    using System.IO;
    using FileWrangler.Command.Services;
    using FileWrangler.Engine.RenameRules.Rules.Operation;
    using Xunit;

    public class CommandTests
    {
        [Fact]
        public void Main_WithoutLicence_ReportsRefusalAndRenamesNothing()
        {
            using TempFolder files = new TempFolder().With("a.txt", "b.txt");
            using TempFolder ruleFolder = new TempFolder();
            string rules = CommandRenameTests.SaveRules(ruleFolder, new Rule_TextAdd { Text = "new_" });

            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // The entry point is static, hence the null target, and its string[] argument must
                // be wrapped in an object[] to count as one parameter.
                typeof(AppProductFileWranglerService).Assembly.EntryPoint.Invoke(null, new object[] { new[] { files.Path, rules } });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Checking license...", output.ToString());
            Assert.Contains("No license detected", output.ToString());
            Assert.DoesNotContain("Complete", output.ToString());
            Assert.Equal(new[] { "a.txt", "b.txt" }, files.Names());
        }
    }
}
