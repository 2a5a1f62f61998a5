/*
 * Exception type for failures on other threads, with the standard three constructors;
 * CFormDirector receives it through the thread manager's unhandledException event and logs it.
 */
using System;

namespace QProductBrowse.QProductBrowserForm.QProductBrowseThreading
{
    class CUnhandledThreadException : Exception
    {
        public CUnhandledThreadException() { }
        public CUnhandledThreadException(string message) : base(message) { }
        public CUnhandledThreadException(string message, Exception inner) : base(message, inner) { }
    }
}
