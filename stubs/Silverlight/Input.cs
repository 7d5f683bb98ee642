// Stand-in for Silverlight's System.Windows.Input: the mouse and key events the game handles.
// The host program (stubs/Host) raises them.
using System;

namespace System.Windows.Input
{
    public enum Key { None, Space, Left, Up, Right, Down }

    public class Cursor
    {
        internal string name;

        internal Cursor(string name_)
        {
            name = name_;
        }
    }

    public static class Cursors
    {
        public static readonly Cursor Arrow = new Cursor("Arrow");
        public static readonly Cursor None = new Cursor("None");
    }

    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point position;

        internal MouseEventArgs(Point position_)
        {
            position = position_;
        }

        // The position on the page; the game only asks with null.
        public Point GetPosition(UIElement relativeTo)
        {
            // Returns the stored position whatever element is passed, unlike Silverlight, which
            // gives coordinates relative to a non-null element.
            return position;
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public bool Handled { get; set; }

        internal MouseButtonEventArgs(Point position_) : base(position_)
        {
        }
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; private set; }
        public bool Handled { get; set; }

        internal KeyEventArgs(Key key)
        {
            Key = key;
        }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
