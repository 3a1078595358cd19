/*
 * Value converters map an integer state from a binding to an icon key or a Color, with two
 * variants of each. Every Convert switches on states 0 to 3 and gives any other value the same
 * result as state 1. The variants with the 1 suffix differ from their base only at state 0.
 * ConvertBack always throws, so these converters serve one-way bindings only.
 */
using Plugin.Iconize;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    public class StateIntToIconKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int: null or a boxed value of another type, such as long,
            // throws InvalidCastException here before the switch is reached.
            var entry = (int)value;
            switch (entry)
            {
                case 0:
                    {
                        return IconProf.NiShading.fa_pie_chart;
                    }
                case 1:
                    {
                        return IconProf.NiShading.fa_check_circle;
                    }
                case 2:
                    {
                        return IconProf.NiShading.fa_exclamation_circle;
                    }
                case 3:
                    {
                        return IconProf.NiShading.fa_minus_circle;
                    }
                // Unknown states, e.g. 5 or -1, get the state 1 icon rather than an error.
                default:
                    return IconProf.NiShading.fa_check_circle;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Same mapping as StateIntToIconKeyConverter except at state 0, which gives ne_flow instead of
    /// fa_pie_chart.
    /// </summary>
    public class StateIntToIconKeyConverter1 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same unboxing rule as above: only a boxed int is accepted.
            var entry = (int)value;
            switch (entry)
            {
                case 0:
                    {
                        return IconProf.NiShading.ne_flow;
                    }
                case 1:
                    {
                        return IconProf.NiShading.fa_check_circle;
                    }
                case 2:
                    {
                        return IconProf.NiShading.fa_exclamation_circle;
                    }
                case 3:
                    {
                        return IconProf.NiShading.fa_minus_circle;
                    }
                default:
                    return IconProf.NiShading.fa_check_circle;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Gives an opaque Color for each state, with alpha fixed at 255; states 1 to 3 and the default
    /// match StateIntToColorConverter1.
    /// </summary>
    public class StateIntToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var entry = (int)value;
            switch (entry)
            {
                case 0:
                    {
                        return Color.FromRgba(125, 48, 157, 255);
                    }
                case 1:
                    {
                        return Color.FromRgba(98, 203, 49, 255);
                    }
                case 2:
                    {
                        return Color.FromRgba(255, 182, 6, 255);
                    }
                case 3:
                    {
                        return Color.FromRgba(231, 76, 60, 255);
                    }
                // Falls back to the state 1 colour, matching the default of the icon converters.
                default:
                    return Color.FromRgba(98, 203, 49, 255);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Differs from StateIntToColorConverter only at state 0, which gets a different colour.
    /// </summary>
    public class StateIntToColorConverter1 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var entry = (int)value;
            switch (entry)
            {
                case 0:
                    {
                        return Color.FromRgba(250, 112, 80, 255);
                    }
                case 1:
                    {
                        return Color.FromRgba(98, 203, 49, 255);
                    }
                case 2:
                    {
                        return Color.FromRgba(255, 182, 6, 255);
                    }
                case 3:
                    {
                        return Color.FromRgba(231, 76, 60, 255);
                    }
                default:
                    return Color.FromRgba(98, 203, 49, 255);
            }
        }

        /// <summary>
        /// As in every converter here, a TwoWay binding that writes back through this method gets
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
