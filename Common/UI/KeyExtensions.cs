using System.Windows.Input;

namespace Common
{
    public static class KeyExtensions
    {
        public static bool IsArrow(this Key key)
        {
            return key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down;
        }

        /// <summary>Whether the key types a character: a letter, a digit (of the main keys or the number pad), space,
        /// or a punctuation key.</summary>
        public static bool IsText(this Key key)
        {
            return ToChar(key) != '\0';
        }

        /// <summary>The character the key types (the lower-case letter, the digit, the punctuation of a US layout
        /// without Shift); '\0' for a key that types none.</summary>
        public static char ToChar(this Key key)
        {
            if (key >= Key.A && key <= Key.Z) return (char)('a' + (key - Key.A));
            if (key >= Key.D0 && key <= Key.D9) return (char)('0' + (key - Key.D0));
            if (key >= Key.NumPad0 && key <= Key.NumPad9) return (char)('0' + (key - Key.NumPad0));
            switch (key)
            {
                case Key.Space: return ' ';
                case Key.Multiply: return '*';
                case Key.Add: return '+';
                case Key.Subtract: return '-';
                case Key.Decimal: return '.';
                case Key.Divide: return '/';
                case Key.OemSemicolon: return ';';
                case Key.OemPlus: return '=';
                case Key.OemComma: return ',';
                case Key.OemMinus: return '-';
                case Key.OemPeriod: return '.';
                case Key.OemQuestion: return '/';
                case Key.OemTilde: return '`';
                case Key.OemOpenBrackets: return '[';
                case Key.OemPipe: return '\\';
                case Key.OemCloseBrackets: return ']';
                case Key.OemQuotes: return '\'';
                case Key.OemBackslash: return '\\';
                default: return '\0';
            }
        }
    }
}
