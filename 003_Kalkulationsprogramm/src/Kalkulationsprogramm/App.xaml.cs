using System.Windows;

namespace Kalkulationsprogramm
{
    public partial class App : Application
    {
    }
}
