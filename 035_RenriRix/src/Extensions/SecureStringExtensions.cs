/*
 * Copies SecureString contents to and from plain managed strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the SecureString class.
    /// </summary>
    public static class SecureStringExtensions
    {
        public static string GetValue(this SecureString secureString)
        {
            IntPtr bstr = IntPtr.Zero;
            try
            {
                // The contents are placed in unmanaged memory, which the finally block zeroes and
                // frees even if the string conversion throws.
                bstr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(bstr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(bstr);
            }
        }

        public static void SetValue(this SecureString secureString, string value)
        {
            // Clearing first makes the new value replace the old one instead of being appended; a
            // null value leaves the string empty.
            secureString.Clear();
            if (value != null)
            {
                foreach (var c in value)
                {
                    secureString.AppendChar(c);
                }
            }
        }
    }
}
