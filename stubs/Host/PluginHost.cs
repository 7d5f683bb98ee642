// Stand-in for the browser page with the Silverlight plug-in, the mouse, the keyboard and the
// screen: creates the game's App, drives its frames at 60 a second and carries out typed commands.
// The screen is shown as text; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;

public class PluginHost
{
    TextWriter output;
    Application app;
    Point mouse;
    int scriptsShown;
    DateTime nextFrame;

    public PluginHost(TextWriter output_)
    {
        output = output_;
    }

    // Posted work (such as WebClient completions) runs at the next frame, on the game's thread.
    class FrameContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate { d(state); });
        }
    }

    public void Start()
    {
        // The package's content (Levels.xml, Sounds) lies beside the program.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Deployment.Reset();
        HtmlPage.Document.DocumentUri = new Uri("http://localhost/");
        SynchronizationContext.SetSynchronizationContext(new FrameContext());
        scriptsShown = HtmlPage.Window.evaluated.Count;
        app = new Asteroid_Command.App();
        app.Host.Content.ActualWidth = 800;
        app.Host.Content.ActualHeight = 600;
        app.RaiseStartup();
        nextFrame = DateTime.Now;
        ShowScripts();
    }

    public void Stop()
    {
        app.RaiseExit();
    }

    public void Frame()
    {
        TimeSpan wait = nextFrame - DateTime.Now;
        if (wait > TimeSpan.Zero) Thread.Sleep(wait);
        nextFrame = (wait > TimeSpan.Zero ? nextFrame : DateTime.Now) + TimeSpan.FromSeconds(1.0 / 60);
        Deployment.Current.Dispatcher.RunFrame();
        ShowScripts();
    }

    // What the game asked the page to run, such as a reported error.
    void ShowScripts()
    {
        List<string> scripts = HtmlPage.Window.evaluated;
        lock (scripts)
        {
            for (; scriptsShown < scripts.Count; scriptsShown++) output.WriteLine("page: " + scripts[scriptsShown]);
        }
    }

    public void Command(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        UIElement root = app.RootVisual;
        UIElement target = root;
        if (words.Length > 1 && words[0] != "wait" && words[0] != "move" && !words[0].StartsWith("key"))
        {
            target = Find(words[1]);
            if (target == null)
            {
                output.WriteLine("nothing visible at " + words[1]);
                return;
            }
        }
        switch (words[0])
        {
            case "wait":
                for (int i = int.Parse(words[1]); i > 0; i--) Frame();
                break;
            case "move":
                MoveMouse(new Point(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture)));
                break;
            case "down":
            case "up":
                if (target != root) MoveMouse(ScreenPosition(target));
                Dispatch(delegate { target.RaiseMouseEvent(words[0] == "down" ? UIElement.MouseLeftButtonDownEvent : UIElement.MouseLeftButtonUpEvent, new MouseButtonEventArgs(mouse)); });
                break;
            case "click":
                if (target is Button) Dispatch(((Button)target).RaiseClick);
                else output.WriteLine(words[1] + " is no button");
                break;
            case "type":
                if (target is TextBox) ((TextBox)target).Text = words.Length > 2 ? words[2] : "";
                else output.WriteLine(words[1] + " is no text box");
                break;
            case "key":
                Dispatch(delegate { root.RaiseKeyDown(Enum.Parse<Key>(words[1])); });
                break;
            case "keyup":
                Dispatch(delegate { root.RaiseKeyUp(Enum.Parse<Key>(words[1])); });
                break;
            case "show":
                Show(root);
                break;
            default:
                output.WriteLine("commands: wait N, move X Y, down [PATH], up [PATH], click PATH, type PATH TEXT, key NAME, keyup NAME, show");
                break;
        }
        output.Flush();
    }

    // Input reaches the game as the plug-in's own callbacks do: an error goes to the application.
    void Dispatch(Action action)
    {
        System.Windows.Threading.Dispatcher.Run(action);
        ShowScripts();
    }

    void MoveMouse(Point to)
    {
        mouse = to;
        Dispatch(delegate { app.RootVisual.RaiseMouseEvent(UIElement.MouseMoveEvent, new MouseEventArgs(mouse)); });
    }

    /// <summary>
    /// Find also skips elements with Opacity 0, yet Silverlight still sends mouse input to such an
    /// element unless its IsHitTestVisible is false.
    /// </summary>
    static bool Hidden(UIElement element)
    {
        return element.Visibility == Visibility.Collapsed || element.Opacity == 0;
    }

    // PATH: names or type names separated by '/', each searched depth-first below the last,
    // '#N' picking the N-th match from 0.
    UIElement Find(string path)
    {
        UIElement at = app.RootVisual;
        foreach (string part in path.Split('/'))
        {
            string[] nameAndIndex = part.Split('#');
            int index = nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1]) : 0;
            at = Search(at, nameAndIndex[0], ref index);
            if (at == null) return null;
        }
        return at;
    }

    static UIElement Search(UIElement under, string name, ref int index)
    {
        foreach (UIElement child in under.Inside())
        {
            if (Hidden(child)) continue;
            FrameworkElement framework = child as FrameworkElement;
            if (((framework != null && framework.Name == name) || child.GetType().Name == name) && index-- == 0) return child;
            UIElement found = Search(child, name, ref index);
            if (found != null) return found;
        }
        return null;
    }

    // The element's origin taken through its own offset and transform, then each parent's.
    static Point ScreenPosition(UIElement element)
    {
        // Only render transforms and Canvas offsets move the point here, so the margins, alignment
        // and arranging by panels such as StackPanel and Grid, which also place elements in
        // Silverlight, are left out.
        Point p = new Point(0, 0);
        for (UIElement e = element; e != null; e = e.parent)
        {
            if (e.RenderTransform != null) p = e.RenderTransform.Map(p);
            // Canvas.Left and Canvas.Top are added whatever the parent is, while Silverlight
            // applies them only to children of a Canvas.
            p = new Point(p.X + e.GetDouble(Canvas.LeftProperty), p.Y + e.GetDouble(Canvas.TopProperty));
        }
        return p;
    }

    // A thing on a canvas is where its first placed part is.
    static Point ThingPosition(UIElement thing)
    {
        UIElement placed = thing;
        while (placed.RenderTransform == null && !placed.values.ContainsKey(Canvas.LeftProperty) && !(placed is Panel))
        {
            IEnumerator<UIElement> inside = placed.Inside().GetEnumerator();
            if (!inside.MoveNext()) return ScreenPosition(thing);
            placed = inside.Current;
        }
        return ScreenPosition(placed);
    }

    void Show(UIElement element)
    {
        if (Hidden(element)) return;
        if (element is TextBlock && ((TextBlock)element).Text != "") output.WriteLine(((TextBlock)element).Text);
        if (element is TextBox) output.WriteLine(((TextBox)element).Name + ": " + ((TextBox)element).Text);
        if (element is Button) output.WriteLine("[" + ((Button)element).Content + "]");
        if (element is Canvas && ((Canvas)element).Name != null)
        {
            Canvas canvas = (Canvas)element;
            string line = canvas.Name + ": " + canvas.Children.Count;
            for (int i = 0; i < canvas.Children.Count && i < 10; i++)
            {
                Point p = ThingPosition(canvas.Children[i]);
                line += string.Format(CultureInfo.InvariantCulture, " ({0:0},{1:0})", p.X, p.Y);
            }
            output.WriteLine(line);
        }
        foreach (UIElement child in element.Inside()) Show(child);
    }
}
