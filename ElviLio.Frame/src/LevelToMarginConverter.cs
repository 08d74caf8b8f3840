using System;
using System.Windows;
using System.Windows.Data;

namespace ElviLio.Frame
{
    /// <summary>
    ///   Converts a hierarchical level into a <c>Thickness</c> instance.
    /// </summary>
    public class LevelToMarginConverter : IValueConverter
    {
        // amount of pixels per indent level
        private const double c_IndentSize = 2.0;

        /// <summary>
        ///   Gets a <c>Thickness</c> instance for a given hierarchical level.
        /// </summary>
        /// <param name = "o">The hierarchical level as a <c>int</c> value.</param>
        /// <param name = "type"></param>
        /// <param name = "parameter"></param>
        /// <param name = "culture"></param>
        /// <returns></returns>
        public object Convert( object o, Type type, object parameter, System.Globalization.CultureInfo culture )
        {
            // The left margin grows by 2 pixels per level, so level 3 gives 6; the right margin is
            // fixed at 5. A value that is not an int throws.
            return new Thickness( ( (int)o ) * c_IndentSize, 0, 5, 0 );
        }

        /// <summary>
        /// Back覆盖方法
        /// </summary>
        /// <param name="o"></param>
        /// <param name="type"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack( object o, Type type, object parameter, System.Globalization.CultureInfo culture )
        {
            // Conversion is one way only; a margin cannot be turned back into a level.
            throw new NotSupportedException();
        }
    }
}
