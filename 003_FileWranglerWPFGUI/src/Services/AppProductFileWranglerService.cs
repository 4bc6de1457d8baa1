/*
 * Describes the application to the boot layer: its startup mode, portable support, product and
 * licence codes, and the text shown in the About box.
 */
using WelmeLio.ApplicationCore.Boot.Services;
using System;
using System.Linq;
using System.Text;

namespace FileWrangler.WPFGUI.Services
{
    public class AppProductFileWranglerService : AppProductService
    {
        public override StartupType StartupMode => StartupType.Region;

        public override bool AllowPortable => true;

        public override string ProductCode => "FILE-WRNG";

        /// <summary>
        /// A new array is returned on each read.
        /// </summary>
        public override string[] AlternativeProductCodes => new[] { "RENAM" };

        /// <summary>
        /// The required roles are given as one comma-separated string.
        /// </summary>
        public override string LicenseRolesRequired => "PRO_FULL,LITE";

        public override string GetAboutText()
        {
            // The text is built as WPF inline markup (Span, Hyperlink, LineBreak). The <%...%>
            // placeholders are returned as they are and are not filled in here.
            var sbAbout = new StringBuilder();

            sbAbout.Append("<Span FontFamily=\"Verdana\" FontSize=\"14\">");
            sbAbout.Append("Thank you for using <Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink>; we hope that it will be useful to you.");
            sbAbout.Append("<LineBreak/><LineBreak/>");
            sbAbout.Append("<Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink> has been designed to be simple and efficient to use, but if you have any suggestions or other feedback please feel free to contact us by visiting the <Hyperlink NavigateUri=\"<%FeedbackURL%>\">website</Hyperlink>, or clicking the feedback link.");
            sbAbout.Append("<LineBreak/><LineBreak/>");
            sbAbout.Append("To check for updates please visit <Hyperlink NavigateUri=\"<%CompanyURL%>\"><%CompanyName%></Hyperlink>.");
            sbAbout.Append("</Span>");

            return sbAbout.ToString();
        }
    }
}
