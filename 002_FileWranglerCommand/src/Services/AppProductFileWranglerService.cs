namespace FileWrangler.Command.Services
{
    using System;
    using System.Text;
    using WelmeLio.ApplicationCore.Boot.Services;

    /// <summary>
    /// App Product File Wrangler service
    /// </summary>
    public class AppProductFileWranglerService : AppProductService
    {
        /// <summary>
        /// Gets a value indicating what kind of application startup to use.
        /// </summary>
        public override StartupType StartupMode
        {
            // Direct startup matches the Direct-suffixed calls the command tool makes, such as the
            // license check, refresh and rule application.
            get
            {
                return StartupType.Direct;
            }
        }

        /// <summary>
        /// Gets the product code
        /// </summary>
        public override string ProductCode
        {
            get
            {
                return "FILE-WRNG";
            }
        }

        /// <summary>
        /// Gets a value indicating which could be alternative product codes.
        /// </summary>
        public override string[] AlternativeProductCodes
        {
            // Licenses issued under this alternative code are accepted as well as ProductCode.
            get
            {
                return new string[] { "RENAM" };
            }
        }

        /// <summary>
        /// Gets a value indicating what license role(s) (multiple roles have
        /// a comma delimiter) that this product requires.
        /// </summary>
        public override string LicenseRolesRequired
        {
            // A single role is required; more than one would be written with a comma between them.
            get
            {
                return "PRO_FULL";
            }
        }

        /// <summary>
        /// Gets the formated about string.
        /// </summary>
        /// <returns>The about text for this product.</returns>
        public override string GetAboutText()
        {
            StringBuilder text = new StringBuilder();
            text.Append("<Span FontFamily=\"Verdana\" FontSize=\"14\">");
            text.Append("Thank you for using <Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink>. ");
            text.Append("Feel free to use it as you wish; we hope that it will be useful to you.");
            text.Append("<LineBreak/><LineBreak/>");

            text.Append("<Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink> has been designed to be simple and ");
            text.Append("efficient to use, but if you have any suggestions or other feedback please feel free to contact us by visiting ");
            text.Append("the <Hyperlink NavigateUri=\"<%FeedbackURL%>\">website</Hyperlink>, or clicking the feedback link.");
            text.Append("<LineBreak/><LineBreak/>");

            text.Append("To check for updates please visit <Hyperlink NavigateUri=\"<%CompanyURL%>\"><%CompanyName%></Hyperlink>.");
            text.Append("</Span>");

            return text.ToString();
        }
    }
}
