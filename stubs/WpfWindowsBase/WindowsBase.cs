// Stand-in for WPF's WindowsBase (WPF cannot run here): dependency object base classes, 2D value types, the dispatcher.
using System;
using System.Globalization;
using System.Threading;

namespace System.Windows.Threading
{
    public enum DispatcherPriority { Invalid = -1, Inactive = 0, SystemIdle = 1, ApplicationIdle = 2, ContextIdle = 3, Background = 4, Input = 5, Loaded = 6, Render = 7, DataBind = 8, Normal = 9, Send = 10 }

    public enum DispatcherOperationStatus { Pending = 0, Aborted = 1, Completed = 2, Executing = 3 }

    /// <summary>
    /// Runs work at once on the calling thread: there is no message loop here.
    /// </summary>
    public sealed class Dispatcher
    {
        private static readonly ThreadLocal<Dispatcher> current = new ThreadLocal<Dispatcher>(() => new Dispatcher());
        private Dispatcher() { Thread = Thread.CurrentThread; }
        public static Dispatcher CurrentDispatcher => current.Value;
        public Thread Thread { get; }
        public bool CheckAccess() => Thread.CurrentThread == Thread;
        /// <summary>
        /// VerifyAccess never throws in this stub, here or in DispatcherObject; WPF throws
        /// InvalidOperationException when it is called from a thread other than the dispatcher's.
        /// </summary>
        public void VerifyAccess() { }
        public void Invoke(Action callback) => callback();
        public void Invoke(Action callback, DispatcherPriority priority) => callback();
        public TResult Invoke<TResult>(Func<TResult> callback) => callback();
        public TResult Invoke<TResult>(Func<TResult> callback, DispatcherPriority priority) => callback();
        public object Invoke(Delegate method, params object[] args) => method.DynamicInvoke(args);
        public object Invoke(DispatcherPriority priority, Delegate method) => method.DynamicInvoke();
        /// <summary>
        /// BeginInvoke and InvokeAsync run the work at once on the caller and ignore priority, so
        /// the operation returned is already Completed; WPF queues the work for the dispatcher's
        /// thread.
        /// </summary>
        public DispatcherOperation BeginInvoke(Delegate method, params object[] args) => new DispatcherOperation(method.DynamicInvoke(args));
        public DispatcherOperation BeginInvoke(DispatcherPriority priority, Delegate method) => new DispatcherOperation(method.DynamicInvoke());
        public DispatcherOperation InvokeAsync(Action callback) { callback(); return new DispatcherOperation(null); }
    }

    public sealed class DispatcherOperation
    {
        internal DispatcherOperation(object result) { Result = result; }
        public object Result { get; }
        public DispatcherOperationStatus Status => DispatcherOperationStatus.Completed;
        public DispatcherOperationStatus Wait() => Status;
    }

    public abstract class DispatcherObject
    {
        protected DispatcherObject() { Dispatcher = Dispatcher.CurrentDispatcher; }
        public Dispatcher Dispatcher { get; }
        public bool CheckAccess() => Dispatcher.CheckAccess();
        public void VerifyAccess() { }
    }
}

namespace System.Windows
{
    public class DependencyObject : Threading.DispatcherObject
    {
    }

    public abstract class Freezable : DependencyObject
    {
        public bool IsFrozen { get; private set; }
        public bool CanFreeze => true;
        public void Freeze() => IsFrozen = true;
        /// <summary>
        /// Clone is shallow here and the copy keeps IsFrozen; WPF's Clone makes a deep copy that
        /// can be changed.
        /// </summary>
        public Freezable Clone() => (Freezable)MemberwiseClone();
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public void Offset(double offsetX, double offsetY) { X += offsetX; Y += offsetY; }
        public static Point operator +(Point p, Vector v) => new Point(p.X + v.X, p.Y + v.Y);
        public static Point operator -(Point p, Vector v) => new Point(p.X - v.X, p.Y - v.Y);
        public static Vector operator -(Point a, Point b) => new Vector(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point a, Point b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point a, Point b) => !(a == b);
        public override bool Equals(object o) => o is Point p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
        /// <summary>
        /// This stub always separates the numbers with ','; WPF uses ';' when the culture's decimal
        /// separator is a comma.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0},{1}", X, Y);
    }

    public struct Vector
    {
        public Vector(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        public double LengthSquared => X * X + Y * Y;
        public void Normalize() { double l = Length; X /= l; Y /= l; }
        public void Negate() { X = -X; Y = -Y; }
        public static double AngleBetween(Vector a, Vector b) => Math.Atan2(a.X * b.Y - a.Y * b.X, a.X * b.X + a.Y * b.Y) * 180 / Math.PI;
        public static double CrossProduct(Vector a, Vector b) => a.X * b.Y - a.Y * b.X;
        public static Vector operator +(Vector a, Vector b) => new Vector(a.X + b.X, a.Y + b.Y);
        public static Vector operator -(Vector a, Vector b) => new Vector(a.X - b.X, a.Y - b.Y);
        public static Vector operator -(Vector a) => new Vector(-a.X, -a.Y);
        public static Vector operator *(Vector a, double f) => new Vector(a.X * f, a.Y * f);
        public static Vector operator *(double f, Vector a) => new Vector(a.X * f, a.Y * f);
        public static double operator *(Vector a, Vector b) => a.X * b.X + a.Y * b.Y;
        public static Vector operator /(Vector a, double f) => new Vector(a.X / f, a.Y / f);
        public static bool operator ==(Vector a, Vector b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector a, Vector b) => !(a == b);
        public override bool Equals(object o) => o is Vector v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0},{1}", X, Y);
    }

    public struct Size
    {
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool IsEmpty => Width < 0;
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rect(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;
        public bool Contains(Point p) => p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;
    }
}
