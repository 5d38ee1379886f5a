using System.Windows;

namespace Configurator.Views
{
    /// <summary>
    /// Dialog showing a <see cref="ViewModels.MessageViewModel"/>'s Title and Message.
    /// </summary>
    public partial class MessageView : Window
    {
        public MessageView()
        {
            InitializeComponent();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
