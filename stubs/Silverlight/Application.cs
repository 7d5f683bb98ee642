// Stand-in for Silverlight's Application, Deployment, resources and browser page (System.Windows,
// System.Windows.Interop, System.Windows.Resources, System.Windows.Browser): only what the game
// calls. The host program (stubs/Host) raises Startup and Exit and sets the page address and size.
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        internal void RaiseStartup()
        {
            Dispatcher.Run(delegate { if (Startup != null) Startup(this, new StartupEventArgs()); });
        }

        internal void RaiseExit()
        {
            Dispatcher.Run(delegate { if (Exit != null) Exit(this, EventArgs.Empty); });
        }

        // An exception out of a callback comes here; unless a handler marks it handled it ends
        // the program, as it ends the plug-in.
        internal void RaiseUnhandled(Exception ex)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs();
            args.ExceptionObject = ex;
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            if (!args.Handled)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        // "/Assembly;component/Path" names the resource Path of that assembly; null when missing.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string text = uriResource.OriginalString.TrimStart('/');
            int split = text.IndexOf(";component/");
            if (split < 0)
            {
                return null;
            }
            Assembly assembly = Assembly.Load(text.Substring(0, split));
            Stream stream = assembly.GetManifestResourceStream(text.Substring(split + ";component/".Length));
            if (stream == null)
            {
                return null;
            }
            return new StreamResourceInfo(stream);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; private set; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();

        // A new plug-in instance starts with nothing queued from an earlier one.
        internal static void Reset()
        {
            Current = new Deployment();
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    public class Content
    {
        public double ActualWidth { get; internal set; }
        public double ActualHeight { get; internal set; }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; private set; }

        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlDocument Document { get; } = new HtmlDocument();
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlDocument
    {
        public Uri DocumentUri { get; internal set; }
    }

    public class HtmlWindow
    {
        // What the page was asked to run; the host prints it, a test reads it.
        internal List<string> evaluated = new List<string>();

        public object Eval(string code)
        {
            lock (evaluated)
            {
                evaluated.Add(code);
            }
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    // Only imported by the game.
    internal class InkPlaceholder
    {
    }
}

namespace System.Windows.Documents
{
    // Only imported by the game.
    internal class DocumentsPlaceholder
    {
    }
}
