// Stand-in for Xceed's WPF toolkit RichTextBox (the toolkit is not served here): a WPF RichTextBox
// with a plain-text Text property, and the toolkit's XAML namespace so views can name it.
using System;
using System.Windows.Documents;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        /// <summary>
        /// The document's plain text, without the line break that ends its last paragraph. Setting
        /// it replaces the whole document with that text.
        /// </summary>
        public string Text
        {
            get
            {
                var text = new TextRange(Document.ContentStart, Document.ContentEnd).Text;
                return text.EndsWith(Environment.NewLine) ? text.Substring(0, text.Length - Environment.NewLine.Length) : text;
            }
            set
            {
                new TextRange(Document.ContentStart, Document.ContentEnd).Text = value ?? string.Empty;
            }
        }
    }
}
