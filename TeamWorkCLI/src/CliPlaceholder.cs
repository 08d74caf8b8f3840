/*
 * Declares an empty class whose constructor does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeamWorkCLI
{
    public class CliPlaceholder
    {
        public CliPlaceholder()
        { 
        }
    }
}
