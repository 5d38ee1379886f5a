using Prism.Mvvm;
using System;

namespace Configurator.Services
{
    /// <summary>
    /// Text of the output panel, one message a line.
    /// </summary>
    public class OutputService : BindableBase
    {
        protected string _text = String.Empty;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        public void AddLine(string line)
        {
            Text += line + Environment.NewLine;
        }
    }
}
