using System;
using System.Windows.Threading;

namespace BelviLix.Plugins.UI.Views
{
    // Progress bar for MCC operations. For internal use only.
    public partial class ProgressbarView
    {
        /// <summary>
        /// Progress bar step.
        /// </summary>
        private delegate void ProgressBarDelegate();

        // Progress bar current step.
        // A number between 0 and the total steps.
        private int CurrentStep { get; set; }

        /// Stores the number of steps to be performed.
        private int NumberOfSteps { get; set; }

        // Store the function to be called when the window is loaded.
        // The function runs the specific process that the progress bar
        // dialog is tracking.
        private Func<ProgressbarView, bool> runProcess;

        // Value to multiple against CurrentStep.
        private double stepMultiplier;
        // Should the dialog use percentages when calculating the progress.
        private bool userPercentages;

        // Create a progress bar dialog based on a step sequence
        public ProgressbarView(string title, string operationDescription, int numberOfSteps,
            Func<ProgressbarView, bool> runProcess, bool showPercentages = true)
        {
            // Named elements such as ProgBar, OperationDesc and StatusText are only assigned once
            // InitializeComponent has run, so it has to come before any of the assignments below.
            InitializeComponent();

            Title = title;
            OperationDesc.Content = operationDescription;
            this.runProcess = runProcess;

            ProgBar.Minimum = 0;
            CurrentStep = 0;
            userPercentages = showPercentages;
            NumberOfSteps = numberOfSteps;
            if (showPercentages)
            {
                // percentages
                ProgBar.Maximum = 100;
                // With numberOfSteps = 4 the multiplier is 25, so step 3 shows 75%. A
                // numberOfSteps of zero makes the double division give infinity rather than throw.
                stepMultiplier = 100.0 / numberOfSteps;
                StatusText.Content = string.Format("{0}%", CurrentStep * stepMultiplier);
            }
            else
            {
                // We are using the actual numbers for progress.
                ProgBar.Maximum = numberOfSteps;
                // Here the bar maximum is the step count itself, so the text reads as "0/4" at the
                // start.
                StatusText.Content = string.Format("{0}/{1}", CurrentStep, NumberOfSteps);
            }
        }

        /// Update the progress bar and the text description
        /// in the dialog.
        /// <param name="stepNumber">
        /// Step to advance to
        /// </param>
        public void UpdateStatus(int stepNumber)
        {
            CurrentStep = stepNumber;
            // Invoke is synchronous, so the display is refreshed before UpdateStatus returns.
            // Background priority lets the dispatcher handle pending work such as layout and
            // rendering first.
            Dispatcher.Invoke(DispatcherPriority.Background, new ProgressBarDelegate(this.DoEvents));
        }

        // Closes the window with the given result when the operation
        // has finished.
        public void Completed(bool successfully = true)
        {
            // Setting DialogResult also closes the window, and it is only allowed when the window
            // was opened with ShowDialog; a window opened with Show throws here.
            DialogResult = successfully;
            Close();
        }

        /// Update the progress bar and the text description
        /// in the dialog.
        public void DoEvents()
        {
            if (userPercentages)
            {
                // percentages
                var progress = CurrentStep * stepMultiplier;
                // No clamping is done, so a step beyond NumberOfSteps sets a value past Maximum,
                // and the text then shows more than 100%.
                ProgBar.Value = progress;
                StatusText.Content = string.Format("{0}%", progress);
            }
            else 
            {
                // Use the actual number instead of percentages
                ProgBar.Value = CurrentStep;
                StatusText.Content = string.Format("{0}/{1}", CurrentStep, NumberOfSteps);
            }
        }

        /// Function to be invoked when the content is rendered
        /// (happens after the "window is ready").
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            /// Run the process that updates the progress bar.
            runProcess.Invoke(this);
        }
    }
}
