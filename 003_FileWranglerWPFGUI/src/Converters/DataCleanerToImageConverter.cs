/*
 * Turns a rename rule, or an array of them, into an icon for WPF bindings. Convert picks a
 * resource key stem from the rule's runtime type through the lazily built Mappers table, or a
 * fixed key for arrays of several rules. It then appends a size suffix chosen by SmallIcon and
 * fetches the image from the application resources. Only the conversion from rule to image is
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using System.Windows.Markup;

namespace FileWrangler.WPFGUI.Converters
{
    /// <summary>
    /// Binds the images against the rule type
    /// </summary>
    [ValueConversion(typeof(Engine.RenameRules.Rules.FileWranglerule), typeof(ImageSource))]
    public class DataCleanerToImageConverter : System.Windows.Data.IValueConverter
    {
        #region Data
        /// <summary>
        /// Stays null until Mappers is first read; each converter instance builds and keeps its own
        /// table.
        /// </summary>
        Dictionary<Type, String> _dictMappers = null;
        #endregion

        #region Properties
        private Dictionary<Type, String> Mappers
        {
            get
            {
                // Build the mappers once per app instance and then cache before using
                if (_dictMappers == null)
                {
                    // Keys are exact runtime types, so a subclass of a listed rule finds no entry
                    // and gets no icon.
                    _dictMappers = new Dictionary<Type, String>();
                    // Values are key stems without a size; Convert adds -small or -large.
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_ChangeExtension)] = "folder-move-2-filled";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_PathNameAdd)] = "folder-compare-filled";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextAdd)] = "text-add-filled";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextAddRandom)] = "text-magic-wand";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextPad)] = "text-text-box";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextRemove)] = "text-eraser";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextReplace)] = "replace";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextReverse)] = "text-right-to-left";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_SpaceAdd)] = "using-namespace-filled-add-filled";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_SpaceRemove)] = "using-namespace-filled-eraser";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_NumbersAdd)] = "list-numbers-add-filled";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_NumbersRemove)] = "list-numbers-eraser";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_NumbersReplace)] = "list-numbers-update";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_DateTimeAdd)] = "type-date-add-filled";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_DateTimeReplace)] = "type-date-update";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_ChangeCase)] = "character-change-case-small";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_SplitName)] = "text-arrow-left-right";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_HTMLEncode)] = "file-html";
                    _dictMappers[typeof(Engine.RenameRules.Rules.Operation.Rule_TextReplaceBulk)] = "replace-find";
                }
                return _dictMappers;
            }
        }

        /// <summary>
        /// Chooses the suffix added to the key; true unless XAML or code sets it otherwise after
        /// construction.
        /// </summary>
        public bool SmallIcon { get; set; }
#endregion

        #region Methods
        public DataCleanerToImageConverter()
        {
            // Default to small icons
            SmallIcon = true;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null, and is returned as null, whenever no key survives to the lookup below.
            ImageSource imgMatch = null;

            // Key into the images
            string strImageLookup = "button-info";

            // Locate the document type
            if (value is Engine.RenameRules.Rules.FileWranglerule)
            {
                // Based on the document engine - Return the lookup item
                Type typDocument = value.GetType();

                // Get image key
                Mappers.TryGetValue(typDocument, out strImageLookup);
            }
            // Check a list of elements
            else if (value is Engine.RenameRules.Rules.FileWranglerule[])
            {
                // An empty array matches neither branch below and keeps the button-info default.
                var arrCleaners = value as Engine.RenameRules.Rules.FileWranglerule[];

                // If we only have 1 document our image should be that mapping
                if (arrCleaners.Length == 1)
                {
                    Type typDocument = arrCleaners[0].GetType();
                    // TryGetValue sets the key to null for an unmapped type, replacing
                    // button-info, so an unmapped rule yields no image rather than the info icon;
                    // the single-rule branch above behaves the same way.
                    Mappers.TryGetValue(typDocument, out strImageLookup);
                }
                // Otherwise we are showing multiple images
                else if (arrCleaners.Length > 1)
                {
                    // Several rules share one generic key whatever their types, for example two
                    // rules give views-small.
                    strImageLookup = "views";
                }
            }

            // Build image key
            if (!String.IsNullOrEmpty(strImageLookup))
            {
                // Example: a Rule_TextAdd with SmallIcon true gives text-add-filled-small, and
                // with it false text-add-filled-large; FindResource below throws if no resource
                // has the built key.
                if (this.SmallIcon)
                    strImageLookup += "-small";
                else
                    strImageLookup += "-large";

                // Get the image
                imgMatch = (ImageSource)Application.Current.FindResource(strImageLookup);
            }

            // Return the image
            return imgMatch;
        }

        /// <summary>
        /// Only Convert is usable, so bindings that use this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
