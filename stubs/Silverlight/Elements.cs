// Stand-in for Silverlight's element tree (System.Windows): values, routed mouse events and name
// scopes. There is no layout and no drawing, so ActualWidth and ActualHeight stay 0.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Rect
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// A negative width or height is kept as given, whereas Silverlight's Rect throws
        /// ArgumentException for it.
        /// </summary>
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public struct Thickness
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public struct Duration
    {
        public TimeSpan TimeSpan { get; private set; }

        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }

    public class DependencyProperty
    {
        internal string name;
        internal Type type;

        internal DependencyProperty(string name_, Type type_)
        {
            name = name_;
            type = type_;
        }
    }

    public class DependencyObject
    {
        internal Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty dp, object value)
        {
            // Any value is stored without a type check, unlike Silverlight, which throws
            // ArgumentException when the value does not fit the property's type.
            values[dp] = value;
        }

        internal double GetDouble(DependencyProperty dp)
        {
            object value;
            if (values.TryGetValue(dp, out value)) return Convert.ToDouble(value);
            return 0;
        }
    }

    public class RoutedEvent
    {
        internal string name;

        internal RoutedEvent(string name_)
        {
            name = name_;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public static readonly RoutedEvent MouseLeftButtonDownEvent = new RoutedEvent("MouseLeftButtonDown");
        internal static readonly RoutedEvent MouseLeftButtonUpEvent = new RoutedEvent("MouseLeftButtonUp");
        internal static readonly RoutedEvent MouseMoveEvent = new RoutedEvent("MouseMove");

        class Handler
        {
            public RoutedEvent routedEvent;
            public Delegate handler;
            public bool handledEventsToo;
        }

        List<Handler> handlers = new List<Handler>();
        internal UIElement parent;

        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }
        public bool IsHitTestVisible { get; set; } = true;

        public event MouseEventHandler MouseMove
        {
            add { AddHandler(MouseMoveEvent, value, false); }
            remove { RemoveHandler(MouseMoveEvent, value); }
        }

        public event MouseButtonEventHandler MouseLeftButtonDown
        {
            add { AddHandler(MouseLeftButtonDownEvent, value, false); }
            remove { RemoveHandler(MouseLeftButtonDownEvent, value); }
        }

        public event MouseButtonEventHandler MouseLeftButtonUp
        {
            add { AddHandler(MouseLeftButtonUpEvent, value, false); }
            remove { RemoveHandler(MouseLeftButtonUpEvent, value); }
        }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event RoutedEventHandler LostFocus;

        public void AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            Handler h = new Handler();
            h.routedEvent = routedEvent;
            h.handler = handler;
            h.handledEventsToo = handledEventsToo;
            handlers.Add(h);
        }

        void RemoveHandler(RoutedEvent routedEvent, Delegate handler)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i].routedEvent == routedEvent && handlers[i].handler.Equals(handler))
                {
                    handlers.RemoveAt(i);
                    return;
                }
            }
        }

        // The event goes from this element up through its parents; the element's own class
        // handling runs before its handlers, and a handled event reaches only handlers added
        // with handledEventsToo.
        internal void RaiseMouseEvent(RoutedEvent routedEvent, MouseEventArgs e)
        {
            MouseButtonEventArgs buttonArgs = e as MouseButtonEventArgs;
            for (UIElement element = this; element != null; element = element.parent)
            {
                if (routedEvent == MouseLeftButtonDownEvent)
                {
                    element.OnMouseLeftButtonDown(buttonArgs);
                }
                foreach (Handler h in element.handlers.ToArray())
                {
                    if (h.routedEvent != routedEvent) continue;
                    if (buttonArgs != null && buttonArgs.Handled && !h.handledEventsToo) continue;
                    if (h.handler is MouseButtonEventHandler)
                    {
                        ((MouseButtonEventHandler)h.handler)(element, buttonArgs);
                    }
                    else
                    {
                        ((MouseEventHandler)h.handler)(element, e);
                    }
                }
            }
        }

        internal virtual void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// KeyDown reaches only this element's own handlers, and RaiseKeyUp below does the same for
        /// KeyUp. In Silverlight both are routed events that bubble up to the parents.
        /// </summary>
        internal void RaiseKeyDown(Key key)
        {
            if (KeyDown != null) KeyDown(this, new KeyEventArgs(key));
        }

        internal void RaiseKeyUp(Key key)
        {
            if (KeyUp != null) KeyUp(this, new KeyEventArgs(key));
        }

        internal void RaiseLostFocus()
        {
            if (LostFocus != null) LostFocus(this, new RoutedEventArgs());
        }

        // The elements directly inside this one.
        internal virtual IEnumerable<UIElement> Inside()
        {
            return new UIElement[0];
        }
    }

    public class FrameworkElement : UIElement
    {
        // Names registered by the XAML this element was loaded from.
        internal Dictionary<string, object> nameScope;

        public string Name { get; set; }
        public double ActualWidth { get { return 0; } }
        public double ActualHeight { get { return 0; } }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public Cursor Cursor { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        // Looks in the name scope of the nearest element, itself first, that owns one.
        public object FindName(string name)
        {
            for (UIElement element = this; element != null; element = element.parent)
            {
                FrameworkElement framework = element as FrameworkElement;
                if (framework != null && framework.nameScope != null)
                {
                    object found;
                    framework.nameScope.TryGetValue(name, out found);
                    return found;
                }
            }
            return null;
        }
    }
}
