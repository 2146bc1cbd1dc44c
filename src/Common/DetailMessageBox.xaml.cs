using System.Windows;

namespace Common
{
    /// <summary>
    /// A modal message with an explanation and a box of details, closed with OK.
    /// </summary>
    public partial class DetailMessageBox : Window
    {
        public DetailMessageBox(string title, string message, string explanation, string details)
        {
            InitializeComponent();
            Title = title;
            messageText.Text = message;
            explanationText.Text = explanation;
            detailsText.Text = details;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
