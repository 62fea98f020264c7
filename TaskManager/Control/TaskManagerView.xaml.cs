using System.Windows.Controls;

namespace TaskManager.Control
{
    /// <summary>
    /// Lists a TaskManagerViewModel's tasks.
    /// </summary>
    public partial class TaskManagerView : UserControl
    {
        public TaskManagerView()
        {
            InitializeComponent();
        }
    }
}
