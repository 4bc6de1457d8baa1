/*
 * Holds the extra grid color used for long text, loaded once from the application's resources and
 * copyable into a new instance.
 */
using System.Windows;
using System.Windows.Media;
using WelmeLio.Core.TextTable.FormattingRule;
using WelmeLio.Core.TextTable.FormattingRule.Rule;
using WelmeLio.Core.TextTable.Parse;
using WelmeLio.Core.TextTable.Parse.Term;
using WelmeLio.Core.WPFGUI.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.Renderer;

namespace FileWrangler.WPFGUI.Visuals
{
    public class GridSchemeExtras
    {
        #region Fields (2)

        /// <summary>
        /// Defaults to the zero Color until CreateSchema or the setter assigns it.
        /// </summary>
        private Color _textColorLong;

        #endregion Fields

        #region Constructors (2)

        public GridSchemeExtras()
        {
        }

        /// <summary>
        /// Copies the color field directly, so the new instance starts with the same long-text
        /// color.
        /// </summary>
        public GridSchemeExtras(GridSchemeExtras schemeCopy)
        {
            _textColorLong = schemeCopy._textColorLong;
        }

        #endregion Constructors

        #region Public Methods (1)

        public static GridSchemeExtras CreateSchema()
        {
            // Reads the "FileWrangler.Colors.Text.Long" resource typed as Color, passing Maroon as
            // the default; it needs Application.Current to exist.
            GridSchemeExtras schemeEditor = new GridSchemeExtras
            {
                _textColorLong = Application.Current.GetTypedResource<Color>(
                    "FileWrangler.Colors.Text.Long",
                    Colors.Maroon)
            };


            return schemeEditor;
        }

        #endregion Public Methods

        public Color TextColorLong
        {
            get
            {
                return _textColorLong;
            }
            set
            {
                _textColorLong = value;
            }
        }
    }
}
