// Stand-in for Silverlight's controls, panels and shapes (System.Windows.Controls,
// System.Windows.Shapes): they hold what the game and its XAML set; nothing is drawn.
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        object content;

        public object Content
        {
            get { return content; }
            set
            {
                if (content is UIElement) ((UIElement)content).parent = null;
                content = value;
                if (content is UIElement) ((UIElement)content).parent = this;
            }
        }

        internal override IEnumerable<UIElement> Inside()
        {
            if (content is UIElement) return new UIElement[] { (UIElement)content };
            return base.Inside();
        }
    }

    public class UserControl : Control
    {
        UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                if (content != null) content.parent = null;
                content = value;
                if (content != null) content.parent = this;
            }
        }

        internal override IEnumerable<UIElement> Inside()
        {
            if (content != null) return new UIElement[] { content };
            return base.Inside();
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        UIElement owner;

        internal UIElementCollection(UIElement owner_)
        {
            owner = owner_;
        }

        /// <summary>
        /// An element that already has a parent is taken over without complaint, and the old
        /// parent's list still holds it. Silverlight instead throws InvalidOperationException for
        /// an element that is already the child of another.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            item.parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].parent = null;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, UIElement item)
        {
            this[index].parent = null;
            item.parent = owner;
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this) item.parent = null;
            base.ClearItems();
        }
    }

    public class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }

        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        internal override IEnumerable<UIElement> Inside()
        {
            return Children;
        }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty("Left", typeof(double));
        public static readonly DependencyProperty TopProperty = new DependencyProperty("Top", typeof(double));
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty("Row", typeof(int));

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    }

    public class RowDefinition : DependencyObject
    {
        // Kept as written: there is no layout.
        public string Height { get; set; }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";

        // A text box takes the click itself, as Silverlight's does.
        internal override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        // A button takes the click itself, as Silverlight's does.
        internal override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Only a direct call raises Click, and a mouse press or release on the button never does.
        /// Silverlight's Button, by contrast, raises Click when the left button is released over
        /// it.
        /// </summary>
        internal void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class MediaElement : FrameworkElement
    {
        Uri source;

        public bool AutoPlay { get; set; }
        public TimeSpan Position { get; set; }
        public event RoutedEventHandler MediaEnded;

        // There is no sound device: a file that plays ends at the next frame.
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                Deployment.Current.Dispatcher.BeginInvoke(Play);
            }
        }

        /// <summary>
        /// A file that does not exist gives no event at all in this stub, whereas Silverlight's
        /// MediaElement raises MediaFailed.
        /// </summary>
        void Play()
        {
            if (AutoPlay && File.Exists(source.OriginalString) && MediaEnded != null)
            {
                MediaEnded(this, new RoutedEventArgs());
            }
        }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public class Ellipse : Shape
    {
    }
}
