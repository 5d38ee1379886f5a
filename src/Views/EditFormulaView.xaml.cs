using Configurator.Models;
using Configurator.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Configurator.Views {
    
    public partial class EditFormulaView : Window {
        
        /// <summary>
        /// Runs parallel to the text: each entry holds a token's name, its character offset in the
        /// text and its type. Tokens are only added at, or removed from, the end of the text, which
        /// keeps every stored offset valid without shifting the others.
        /// </summary>
        protected List<Operator> _operators;
        /// <summary>
        /// Holds the first letter of a two-letter code typed on the keyboard ('л' or 'в'); any
        /// other input resets it to a space.
        /// </summary>
        protected char buffer;
        
        public EditFormulaView() {
            this.InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.OnDataContextChanged);
        }
        
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Runs on every DataContext change and reloads text and tokens, dropping unsaved
            // edits; the DataContext must be an EditFormulaViewModel.
            FormulaTextBox.Text = ((EditFormulaViewModel)(this.DataContext)).Address.Key.Data;
            // A new list, but it holds the same Operator objects as the view model's list.
            _operators = new List<Operator>(((EditFormulaViewModel)(this.DataContext)).Address.Key.Operators);
            // ToList is required here: writing through the List indexer during a live enumeration
            // of that same list makes the enumerator throw.
            foreach (Operator @operator in _operators.Where(x => x.GetType() == Operator.OperatorType.VarLimit4).ToList()) {
                if (@operator.GetType() == Operator.OperatorType.VarLimit4) {
                    // VarLimit4 tokens get fresh copies because Backspace renames and retypes them
                    // in place; without this, the view model's own objects would change before
                    // Save.
                    _operators[_operators.IndexOf(@operator)] = new Operator(@operator.GetName(), @operator.GetPosition(), @operator.GetType());
                }
            }
        }
        
        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed) {
                DragMove();
            }
        }
        
        private void OnTitleBarMouseMove(object sender, MouseEventArgs e) {
            // While focused, each drag step places the cursor 55% across the restored width and 20
            // px below the top, then restores and drags; e.g. a 400 px wide restored window puts
            // the cursor 220 px from its left edge.
            if ((e.LeftButton == MouseButtonState.Pressed) && IsFocused) {
                Point mousAbs = PointToScreen(e.MouseDevice.GetPosition(this));
                Left = (mousAbs.X - RestoreBounds.Width * 0.55);
                Top = (mousAbs.Y - 20);
                WindowState = WindowState.Normal;
                DragMove();
            }
        }
        
        private void MinimizeClick(object sender, RoutedEventArgs e) {
            WindowState = WindowState.Minimized;
        }
        
        private void CloseClick(object sender, RoutedEventArgs e) {
            Close();
        }
        
        /// <summary>
        /// Adds a two-letter code as a ConstOperator. It is allowed at the start, after a
        /// VarOperator, after type 3 ("!") and after "("; anywhere else it is silently ignored.
        /// value must be two characters, since both the colour range and the offset count two.
        /// </summary>
        public void AddOperator0(string value) {
            // Aggregate without a seed throws on an empty list, so it runs only behind this count
            // check.
            if (_operators.Count > 0) {
                // The last token is the one with the highest offset; on a tie the earlier entry
                // wins, because the comparison is strict.
                Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                switch (last.GetType()) {
                    case Operator.OperatorType.VarOperator:
                        FormulaTextBox.AppendText(value);
                        // The range ends Environment.NewLine.Length symbols before ContentEnd and
                        // starts two earlier, so it covers just the two appended characters.
                        FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 2)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                        FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.DodgerBlue);
                        FormulaTextBox.SelectAll();
                        // Offset = whole text length minus the trailing line end (2) minus the two
                        // new characters; e.g. "Пж\r\n" is 4 long, giving offset 0.
                        _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 4, Operator.OperatorType.ConstOperator));
                        break;
                    case 3:
                        FormulaTextBox.AppendText(value);
                        FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 2)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                        FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.DodgerBlue);
                        FormulaTextBox.SelectAll();
                        _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 4, Operator.OperatorType.ConstOperator));
                        break;
                    case 5:
                        if (last.GetName().Equals("(")) {
                            FormulaTextBox.AppendText(value);
                            FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 2)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                            FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.DodgerBlue);
                            FormulaTextBox.SelectAll();
                            _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 4, Operator.OperatorType.ConstOperator));
                        }
                        break;
                }
            }
            else {
                FormulaTextBox.AppendText(value);
                FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 2)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.DodgerBlue);
                FormulaTextBox.SelectAll();
                _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 4, Operator.OperatorType.ConstOperator));
            }
        }
        
        /// <summary>
        /// Adds "&amp;" or "^" as a VarOperator, only after a VarLimit4 or VarLimitEmpty operand or
        /// after ")". It is never accepted at the start.
        /// </summary>
        public void AddOperator1(string value) {
            if (_operators.Count > 0) {
                Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                switch (last.GetType()) {
                    case Operator.OperatorType.VarLimit4:
                    case Operator.OperatorType.VarLimitEmpty:
                        FormulaTextBox.AppendText(value);
                        FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                        FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Lime);
                        FormulaTextBox.SelectAll();
                        // Minus 3 is one character plus the line end; e.g. "Пж****&\r\n" is 9
                        // long, giving offset 6.
                        _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, Operator.OperatorType.VarOperator));
                        break;
                    case 5:
                        if (last.GetName().Equals(")")) {
                            FormulaTextBox.AppendText(value);
                            FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                            FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Lime);
                            FormulaTextBox.SelectAll();
                            _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, Operator.OperatorType.VarOperator));
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Adds "!" as type 3: at the start, after a VarOperator, or after a parenthesis of either
        /// kind.
        /// </summary>
        public void AddOperator3() {
            if (_operators.Count > 0) {
                Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                switch (last.GetType()) {
                    case Operator.OperatorType.VarOperator:
                    case 5:
                        FormulaTextBox.AppendText("!");
                        FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                        FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Lime);
                        FormulaTextBox.SelectAll();
                        _operators.Add(new Operator("!", FormulaTextBox.Selection.Text.Length - 3, 3));
                        break;
                }
            }
            else {
                FormulaTextBox.AppendText("!");
                FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Lime);
                FormulaTextBox.SelectAll();
                _operators.Add(new Operator("!", FormulaTextBox.Selection.Text.Length - 3, 3));
            }
        }
        
        /// <summary>
        /// Grows the last token, which must be type 2, by one typed digit and turns it into
        /// VarLimit4; OnSelfTextInput ignores further digits after that.
        /// </summary>
        public void ChangeOperator2ToOperator6(string value) {
            Operator operand = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
            FormulaTextBox.Selection.Select(GetTextPoint(operand.GetPosition()), GetTextPoint(operand.GetPosition() + operand.GetLength()));
            // Replaces the selected range with its own text plus the digit, so the offset stays
            // the same and the length grows by one.
            FormulaTextBox.Selection.Text += value;
            operand.SetName(FormulaTextBox.Selection.Text);
            operand.SetType(Operator.OperatorType.VarLimit4);
            FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.White);
            FormulaTextBox.SelectAll();
        }
        
        /// <summary>
        /// Adds the placeholder "****" as VarLimitEmpty, only right after a two-letter code.
        /// </summary>
        public void AddOperator4() {
            if (_operators.Count > 0) {
                Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                switch (last.GetType()) {
                    case Operator.OperatorType.ConstOperator:
                        FormulaTextBox.AppendText("****");
                        FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 4)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                        FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.White);
                        FormulaTextBox.SelectAll();
                        // Minus 6 is four characters plus the line end; e.g. "Пж****\r\n" is 8
                        // long, giving offset 2.
                        _operators.Add(new Operator("****", FormulaTextBox.Selection.Text.Length - 6, Operator.OperatorType.VarLimitEmpty));
                        break;
                }
            }
        }
        
        /// <summary>
        /// Adds a parenthesis as type 5; at the start only "(" is accepted.
        /// </summary>
        public void AddOperator5(string value) {
            if (_operators.Count > 0) {
                Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                switch (last.GetType()) {
                    case 5:
                        // After a parenthesis only the same kind may follow, so "((" and "))" pass
                        // while "()" and ")(" are ignored.
                        if (value.Equals(last.GetName())) {
                            if (value == ")") {
                                // A ")" needs more "(" than ")" already in the list: with two "("
                                // and one ")" one more may close, but with two of each it is
                                // refused.
                                if (_operators.Where(x => x.GetName().Equals("(")).Count() > _operators.Where(x => x.GetName().Equals(")")).Count()) {
                                    FormulaTextBox.AppendText(value);
                                    FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                                    FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Purple);
                                    FormulaTextBox.SelectAll();
                                    _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, 5));
                                }
                            }
                            else {
                                FormulaTextBox.AppendText(value);
                                FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                                FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Purple);
                                FormulaTextBox.SelectAll();
                                _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, 5));
                            }
                        }
                        break;
                    // After a VarOperator or "!", only "(" may follow.
                    case Operator.OperatorType.VarOperator:
                        if (value.Equals("(")) {
                            FormulaTextBox.AppendText(value);
                            FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                            FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Purple);
                            FormulaTextBox.SelectAll();
                            _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, 5));
                        }
                        break;
                    case 3:
                        if (value.Equals("(")) {
                            FormulaTextBox.AppendText(value);
                            FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                            FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Purple);
                            FormulaTextBox.SelectAll();
                            _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, 5));
                        }
                        break;
                    // After an operand, only a closing parenthesis may follow, under the same
                    // balance rule.
                    case Operator.OperatorType.VarLimit4:
                    case Operator.OperatorType.VarLimitEmpty:
                        if (value == ")") {
                            if (_operators.Where(x => x.GetName().Equals("(")).Count() > _operators.Where(x => x.GetName().Equals(")")).Count()) {
                                FormulaTextBox.AppendText(value);
                                FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                                FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Purple);
                                FormulaTextBox.SelectAll();
                                _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, 5));
                            }
                        }
                        break;
                }
            }
            else if (value == "(") {
                FormulaTextBox.AppendText(value);
                FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Purple);
                FormulaTextBox.SelectAll();
                _operators.Add(new Operator(value, FormulaTextBox.Selection.Text.Length - 3, 5));
            }
        }
        
        /// <summary>
        /// Starts a type 2 operand from Configuration.Number followed by the typed digit. The
        /// colour range (3) and the offset (minus 5) both assume these add up to three characters.
        /// </summary>
        public void AddOperator2(string value) {
            FormulaTextBox.AppendText(((EditFormulaViewModel)(this.DataContext)).Configuration.Number + value);
            FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 3)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
            FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.White);
            FormulaTextBox.SelectAll();
            _operators.Add(new Operator(((EditFormulaViewModel)(this.DataContext)).Configuration.Number + value, FormulaTextBox.Selection.Text.Length - 5, 2));
        }
        
        private void OnAddOperatorClick(object sender, RoutedEventArgs e) {
            // The button caption chooses the action, so captions must match these strings exactly.
            string content = (string)((Button)sender).Content;
            switch (content) {
                case "Пж":
                case "Вы":
                case "Ош":
                case "Тр":
                case "Ла":
                case "Лб":
                case "Ак":
                case "Вк":
                    AddOperator0(content);
                    break;
                case "&":
                case "^":
                    AddOperator1(content);
                    break;
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    // Digit buttons append a standalone type 2 token with no check of what
                    // precedes it, unlike typed digits.
                    FormulaTextBox.AppendText(content);
                    FormulaTextBox.Selection.Select(FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length + 1)), FormulaTextBox.Document.ContentEnd.GetPositionAtOffset(-(Environment.NewLine.Length)));
                    FormulaTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.White);
                    FormulaTextBox.SelectAll();
                    _operators.Add(new Operator(content, FormulaTextBox.Selection.Text.Length - 3, 2));
                    break;
                case "!":
                    AddOperator3();
                    break;
                case "*":
                    AddOperator4();
                    break;
                case "(":
                case ")":
                    AddOperator5(content);
                    break;
            }
        }
        
        /// <summary>
        /// Removes the list's final entry as a whole, even a VarLimit4. Backspace instead picks the
        /// highest offset and shortens a VarLimit4 by one digit.
        /// </summary>
        private void OnDeleteOperatorClick (object sender, RoutedEventArgs e) {
            if (_operators.Count > 0) {
                FormulaTextBox.Selection.Select(GetTextPoint(_operators[_operators.Count - 1].GetPosition()), GetTextPoint(_operators[_operators.Count - 1].GetLength() + _operators[_operators.Count - 1].GetPosition()));
                FormulaTextBox.Selection.Text = string.Empty;
                _operators.RemoveAt(_operators.Count - 1);
            }
        }
        
        /// <summary>
        /// Backspace undoes the last token: a VarLimit4 loses its last digit and reverts to type 2;
        /// anything else is removed whole.
        /// </summary>
        private void OnSelfPreviewKeyDown(object sender, KeyEventArgs e) {
            if ((e.Key == Key.Back) && (_operators.Count > 0)) {
                Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                if (last != null) {
                    if (last.GetType() == Operator.OperatorType.VarLimit4) {
                        last.SetType(2);
                        last.SetName(last.GetName().Substring(0, last.GetLength() - 1));
                        // After the rename, offset plus the new length points at the dropped
                        // digit; e.g. "0512" at 3 becomes "051" and the character at offset 6 is
                        // deleted.
                        TextPointer start = GetTextPoint(last.GetPosition() + last.GetLength());
                        TextPointer end = GetTextPoint(last.GetPosition() + last.GetLength() + 1);
                        FormulaTextBox.Selection.Select(start, end);
                        FormulaTextBox.Selection.Text = string.Empty;
                    }
                    else {
                        TextPointer start = GetTextPoint(last.GetPosition());
                        TextPointer end = GetTextPoint(last.GetPosition() + last.GetLength());
                        FormulaTextBox.Selection.Select(start, end);
                        FormulaTextBox.Selection.Text = string.Empty;
                        _operators.Remove(last);
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps a character offset to a TextPointer by walking insertion positions from the first
        /// one in the document, so offset 0 is the first character. The cost grows with pos, and
        /// pos must lie within the text, since GetNextInsertionPosition returns null past the end.
        /// </summary>
        public TextPointer GetTextPoint(int pos) {
            TextPointer ptr = FormulaTextBox.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
            for (int i = 0; i != pos; ++i) {
                ptr = ptr.GetNextInsertionPosition(LogicalDirection.Forward);
            }
            return ptr;
        }
        
        /// <summary>
        /// Only here are the key's Data and Operators written back; closing any other way does not
        /// store the text or this list.
        /// </summary>
        private void OnSaveClick(object sender, RoutedEventArgs e) {
            ((EditFormulaViewModel)(this.DataContext)).Address.Key.Data = FormulaTextBox.Text;
            ((EditFormulaViewModel)(this.DataContext)).Address.Key.Operators = _operators;
            this.Close();
        }
        
        /// <summary>
        /// Keyboard entry: letters map to the two-letter codes, with "л" and "в" acting as prefixes
        /// for the next key only.
        /// </summary>
        private void OnSelfTextInput(object sender, TextCompositionEventArgs e) {
            bool isBuffer = false;
            if (!e.Text.Equals(string.Empty)) {
                switch (e.Text) {
                    case "0":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                        // Typed digits act only after a two-letter code (starting an operand) or
                        // on a type 2 operand (extending it); elsewhere they are dropped.
                        if (_operators.Count > 0) {
                            Operator last = _operators.Aggregate((max, x) => (max == null || x.GetPosition() > max.GetPosition()) ? x : max);
                            if (last != null) {
                                switch (last.GetType()) {
                                    case Operator.OperatorType.ConstOperator:
                                        AddOperator2(e.Text);
                                        break;
                                    case 2:
                                        ChangeOperator2ToOperator6(e.Text);
                                        break;
                                }
                            }
                        }
                        break;
                    case "л":
                    case "Л":
                        buffer = 'л';
                        isBuffer = true;
                        break;
                    case "в":
                    case "В":
                        buffer = 'в';
                        isBuffer = true;
                        break;
                    case "к":
                    case "К":
                        // "к" and "ы" count only straight after "в"; "б" and "а" count only
                        // straight after "л".
                        if (buffer == 'в') {
                            AddOperator0("Вк");
                        }
                        break;
                    case "ы":
                    case "Ы":
                        if (buffer == 'в') {
                            AddOperator0("Вы");
                        }
                        break;
                    case "б":
                    case "Б":
                        if (buffer == 'л') {
                            AddOperator0("Лб");
                        }
                        break;
                    case "т":
                    case "Т":
                        AddOperator0("Тр");
                        break;
                    case "а":
                    case "А":
                        // "а" alone gives "Ак"; after "л" it gives "Ла".
                        if (buffer == 'л') {
                            AddOperator0("Ла");
                        }
                        else {
                            AddOperator0("Ак");
                        }
                        break;
                    case "о":
                    case "О":
                        AddOperator0("Ош");
                        break;
                    case "П":
                    case "п":
                        AddOperator0("Пж");
                        break;
                    case "&":
                    case "^":
                        AddOperator1(e.Text);
                        break;
                    case "!":
                        AddOperator3();
                        break;
                    case "*":
                        AddOperator4();
                        break;
                    case "(":
                    case ")":
                        AddOperator5(e.Text);
                        break;
                }
            }
            // Clears the prefix after any input that did not set it, including empty text and the
            // completing letter.
            if (!isBuffer) {
                buffer = ' ';
            }
        }
    }
}
