/*
 * Supplies the root names and the default path templates, whose placeholders have the form
 * {Root.Property}. For example, MakeDirectoryTemplateOutput("csv") gives
 * "{Source.Location}\{Source.Name}-out.csv", with a backslash as the fixed separator.
 */
namespace FileWrangler.Engine.Scripting.Token.Constant
{
    public static class TokenName
    {
        public const string RootSource = "Source";
        public const string RootTarget = "Target";

        public static string MakeDirectoryTemplateOutput(string fileExtension)
        {
            return "{Source.Location}\\{Source.Name}-out." + fileExtension;
        }

        public static string MakeDirectoryTemplateLog(string fileExtension)
        {
            return "{Source.Location}\\{Source.Name}-{Target.FormatId}." + fileExtension;
        }

        public static string MakeTableTemplate()
        {
            return "{Source.Name}";
        }
    }
}
