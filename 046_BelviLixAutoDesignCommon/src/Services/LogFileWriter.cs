using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Models.Events;
using BelviLix.AutoDesign.Common.Interfaces.Models;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Logging;

namespace BelviLix.AutoDesign.Common.Services
{
    /// <summary>
    /// A single background task drains the queue into one file. Entries are written in enqueue
    /// order.
    /// </summary>
    public class LogFileWriter : ILogFileWriter, INewLogEntryHandlerProvider, IDisposable
    {
        /// <summary>
        /// Initialized new log file writer instance.
        /// Each writer instance can only be paired with a single log file name.
        /// </summary>
        /// <param name="file">An absolute file path</param>
        public LogFileWriter(string file)
        {
            if (string.IsNullOrEmpty(file))
                throw new ArgumentNullException(nameof(file));

            this.File = file;
            this.Queue = new Queue<ILogEntry>();
        }


        #region Properties
        private readonly object lockQueue = new object();
        private Task WriterTask { get; set; }
        private CancellationTokenSource CancelSource { get; set; }
        private Queue<ILogEntry> Queue { get; set; }

        /// <summary>
        /// Each read creates a new delegate. Unsubscribing with a second read still matches,
        /// because delegate equality compares target and method.
        /// </summary>
        public NewLogEntryHandler NewLogEntryHandler => new NewLogEntryHandler(this.HandleNewLogEntry);

        /// <summary>
        /// Allow the log service to create log file's missing directories
        /// per each new entry.
        /// </summary>
        public bool CanCreateMissingDirectories { get; set; }

        /// <summary>
        /// Absolute path to the log file.
        /// </summary>
        public string File { get; }
        #endregion


        [System.Diagnostics.DebuggerHidden()]
        private void Enqueue(ILogEntry entry)
        {
            lock (lockQueue)
            {
                // The first entry starts the writer, so settings made after construction (such as
                // CanCreateMissingDirectories in an object initializer) apply when the file is opened.
                if (this.WriterTask == null)
                    Start();
                Queue.Enqueue(entry);
            }
        }
        [System.Diagnostics.DebuggerHidden()]
        private ILogEntry? Dequeue()
        {
            lock (lockQueue)
            {
                if (Queue.Count > 0)
                {
                    return Queue.Dequeue();
                }
            }
            return null;
        }

        public void Write(ILogEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException(nameof(entry));

            Enqueue(entry);
        }
        public void HandleNewLogEntry(object sender, NewLogEntryArgs args)
        {
            if (args == null)
                throw new ArgumentNullException(nameof(args));
            if (args.LogEntry == null)
                throw new ArgumentNullException("args.LogEntry");

            Enqueue(args.LogEntry);
        }

        private void Start()
        {
            if (this.CancelSource != null)
                throw new ApplicationException("Attempted to start second log writer task.");

            // The file is opened here, so a path that cannot be opened fails the write that starts
            // the writer, and nothing is queued.
            FileStream fileStream = this.OpenFileStream(File);
            this.CancelSource = new CancellationTokenSource();
            CancellationToken token = CancelSource.Token;

            // The loop polls without waiting, so it keeps a thread busy while the queue is empty.
            // Entries still queued at cancellation are written before it ends; the task runs even when
            // cancelled before it started.
            this.WriterTask = Task.Run(() =>
            {
                using (FileStream fs = fileStream)
                {
                    while (!token.IsCancellationRequested || Queue.Count > 0)
                    {
                        ILogEntry? entry = Dequeue();
                        if (entry != null)
                        {
                            string? content = entry.ToLogString();

                            this.InvokeOnBeforeWrite(ref content);

                            if (content == null)
                                content = string.Empty;

                            // A new UTF8Encoding(true) is created per entry. GetBytes does not
                            // emit the BOM, so none is written. Each entry is followed by a blank
                            // line.
                            byte[] info = new UTF8Encoding(true).GetBytes(content + Environment.NewLine + Environment.NewLine);
                            fs.Write(info, 0, info.Length);
                            // Flushing after each entry keeps the file current if the process ends
                            // abruptly.
                            fs.Flush();
                        }
                    }
                    fs.Close();
                }
            });
        }

        private FileStream OpenFileStream(string file)
        {
            if (string.IsNullOrEmpty(file))
                throw new ArgumentNullException(nameof(file));

            if (string.IsNullOrEmpty(System.IO.Path.GetFileName(file)))
                throw new ArgumentException($"The given file path '{file}' is missing filename.");

            file = System.IO.Path.GetFullPath(file);
            string? fileRoot = System.IO.Path.GetPathRoot(file);

            if (!Directory.Exists(fileRoot))
                throw new DirectoryNotFoundException($"Root '{fileRoot}' to the log file doesn't exist.");

            // For example, C:\logs\app.log gives C:\logs.
            string? fileDirectory = System.IO.Path.GetDirectoryName(file);

            if (!Directory.Exists(fileDirectory) && CanCreateMissingDirectories)
            {
                fileDirectory.EnsurePath();
            }

            if (!Directory.Exists(fileDirectory))
                throw new DirectoryNotFoundException($"Log file target directory '{fileDirectory}' doesn't exist.");

            // Create truncates an existing file, so each writer starts an empty log.
            return System.IO.File.Create(this.File);
        }

        /// <summary>
        /// Invokes all OnBeforeWrite events that are subscribed to the this OnBeforeWrite event in a current instance of Log File Writer.
        /// </summary>
        /// <param name="content">The content that is given to OnBeforeWrite event Handler</param>
        private void InvokeOnBeforeWrite(ref string? content)
        {
            // Every handler receives the same args object, so each one sees the previous handler's
            // edits. Only the final content is written.
            BeforeWriteArgs args = new BeforeWriteArgs(content);

            if (this._OnBeforeWrite != null)
            {
                foreach (BeforeWriteHandler handler in _OnBeforeWrite.GetInvocationList())
                {
                    handler(this, args);
                }
                content = args.Content;
            }
        }

        #region Events
        private event BeforeWriteHandler _OnBeforeWrite;
        public event BeforeWriteHandler OnBeforeWrite
        {
            add { this._OnBeforeWrite += value; }
            remove { this._OnBeforeWrite -= value; }
        }

        #endregion

        /// <summary>
        /// Cancel signals the task, which writes what is queued and ends; it is disposed once it has
        /// completed.
        /// </summary>
        public void Dispose()
        {
            this.CancelSource?.Cancel();
            this.WriterTask?.ContinueWith(_ => { }).Wait();
            this.WriterTask?.Dispose();
        }
    }
}
