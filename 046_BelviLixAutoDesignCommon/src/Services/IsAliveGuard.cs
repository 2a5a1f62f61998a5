/*
 * Polls an IAlive object on a timer and raises Deceased when the object reports that it is no
 * longer alive. The timer starts in the constructor, using the interval in milliseconds as both
 * the first delay and the period. The timer stops after the first negative result, and Dispose
 * ends polling and drops the watched object.
 */
using BelviLix.AutoDesign.Common.Interfaces.Models;
using System;
using System.Threading;
using BelviLix.AutoDesign.Common.Interfaces.Services;

namespace BelviLix.AutoDesign.Common.Services
{
    public class IsAliveGuard : IDisposable
    {
        private static IAppServices Services = DIContainer.Instance.Resolve<IAppServices>();

        private IAlive? aliveObj;
        private Timer timer;
        private readonly int timerInterval;
        private readonly object sync = new object();

        public IsAliveGuard(IAlive isAlive, int checkInterval = 5000)
        {
            if (isAlive == null) throw new ArgumentNullException(nameof(isAlive));

            this.timerInterval = checkInterval;
            this.aliveObj = isAlive;

            this.timer = new Timer(TimerProc);

            this.StartAliveMonitoring();
        }

        public event EventHandler? Deceased;

        public void Dispose()
        {
            lock (this.sync)
            {
                this.timer.Dispose();
                this.aliveObj = null;
            }
        }

        private void StartAliveMonitoring()
        {
            // With the default of 5000, the first check runs 5 seconds after construction and then
            // every 5 seconds.
            this.timer.Change(timerInterval, timerInterval);
        }

        private void StopAliveMonitoring()
        {
            // A value of -1 for both arguments is Timeout.Infinite, which disables the timer
            // without disposing it.
            this.timer.Change(-1, -1);
        }

        private void TimerProc(object? state)
        {
            bool deceased;
            lock (this.sync)
            {
                // After Dispose, aliveObj is null, so the lifted comparison null == false is false
                // and a late tick does nothing.
                deceased = aliveObj?.IsAlive == false;
                if (deceased) this.StopAliveMonitoring();
            }
            if (deceased)
            {
                // The event is raised outside the lock, so handlers run without holding sync and
                // cannot hold up Dispose or other ticks.
                this.Deceased?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
