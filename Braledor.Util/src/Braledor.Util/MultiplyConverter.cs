using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Braledor.Util
{
    /// <summary>
    /// The static field is per closed generic type, so each T gets its own single instance, built
    /// once through T's parameterless constructor.
    /// </summary>
    public abstract class MultipleConverterMarkupExtension<T> : MarkupExtension, IMultiValueConverter
        where T : class, new()
    {
        /// <summary>
        /// A static instance for this converter if needed in code
        /// </summary>
        private static Lazy<T> _converter = new Lazy<T>(() => new T());

        /// <summary>
        /// What is returned when the markup extension is used in XAML
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every XAML use receives this shared T, not the extension object XAML created, so any
            // state on that object never reaches the converter.
            return _converter.Value;
        }

        /// <summary>
        /// Conversion function must be overridden by the child class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public abstract object Convert(object[] value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture);


        /// <summary>
        /// Back conversion function must be overridden by the child class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public abstract object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture);
    }
}
