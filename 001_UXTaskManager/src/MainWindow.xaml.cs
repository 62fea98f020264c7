/*
 * Shows the main window and sets its data context to a new MainViewModel, which supplies all its
 * bindings.
 */
using System.Windows;
using UXTaskManager.ViewModel;

namespace UXTaskManager
{
    /// <summary>
    /// Interaction logic for MainView.xaml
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
