using Prism.Mvvm;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model for dialog window which is open if we have finded some problem
    /// </summary>
    public class MessageViewModel : BindableBase
    {
        /// <summary>
        /// The string, which we want to show in dialog window
        /// </summary>
        protected string _message;

        /// <summary>
        /// Title of dialog window
        /// </summary>
        protected string _title;

        /// <summary>
        /// <see cref="_message"/>
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                // SetProperty raises change notification, so the dialog's bound text follows
                // changes. Callers set Title and Message in an object initializer before
                // ShowDialog.
                SetProperty(ref _message, value);
            }
        }

        /// <summary>
        /// <see cref="_title"/>
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }
    }
}
