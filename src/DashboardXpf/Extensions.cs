/*
 * Extension methods that convert dashboard model values into their WPF counterparts: enums,
 * alignments, stretch modes, fonts and chart series types.
 */
namespace DevExpress.DashboardXpf {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using DevExpress.DashboardCommon;
    using DevExpress.DashboardCommon.ViewModel;

    public static class Extensions {
        public static TTarget ToEnum<TSource, TTarget>(this TSource source) {
            // The conversion matches by member name, not numeric value. A value with no name in
            // TSource makes Enum.GetName return null and Parse throw, and a name missing from
            // TTarget makes Parse throw ArgumentException.
            return (TTarget)Enum.Parse(typeof(TTarget), Enum.GetName(typeof(TSource), source));
        }
        public static Orientation ToOrientation(this DashboardLayoutGroupOrientation orientation) {
            if (orientation == DashboardLayoutGroupOrientation.Horizontal)
                return Orientation.Horizontal;
            // Any value other than Horizontal maps to Vertical.
            return Orientation.Vertical;
        }
        public static HorizontalAlignment ToHorizontalAlignment(this ImageHorizontalAlignment alignment) {
            switch (alignment) {
                case ImageHorizontalAlignment.Center:
                    return HorizontalAlignment.Center;
                case ImageHorizontalAlignment.Left:
                    return HorizontalAlignment.Left;
                case ImageHorizontalAlignment.Right:
                    return HorizontalAlignment.Right;
                default:
                    // Values not listed here map to Stretch.
                    return HorizontalAlignment.Stretch;
            }
        }
        public static VerticalAlignment ToVerticalAlignment(this ImageVerticalAlignment alignment) {
            switch (alignment) {
                case ImageVerticalAlignment.Bottom:
                    return VerticalAlignment.Bottom;
                case ImageVerticalAlignment.Center:
                    return VerticalAlignment.Center;
                case ImageVerticalAlignment.Top:
                    return VerticalAlignment.Top;
                default:
                    return VerticalAlignment.Stretch;
            }
        }
        public static Stretch ToStretch(this ImageSizeMode sizeMode) {
            switch (sizeMode) {
                case ImageSizeMode.Clip:
                    return Stretch.None;
                case ImageSizeMode.Zoom:
                    return Stretch.Uniform;
                case ImageSizeMode.Stretch:
                    return Stretch.Fill;
                case ImageSizeMode.Squeeze:
                    // Zoom and Squeeze both map to Uniform; a value not listed here throws.
                    return Stretch.Uniform;
                default:
                    throw new NotSupportedException("sizeMode");
            }
        }
        public static System.Windows.Media.Typeface ToTypeface(this System.Drawing.Font font) {
            FontFamily fontFamily = new FontFamily(font.Name);
            // Only the family, italic and bold carry over; the stretch is always Normal.
            return new System.Windows.Media.Typeface(fontFamily, font.Italic ? FontStyles.Italic : FontStyles.Normal, font.Bold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
        }
        public static double ToFontSize(this System.Drawing.Font font) {
            // Converts points (1/72 inch) to WPF units (1/96 inch), so a 9 pt font becomes 12.
            return font.Size * 96F / 72D;
        }
        public static ChartSeriesType ToChartSeriesType(this ChartSeriesViewModelType seriesType) {
            var seriesName = Enum.GetName(typeof(ChartSeriesViewModelType), seriesType);
            ChartSeriesType result;
            // When the name has no match, TryParse leaves result at the enum's zero value, and
            // that is what is returned.
            Enum.TryParse(seriesName, out result);
            return result;    
        }
    }
}
