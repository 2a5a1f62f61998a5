// Stand-in for WPF's PresentationFramework (WPF cannot run here): message boxes, file dialogs and windows are not
// drawn; each is put to the host as a prompt (AppContext data "StandIn.Prompt", a Func<string, string>) and its answer
// decides the result.
using System;
using System.Collections.Generic;

namespace System.Windows
{
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }

    public enum MessageBoxImage { None = 0, Hand = 16, Stop = 16, Error = 16, Question = 32, Exclamation = 48, Warning = 48, Asterisk = 64, Information = 64 }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    [Flags]
    public enum MessageBoxOptions { None = 0, DefaultDesktopOnly = 131072, RightAlign = 524288, RtlReading = 1048576, ServiceNotification = 2097152 }

    public enum WindowStartupLocation { Manual = 0, CenterScreen = 1, CenterOwner = 2 }

    public enum ShutdownMode { OnLastWindowClose = 0, OnMainWindowClose = 1, OnExplicitShutdown = 2 }

    internal static class StandInPrompt
    {
        /// <summary>
        /// The host's answer to the prompt, or null when there is no host or no answer.
        /// </summary>
        internal static string Ask(string prompt) => (AppContext.GetData("StandIn.Prompt") as Func<string, string>)?.Invoke(prompt);
    }

    /// <summary>
    /// The answer "yes", "no", "ok" or "cancel" picks the button; no answer picks the default (the first button).
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        public static MessageBoxResult Show(string messageBoxText, string caption) => Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) => Show(messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => Show(messageBoxText, caption, button, icon, MessageBoxResult.None, MessageBoxOptions.None);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) => Show(messageBoxText, caption, button, icon, defaultResult, MessageBoxOptions.None);
        /// <summary>
        /// The owner argument is ignored in this stub; in WPF it is the window that owns the
        /// message box.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText) => Show(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption) => Show(messageBoxText, caption);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button) => Show(messageBoxText, caption, button);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => Show(messageBoxText, caption, button, icon);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            var allowed = button == MessageBoxButton.OK ? new[] { MessageBoxResult.OK }
                : button == MessageBoxButton.OKCancel ? new[] { MessageBoxResult.OK, MessageBoxResult.Cancel }
                : button == MessageBoxButton.YesNo ? new[] { MessageBoxResult.Yes, MessageBoxResult.No }
                : new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
            string answer = StandInPrompt.Ask($"[MessageBox {icon}] {caption}: {messageBoxText} [{string.Join("/", allowed)}]");
            foreach (var r in allowed)
                if (string.Equals(answer?.Trim(), r.ToString(), StringComparison.OrdinalIgnoreCase))
                    return r;
            return Array.IndexOf(allowed, defaultResult) >= 0 ? defaultResult : allowed[0];
        }
    }

    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformLength) { Left = Top = Right = Bottom = uniformLength; }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public bool Equals(Thickness t) => t.Left == Left && t.Top == Top && t.Right == Right && t.Bottom == Bottom;
        public override bool Equals(object o) => o is Thickness t && Equals(t);
        public override int GetHashCode() => Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode();
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
    }

    public class FrameworkElement : UIElement
    {
        public object DataContext { get; set; }
        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public object Tag { get; set; }
    }

    public class ExitEventArgs : EventArgs
    {
        public int ApplicationExitCode { get; set; }
    }

    public delegate void ExitEventHandler(object sender, ExitEventArgs e);

    /// <summary>
    /// The host's application object; there is one from the start, as in a host with WPF.
    /// </summary>
    public class Application : System.Windows.Threading.DispatcherObject
    {
        private static Application current;

        /// <summary>
        /// A second Application is accepted quietly here and Current stays the first; WPF throws
        /// InvalidOperationException when a second Application is made in the same AppDomain.
        /// </summary>
        public Application() { current ??= this; }

        /// <summary>
        /// Current is never null in this stub, as reading it makes an Application; in WPF it is
        /// null until one is created.
        /// </summary>
        public static Application Current => current ??= new Application();
        public Window MainWindow { get; set; }
        public ShutdownMode ShutdownMode { get; set; }
        /// <summary>
        /// Nothing in this stub adds to this collection, so it stays empty; WPF adds each window
        /// made on the application's thread.
        /// </summary>
        public WindowCollection Windows { get; } = new WindowCollection();
        public event ExitEventHandler Exit;
        public event EventHandler Startup;

        /// <summary>
        /// Loads a XAML view's content: nothing is parsed or built here, so the view keeps no content.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }

        public void Shutdown() => Shutdown(0);
        /// <summary>
        /// Shutdown here only raises Exit; WPF also closes the open windows and ends the
        /// dispatcher's loop.
        /// </summary>
        public void Shutdown(int exitCode) => Exit?.Invoke(this, new ExitEventArgs { ApplicationExitCode = exitCode });
    }

    public sealed class WindowCollection : System.Collections.ICollection
    {
        private readonly List<Window> windows = new List<Window>();
        public int Count => windows.Count;
        public Window this[int index] => windows[index];
        public bool IsSynchronized => false;
        public object SyncRoot => windows;
        public void CopyTo(Array array, int index) => ((System.Collections.ICollection)windows).CopyTo(array, index);
        public void CopyTo(Window[] array, int index) => windows.CopyTo(array, index);
        public System.Collections.IEnumerator GetEnumerator() => windows.GetEnumerator();
    }

    /// <summary>
    /// A window is not drawn: showing it puts "[Window title (type)]" to the host; ShowDialog answers true for
    /// "true"/"ok", false otherwise.
    /// </summary>
    public class Window : Controls.ContentControl
    {
        public string Title { get; set; }
        public Window Owner { get; set; }
        public bool? DialogResult { get; set; }
        public WindowStartupLocation WindowStartupLocation { get; set; }
        public event EventHandler Closed;

        public void Show()
        {
            IsVisible = true;
            StandInPrompt.Ask($"[Window shown] {Title} ({GetType().FullName})");
        }

        public bool? ShowDialog()
        {
            string answer = StandInPrompt.Ask($"[Window] {Title} ({GetType().FullName}) [true/false]")?.Trim();
            DialogResult = string.Equals(answer, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(answer, "ok", StringComparison.OrdinalIgnoreCase);
            Closed?.Invoke(this, EventArgs.Empty);
            return DialogResult;
        }

        public void Close()
        {
            IsVisible = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        public void Hide() => IsVisible = false;
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }
}

namespace Microsoft.Win32
{
    public abstract class CommonDialog
    {
        public object Tag { get; set; }
        public bool? ShowDialog() => RunDialog();
        /// <summary>
        /// The owner is ignored in this stub.
        /// </summary>
        public bool? ShowDialog(System.Windows.Window owner) => RunDialog();
        protected abstract bool? RunDialog();
    }

    /// <summary>
    /// The host's answer is the chosen file (several separated by '|'); no answer cancels.
    /// </summary>
    public abstract class CommonItemDialog : CommonDialog
    {
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
    }

    public abstract class FileDialog : CommonItemDialog
    {
        public string FileName { get; set; } = "";
        public string[] FileNames { get; protected set; } = new string[0];
        /// <summary>
        /// Any filter string is accepted here; WPF throws ArgumentException for one that is not
        /// made of description|pattern pairs.
        /// </summary>
        public string Filter { get; set; } = "";
        public string DefaultExt { get; set; }
        public bool AddExtension { get; set; } = true;

        protected override bool? RunDialog()
        {
            string answer = System.Windows.StandInPrompt.Ask($"[{GetType().Name}] {Title} {Filter}");
            if (string.IsNullOrWhiteSpace(answer)) return false;
            // Several '|'-separated names are taken even when Multiselect is false, where WPF's
            // OpenFileDialog returns a single file.
            FileNames = answer.Split('|');
            FileName = FileNames[0];
            if (AddExtension && !string.IsNullOrEmpty(DefaultExt) && string.IsNullOrEmpty(System.IO.Path.GetExtension(FileName)))
                FileName += DefaultExt.StartsWith(".") ? DefaultExt : "." + DefaultExt;
            return true;
        }
    }

    public sealed class OpenFileDialog : FileDialog
    {
        public bool Multiselect { get; set; }
    }

    public sealed class SaveFileDialog : FileDialog
    {
    }
}
