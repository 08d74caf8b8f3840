using System.Windows;

namespace SView
{
    public partial class App : Application
    {
    }
}
