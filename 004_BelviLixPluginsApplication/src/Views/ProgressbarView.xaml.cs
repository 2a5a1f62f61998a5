/*
 * Shows a progress window that runs a caller-supplied process once its content has rendered,
 * passing itself in so the process can report progress and close the window. The bar runs from 0
 * to numberOfSteps. UpdateStatus stores the step and has the dispatcher apply it to the bar and
 * the counter text. CloseView ends the dialog with the caller's result.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for ProgressbarView.xaml
    /// </summary>
    public partial class ProgressbarView : Window
    {
        public ProgressbarView(string title, string operationDescription, int numberOfSteps, Func<ProgressbarView, bool> runProcess)
        {
            InitializeComponent();
            Title = title;
            OperationDesc.Content = operationDescription;
            this.runProcess = runProcess;
            ProgBar.Minimum = 0;
            currentStep = 0;
            ProgBar.Maximum = numberOfSteps;
            this.numberOfSteps = numberOfSteps;
            // For example, with 5 steps the label starts at "0/5".
            StatusText.Content = $"{currentStep}/{this.numberOfSteps}";
        }

        public void UpdateStatus(int stepNumber)
        {
            currentStep = stepNumber;
            // Invoke waits until DoEvents has run at Background priority, so the bar repaints even
            // when the caller reports progress from the UI thread.
            Dispatcher.Invoke(new ProgressBarDelegate(DoEvents), System.Windows.Threading.DispatcherPriority.Background);
        }

        public void DoEvents()
        {
            ProgBar.Value = currentStep;
            StatusText.Content = $"{currentStep}/{numberOfSteps}";
        }

        public void CloseView(bool status)
        {
            // This becomes the value that ShowDialog returns.
            DialogResult = status;
            Close();
        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            runProcess(this);
        }

        private delegate void ProgressBarDelegate();
        private Func<ProgressbarView, bool> runProcess;
        private int currentStep;
        private int numberOfSteps;
    }
}
