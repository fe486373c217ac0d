/*
 * WPF one-way binding converters: one turns a status colour name into a stoplight icon, the other
 * flattens carriage returns into commas for display.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace PelriTia
{
    public class SYTERIAStoplightImageValueTransformer : IValueConverter
    {
        /// <summary>
        /// The match is exact and case-sensitive, and the image paths are relative URIs resolved
        /// against the application's resources.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            BitmapImage returnImage;
            // A non-string value throws InvalidCastException here, while null falls through to the
            // default case.
            switch ((String)value)
            {
                case "Green":
                    returnImage = new BitmapImage(new Uri("/BrowserItemIcons/GreenStoplight.png", UriKind.Relative));
                    break;
                case "Yellow":
                    returnImage = new BitmapImage(new Uri("/BrowserItemIcons/YellowStoplight.png", UriKind.Relative));
                    break;
                case "Red":
                    returnImage = new BitmapImage(new Uri("/BrowserItemIcons/RedStoplight.png", UriKind.Relative));
                    break;
                case "Purple":
                    returnImage = new BitmapImage(new Uri("/BrowserItemIcons/MagentaCircle.png", UriKind.Relative));
                    break;
                default:
                    // Any unknown name, such as "green" or "Blue", yields an empty BitmapImage
                    // instead of null, so the binding shows nothing.
                    returnImage = new BitmapImage();
                    break;
            }

            return returnImage;

        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The icon cannot be mapped back to a name, so this converter only works in one-way
            // bindings.
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(String), typeof(double))]
    public class SYTERIANoReturnsCommaSepStringValueTransformer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only '\r' is replaced, so "a\r\nb" becomes "a,\nb" and the newline stays.
            return ((String)value).Replace('\r', ',');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back does not restore the returns; the edited text is passed through
            // unchanged.
            return value.ToString();
        }
    }
}
