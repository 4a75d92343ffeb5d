using System.Windows;
using System.Windows.Controls;

namespace MelneTra.Utils
{
    /// <summary>
    /// A PasswordBox's Password can't be bound: this attached property carries it both ways, so
    /// what is typed reaches the view model and a cleared field empties the box. Its default is
    /// null, so the first bound value, even "", hooks the box up.
    /// </summary>
    public static class PasswordHelper
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordHelper),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        public static string GetPassword(DependencyObject d)
        {
            return (string)d.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject d, string value)
        {
            d.SetValue(PasswordProperty, value);
        }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = (PasswordBox)d;
            box.PasswordChanged -= PasswordBox_PasswordChanged;
            if (box.Password != (string)e.NewValue)
                box.Password = (string)e.NewValue ?? string.Empty;
            box.PasswordChanged += PasswordBox_PasswordChanged;
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = (PasswordBox)sender;
            SetPassword(box, box.Password);
        }
    }
}
