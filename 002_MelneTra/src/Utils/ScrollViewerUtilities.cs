/*
 * Defines attached HorizontalOffset and VerticalOffset properties that let a bound value scroll a
 * ScrollViewer, whose own offset properties are read-only. Each registered property calls a change
 * handler that passes the new value to the viewer's scroll method. The flow is one way, so
 * scrolling by hand does not update the attached value.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelneTra.Utils
{
    /// <summary>
    /// Useful utilities for a ScrollViewer.
    /// </summary>
    public class ScrollViewerUtilities
    {
        /// <summary>
        /// Returns the HorizontalOffset the ScrollViewer has.
        /// </summary>
        public static double GetHorizontalOffset(DependencyObject d)
        {
            return (double)d.GetValue(HorizontalOffsetProperty);
        }

        /// <summary>
        /// Sets the HorizontalOffset to the ScrollViewer.
        /// </summary>
        public static void SetHorizontalOffset(DependencyObject d, double value)
        {
            d.SetValue(HorizontalOffsetProperty, value);

        }

        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the property is attached to anything other than a ScrollViewer.
            var scrollViewer = (ScrollViewer)d;
            scrollViewer.ScrollToHorizontalOffset((double)e.NewValue);
        }

        /// <summary>
        /// The handler runs only when the value actually changes. Setting the same offset again, or
        /// setting 0.0 while the default still holds, does not scroll.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.RegisterAttached
            (
            "HorizontalOffset",
            typeof(double),
            typeof(ScrollViewerUtilities),
            new FrameworkPropertyMetadata(0.0, OnHorizontalOffsetChanged)
            );


        /// <summary>
        /// Returns the VerticalOffset the ScrollViewer has.
        /// </summary>
        public static double GetVerticalOffset(DependencyObject d)
        {
            return (double)d.GetValue(VerticalOffsetProperty);
        }

        /// <summary>
        /// Sets the VerticalOffset to the ScrollViewer.
        /// </summary>
        public static void SetVerticalOffset(DependencyObject d, double value)
        {
            d.SetValue(VerticalOffsetProperty, value);
        }

        private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = (ScrollViewer)d;
            scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
        }

        /// <summary>
        /// Mirrors the horizontal registration. The vertical handler likewise passes the new value
        /// straight to the viewer.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.RegisterAttached
            (
                "VerticalOffset",
                typeof(double),
                typeof(ScrollViewerUtilities),
                new FrameworkPropertyMetadata(0.0, OnVerticalOffsetChanged)
            );
    }
}
