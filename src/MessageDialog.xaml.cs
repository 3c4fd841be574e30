/*
 * Modal WPF message box with four button layouts. The static Show methods build a dialog, set its
 * message, mode and optional details, and block until the user answers. The Initialized handler
 * reads Mode to reveal the Cancel or Details button and to relabel the buttons for yes/no. Ok and
 * Cancel set DialogResult, which closes the window and becomes the Show method's return value. The
 * Details button toggles the details text, and the window can be dragged by an ellipse.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : Window
    {
        /// <summary>
        /// These values are stored in ModeProperty; any other integer matches no branch in
        /// Window_Initialized and leaves the buttons as for ModeOk.
        /// </summary>
        public const int ModeOk = 0;
        public const int ModeOkCancel = 1;
        public const int ModeYesNo = 2;
        public const int ModeOkWithDetails = 3;

        /// <summary>
        /// Registered as dependency properties so the XAML can bind to them; Message and Details
        /// default to empty and Mode defaults to ModeOk.
        /// </summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MessageDialog), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty DetailsProperty = DependencyProperty.Register("Details", typeof(string), typeof(MessageDialog), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(int), typeof(MessageDialog), new UIPropertyMetadata(ModeOk));

        public MessageDialog()
        {
            InitializeComponent();
            // Makes the dialog its own binding source, so bindings without an explicit source
            // resolve against Message, Details and Mode.
            DataContext = this;
        }

        public string Message
        {
            set { SetValue(MessageProperty, value); }
            get { return (string)GetValue(MessageProperty); }
        }

        public string Details
        {
            set { SetValue(DetailsProperty, value); }
            get { return (string)GetValue(DetailsProperty); }
        }

        /// <summary>
        /// 0 = ok, 1 = ok/Cancel, 2 = Ja/Nein, auch 3 möglich
        /// </summary>
        public int Mode
        {
            set { SetValue(ModeProperty, value); }
            get { return (int)GetValue(ModeProperty); }
        }

        public static bool ShowMessageDialog(string message, int mode)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.Message = message;
            dialog.Mode = mode;
            // ShowDialog returns a nullable bool: Ok gives true, Cancel gives false, and closing
            // the window any other way also yields false.
            return dialog.ShowDialog().Value;
        }

        public static bool ShowMessageDetailDialog(string message, string details)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.Message = message;
            dialog.Mode = ModeOkWithDetails;
            dialog.Details = details;
            return dialog.ShowDialog().Value;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Initialized(object sender, System.EventArgs e)
        {
            if (Mode == ModeOk)
            {
                // only Ok button visible
            }
            else if (Mode == ModeOkCancel)
            {
                buttonCancel.Visibility = Visibility.Visible;
            }
            else if (Mode == ModeYesNo)
            {
                buttonCancel.Visibility = Visibility.Visible;
                // Yes/no reuses the Ok and Cancel buttons, so the yes button still returns true
                // and the no button false.
                buttonOk.Content = "Ja";
                buttonCancel.Content = "Nein";
            }
            else if (Mode == ModeOkWithDetails)
            {
                buttonDetails.Visibility = Visibility.Visible;
            }
        }

        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Called from a left-button-down handler because DragMove needs the left mouse button
            // to be pressed.
            DragMove();
        }

        private void buttonDetails_Click(object sender, RoutedEventArgs e)
        {
            switch (DetailsTextBlock.Visibility)
            {
                // Hidden and Collapsed both show the text, while hiding it always collapses it, so
                // the hidden text then takes no layout space.
                case Visibility.Collapsed:
                    DetailsTextBlock.Visibility = Visibility.Visible;
                    break;

                case Visibility.Hidden:
                    DetailsTextBlock.Visibility = Visibility.Visible;
                    break;

                case Visibility.Visible:
                    DetailsTextBlock.Visibility = Visibility.Collapsed;
                    break;
            }
        }
    }
}
