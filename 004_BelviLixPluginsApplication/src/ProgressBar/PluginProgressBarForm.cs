/*
 * Shows a small marquee progress window while other work runs, and closes it when that work
 * signals cancellation. Loading the form starts a background worker. The worker polls every 100 ms
 * until the token is cancelled or the form is closing. Progress reports are marshalled to the UI
 * thread to update the bar. The final close is posted back to the UI thread with BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace BelviLix.Plugins.Application.ProgressBar
{
    public partial class PluginProgressBarForm : Form
    {
        /// <summary>
        /// Cancelling this source from outside is the normal way to dismiss the form.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// Volatile because the UI thread sets it in FormClosing while the worker thread reads it
        /// in its loop.
        /// </summary>
        private volatile bool formClosed;

        public PluginProgressBarForm(string caption = "", string progressbarText = "")
        {
            InitializeComponent();
            if(!string.IsNullOrEmpty(progressbarText)) label1.Text = progressbarText;
            if (!string.IsNullOrEmpty(caption)) Text = caption;
        }

        public PluginProgressBarForm(CancellationTokenSource tokenSource, string caption = "", string progressbarText = "")
        {
            InitializeComponent();
            if(!string.IsNullOrEmpty(progressbarText)) label1.Text = progressbarText;
            if (!string.IsNullOrEmpty(caption)) Text = caption;
            this.tokenSource = tokenSource;
        }

        private void ProgressBarForm_Load(object sender, EventArgs e)
        {
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.RunWorkerAsync();
        }

        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Without a caller's token, a private one is made that nothing else can cancel, so
            // only the user closing the form ends the loop.
            if(tokenSource == null)
            {
                tokenSource = new CancellationTokenSource();
            }
            while(!tokenSource.IsCancellationRequested && !formClosed)
            {
                Thread.Sleep(100);
                if(IsHandleCreated)
                {
                    backgroundWorker1.ReportProgress(progressBar1.Maximum);
                }
            }
            // The form is not closed again if the user already closed it; BeginInvoke runs Close
            // on the UI thread that owns the window.
            if(!formClosed && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)Close);
            }
        }

        private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        private void PluginProgressBarForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag stops the worker loop within about 100 ms, and detaching the handlers keeps
            // later worker events from touching the closing form.
            formClosed = true;
            backgroundWorker1.DoWork -= BackgroundWorker1_DoWork;
            backgroundWorker1.ProgressChanged -= BackgroundWorker1_ProgressChanged;
        }
    }
}
