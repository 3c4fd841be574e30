/*
 * Code-behind for the export window. The constructor creates an ExportWindowViewModel and makes it
 * the binding source. Each button click calls one view model method with no arguments. The list
 * box selection handler keeps the view model's ChosenTerminalList in step with what the user has
 * selected.
 */
using System.Windows;
using System.Windows.Controls;
using IXSALIA.Industrial.Timemaster.Common;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    /// <summary>
    /// Interaction logic for ExportWindow.xaml
    /// </summary>
    public partial class ExportWindow : Window
    {
        private ExportWindowViewModel viewModel;

        public ExportWindow()
        {
            InitializeComponent();
            // The view model must exist before it becomes the DataContext, so that the XAML
            // bindings resolve against it from the start.
            this.viewModel = new ExportWindowViewModel();
            DataContext = this.viewModel;
        }

        private void ButtonConnect_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Connect();
        }

        /// <summary>
        /// The only place that fills ChosenTerminalList.
        /// </summary>
        private void ListBoxTerminals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Removed items are taken out before added ones. The typed foreach casts every item,
            // so the list box must hold only DeviceTerminalIDItem objects, or it throws
            // InvalidCastException.
            foreach (DeviceTerminalIDItem item in e.RemovedItems)
            {
                this.viewModel.ChosenTerminalList.Remove(item);
            }
            foreach (DeviceTerminalIDItem item in e.AddedItems)
            {
                this.viewModel.ChosenTerminalList.Add(item);
            }
        }

        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.RefreshDriveList();
        }

        private void ButtonExport_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Export();
        }

        private void ButtonImport_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Import();
        }
    }
}
