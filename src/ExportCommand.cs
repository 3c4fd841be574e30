using System.Windows.Threading;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    /// <summary>
    /// Runs an export for the export window and reports the result on its dispatcher.
    /// </summary>
    public class ExportCommand
    {
        private ExportWindowViewModel viewModel;
        private Dispatcher dispatcher;
        private Export export;

        public ExportCommand(ExportWindowViewModel viewModel, Dispatcher dispatcher, Export export, string server, string port)
        {
            this.viewModel = viewModel;
            this.dispatcher = dispatcher;
            this.export = export;
        }

        /// <summary>
        /// Returns only when the export has ended. An exception is left to the caller, which logs
        /// and shows it.
        /// </summary>
        public void Execute(object parameter)
        {
            this.dispatcher.Invoke(() => this.viewModel.Exporting = true);
            this.export.DoExport();
            this.dispatcher.Invoke(() => MessageDialog.ShowMessageDialog("Export erfolgreich abgeschlossen", MessageDialog.ModeOk));
        }
    }
}
