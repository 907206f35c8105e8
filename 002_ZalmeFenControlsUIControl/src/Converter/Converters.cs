using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ZalmeFen.Controls.UIControl.Lighter;

namespace ZalmeFen.Controls.UIControl.Converter
{
    /// <summary>
    /// Page figures: with parameter 0 the number is shown as it is; with parameter n a count of
    /// items is shown as the number of pages of n items.
    /// </summary>
    public class IntMidConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int number = System.Convert.ToInt32(value);
            int perPage = int.Parse(parameter?.ToString().Trim() ?? "0", CultureInfo.InvariantCulture);
            return (perPage == 0 ? number : (number + perPage - 1) / perPage).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A light channel as its number followed by the parameter text.
    /// </summary>
    public class RemainderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is LightChannel channel ? channel.ChannelID + (parameter as string ?? "") : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A light channel's on state as a colour: green when on, grey when off.
    /// </summary>
    public class LighterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Brushes.LimeGreen : Brushes.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A log type entry as its text; a log level as its name.
    /// </summary>
    public class LogTypeToStringValue : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ViewModel.LogTypeModel model ? model.Context : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// A light intensity must be a whole number from Min to Max.
    /// </summary>
    public class LightValidationRule : ValidationRule
    {
        public int Min { get; set; }

        public int Max { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!int.TryParse(value?.ToString(), NumberStyles.Integer, cultureInfo, out int number))
                return new ValidationResult(false, "Not a whole number");
            if (number < Min || number > Max)
                return new ValidationResult(false, $"Out of range {Min}-{Max}");
            return ValidationResult.ValidResult;
        }
    }
}
