/*
 * Builds the window from its XAML, then sets a new MainViewModel as the DataContext for its
 * bindings.
 */
using System.Windows;
using UXTaskManager.ViewModel;

namespace UXTaskManager
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            DataContext = new MainViewModel();
        }
    }
}
