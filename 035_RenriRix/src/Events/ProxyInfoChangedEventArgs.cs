/*
 * Carries the proxy settings from before and after a change, so a listener can compare them.
 */
using System;
using EO.Base;

namespace RenriRix.Events
{
    public class ProxyInfoChangedEventArgs : EventArgs
    {
        public ProxyInfoChangedEventArgs(ProxyInfo oldInfo, ProxyInfo newInfo)
        {
            OldInfo = oldInfo;
            NewInfo = newInfo;
        }

        public ProxyInfo OldInfo { get; }
        public ProxyInfo NewInfo { get; }
    }
}
