/*
 * Defines the module's branding colours as hex strings and its text sizes, and turns three of
 * those colours into WPF brushes. Each brush is built on first read and cached in a static field,
 * so later reads return the same instance.
 */
using System.Windows.Media;

namespace UniteAudioCameraHubModule.Constants
{
    public static class BrandingConstants
    {
        private static BrushConverter converter = new BrushConverter();

        public const string ForeGroundColor = "#8A1414";
        public const string BackGroundColor = "#FFFFFF";
        public const string BackGroundColorLight = "#CE9C9C";
        public const string GreyLight = "#B1BABF";
        public const string GreyDark = "#53565A";

        private static Brush _textBrush = null;
        public static Brush TextBrush
        {
            // The ?? check runs ConvertFromString only while the field is null; the parsed brush
            // is then stored and reused.
            get => _textBrush ?? (_textBrush = (Brush)converter.ConvertFromString(ForeGroundColor));
        }

        private static Brush _bgBrush = null;
        public static Brush BackgroundBrush
        {
            get => _bgBrush ?? (_bgBrush = (Brush) converter.ConvertFromString(BackGroundColor));
        }

        private static Brush _lightBgBrush = null;
        public static Brush LightBackgroundBrush
        {
            get => _lightBgBrush ?? (_lightBgBrush = (Brush)converter.ConvertFromString(BackGroundColorLight));
        }

        public const double TitleTextSize = 15.0;

        public const double TextSize = 13.0;
    }
}
