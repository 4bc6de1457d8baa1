/*
 * Supplies the colour schemes used by the text grid and applies the user's chosen theme.
 * ApplyCurrentTheme reads the accent and colour mode from user settings, sets DarkMode and then
 * calls ApplyTheme. Scheme and SchemeExtras are created lazily on first read, so Scheme reflects
 * the DarkMode value at that moment. The two CreateColorSchema overloads build a fresh scheme from
 * the current theme colours on each call; they differ only in how the type-hint colour is chosen.
 */
using FileWrangler.WPFGUI.Visuals;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme;
using WelmeLio.Core.WPFGUI.Theming.ColorScheme.Macro;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme.Macro;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.Services;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.WPFGUI.Theming.Constant;

namespace FileWrangler.WPFGUI.Services
{
    public class FileWranglerAppVisualService : AppVisualService
    {
        public FileWranglerAppVisualService() : base()
        {

        }


        private GridScheme? _gridScheme = null;
        public GridScheme Scheme
        {
            get
            {
                // The scheme is chosen once from DarkMode. A later change of DarkMode does not
                // rebuild it unless a derived class assigns a new scheme through the protected
                // setter.
                if (_gridScheme == null)
                    _gridScheme = DarkMode ? SchemaFactory.CreateDefaultDark() : SchemaFactory.CreateDefaultLight();

                return _gridScheme;
            }
            protected set
            {
                _gridScheme = value;
            }
        }

        private GridSchemeExtras? _gridSchemeExtras = null;

        public GridSchemeExtras SchemeExtras
        {
            get
            {
                if (_gridSchemeExtras == null)
                    _gridSchemeExtras = GridSchemeExtras.CreateSchema();

                return _gridSchemeExtras;
            }
        }

        /// <summary>
        /// The type-hint colour is the accent colour with its hue shifted by colorLineAlt, so the
        /// hint follows whatever accent the theme uses.
        /// </summary>
        public GridScheme CreateColorSchema(double colorLineAlt)
        {
            SchemaFactory schemaFactory = new SchemaFactory();
            schemaFactory.DarkMode = DarkMode;
            // GetThemeColor yields a nullable colour. When a resource is missing, the fallbacks
            // are a white background, a black foreground and a dark olive green accent.
            schemaFactory.ColorBack = GetThemeColor("Background").GetValueOrDefault(Colors.White);
            schemaFactory.ColorFore = GetThemeColor("Foreground").GetValueOrDefault(Colors.Black);
            schemaFactory.ColorAccent = GetThemeColor("AccentBase").GetValueOrDefault(Colors.DarkOliveGreen);
            schemaFactory.ColorTypeHint = ColorHelper.ShiftHue(schemaFactory.ColorAccent, colorLineAlt);

            GridScheme scheme = schemaFactory.CreateScheme();

            return scheme;
        }

        /// <summary>
        /// Works like the other overload, except that the given colour is used directly as the
        /// type-hint colour instead of being derived from the accent.
        /// </summary>
        public GridScheme CreateColorSchema(Color colorLineAlt)
        {
            SchemaFactory schemaFactory = new SchemaFactory();
            schemaFactory.DarkMode = DarkMode;
            schemaFactory.ColorBack = GetThemeColor("Background").GetValueOrDefault(Colors.White);
            schemaFactory.ColorFore = GetThemeColor("Foreground").GetValueOrDefault(Colors.Black);
            schemaFactory.ColorAccent = GetThemeColor("AccentBase").GetValueOrDefault(Colors.DarkOliveGreen);
            schemaFactory.ColorTypeHint = colorLineAlt;
            schemaFactory.ColorTypeHint = colorLineAlt;

            GridScheme scheme = schemaFactory.CreateScheme();

            return scheme;
        }

        public override void ApplyCurrentTheme()
        {
            IAppFacilitiesService appFacilities =
                ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

            // The accent defaults to Blue when no setting is stored.
            AccentName = appFacilities.UserSettings.GetValue<string>("Appearance/ColorTheme", "Blue");

            switch (appFacilities.UserSettings.GetValue<ColorMode>("Appearance/ColorMode", ColorMode.Normal))
            {
                case ColorMode.Normal:
                    // Normal follows Windows: dark mode is on when the Windows theme is not light.
                    DarkMode = !IsWindowsThemeLight();
                    break;
                case ColorMode.Light:
                    DarkMode = false;
                    break;
                case ColorMode.Dark:
                    DarkMode = true;
                    break;
            }

            // Runs after AccentName and DarkMode are set, so the theme is applied with the new
            // values. A ColorMode outside the three cases leaves DarkMode as it was.
            ApplyTheme();
        }
    }
}
