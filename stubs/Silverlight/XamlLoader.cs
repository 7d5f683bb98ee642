// Stand-in for the XAML loading behind Silverlight's Application.LoadComponent: builds the tree of
// a XAML resource onto its component, binds the event attributes to the component's methods and
// registers x:Name in the component's name scope. Unknown names throw.
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows
{
    static class XamlLoader
    {
        const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        static Dictionary<string, XElement> parsed = new Dictionary<string, XElement>();

        internal static void Load(object component, Uri uri)
        {
            XElement root;
            if (!parsed.TryGetValue(uri.OriginalString, out root))
            {
                Resources.StreamResourceInfo info = Application.GetResourceStream(uri);
                if (info == null) throw new InvalidOperationException("No XAML resource " + uri.OriginalString);
                root = XElement.Load(info.Stream);
                parsed[uri.OriginalString] = root;
            }
            Dictionary<string, object> scope = new Dictionary<string, object>();
            if (component is FrameworkElement) ((FrameworkElement)component).nameScope = scope;
            try
            {
                Fill(component, root, component, scope);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(uri.OriginalString + ": " + ex.Message, ex);
            }
        }

        static void Fill(object target, XElement element, object component, Dictionary<string, object> scope)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (!attribute.IsNamespaceDeclaration) SetAttribute(target, attribute, component, scope);
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                // Unlike Silverlight, a property element here is always read as a collection. One
                // holding a single value, such as Rectangle.Fill or Button.Content, fails at the
                // IList cast below.
                if (name.Contains("."))
                {
                    // A property element such as Grid.RowDefinitions holds a collection.
                    IList list = (IList)PropertyOf(target, name.Substring(name.IndexOf('.') + 1)).GetValue(target);
                    foreach (XElement item in child.Elements())
                    {
                        list.Add(Create(item, component, scope));
                    }
                }
                else if (target is Panel)
                {
                    ((Panel)target).Children.Add((UIElement)Create(child, component, scope));
                }
                else
                {
                    // Silverlight puts a child into the class's own content property, such as
                    // Border.Child. Here every child of a non-Panel goes to a property named
                    // Content, so a Border with a child throws Unknown property.
                    PropertyOf(target, "Content").SetValue(target, Create(child, component, scope));
                }
            }
        }

        static object Create(XElement element, object component, Dictionary<string, object> scope)
        {
            // A nested view's own load error comes through as it is, naming what it could not find.
            object created = TypeOf(element.Name.NamespaceName, element.Name.LocalName, component).GetConstructor(Type.EmptyTypes).Invoke(BindingFlags.DoNotWrapExceptions, null, null, null);
            Fill(created, element, component, scope);
            return created;
        }

        static Type TypeOf(string xmlns, string name, object component)
        {
            List<string> fullNames = new List<string>();
            Assembly assembly = typeof(XamlLoader).Assembly;
            if (xmlns == Presentation)
            {
                // Only these two namespaces are searched for the presentation XAML namespace.
                // Silverlight elements from other namespaces, such as SolidColorBrush or Run, give
                // Unknown element here, though Silverlight resolves them.
                fullNames.Add("System.Windows.Controls." + name);
                fullNames.Add("System.Windows.Shapes." + name);
            }
            else if (xmlns.StartsWith("clr-namespace:"))
            {
                string[] parts = xmlns.Substring("clr-namespace:".Length).Split(';');
                fullNames.Add(parts[0] + "." + name);
                assembly = parts.Length > 1 ? Assembly.Load(parts[1].Substring("assembly=".Length)) : component.GetType().Assembly;
            }
            foreach (string fullName in fullNames)
            {
                Type type = assembly.GetType(fullName);
                if (type != null) return type;
            }
            throw new InvalidOperationException("Unknown element " + name);
        }

        static PropertyInfo PropertyOf(object target, string name)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null) throw new InvalidOperationException("Unknown property " + name + " on " + target.GetType().Name);
            return property;
        }

        static void SetAttribute(object target, XAttribute attribute, object component, Dictionary<string, object> scope)
        {
            string name = attribute.Name.LocalName;
            if (attribute.Name.NamespaceName == XamlNamespace)
            {
                if (name == "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    scope[attribute.Value] = target;
                }
                return;
            }
            if (name.Contains("."))
            {
                // An attached value such as Grid.Row or Canvas.Left.
                string[] parts = name.Split('.');
                FieldInfo field = TypeOf(attribute.Parent.GetDefaultNamespace().NamespaceName, parts[0], component).GetField(parts[1] + "Property");
                if (field == null) throw new InvalidOperationException("Unknown attached property " + name);
                DependencyProperty dp = (DependencyProperty)field.GetValue(null);
                ((DependencyObject)target).SetValue(dp, Value(dp.type, attribute.Value));
                return;
            }
            EventInfo ev = target.GetType().GetEvent(name);
            if (ev != null)
            {
                Delegate handler = Delegate.CreateDelegate(ev.EventHandlerType, component, attribute.Value, false, false);
                if (handler == null) throw new InvalidOperationException("No method " + attribute.Value + " for event " + name);
                ev.AddEventHandler(target, handler);
                return;
            }
            PropertyInfo property = PropertyOf(target, name);
            property.SetValue(target, Value(property.PropertyType, attribute.Value));
            if (name == "Name") scope[attribute.Value] = target;
        }

        static object Value(Type type, string text)
        {
            // Markup extensions are not evaluated as Silverlight does. A value such as {Binding
            // Score} or {StaticResource Key} is set as literal text on a string or object
            // property, and fails to convert for any other type.
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type == typeof(double)) return double.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Brush))
            {
                if (text.StartsWith("#"))
                {
                    uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
                    if (text.Length == 7) argb |= 0xFF000000;
                    return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
                }
                System.Drawing.Color named = System.Drawing.Color.FromName(text);
                if (!named.IsKnownColor) throw new InvalidOperationException("Unknown colour " + text);
                return new SolidColorBrush(Color.FromArgb(named.A, named.R, named.G, named.B));
            }
            if (type == typeof(Thickness))
            {
                string[] parts = text.Split(',');
                double[] v = new double[4];
                for (int i = 0; i < 4; i++)
                {
                    v[i] = double.Parse(parts[parts.Length == 4 ? i : 0], CultureInfo.InvariantCulture);
                }
                return new Thickness(v[0], v[1], v[2], v[3]);
            }
            if (type == typeof(ImageSource))
            {
                Resources.StreamResourceInfo info = Application.GetResourceStream(new Uri(text, UriKind.Relative));
                if (info == null) throw new InvalidOperationException("No image resource " + text);
                BitmapImage image = new BitmapImage();
                image.SetSource(info.Stream);
                return image;
            }
            throw new InvalidOperationException("No conversion to " + type.Name);
        }
    }
}
