/*
 * Creates browser dialogs, handing back a CFormDirector behind the IBrowserDialog interface.
 */
using System.Windows.Forms;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.Interfaces;
using QProductBrowse.Common;

namespace QProductBrowse
{
    class CBrowserDialogFactory
    {
        public static IBrowserDialog createBrowserDialog()
        {
            return new CFormDirector();
        }
    } 
}
