/*
 * Finds the server document for a local path through its first matching GUID, turns that GUID into
 * project and document ids, and fetches the document; true only when the fetch returns a non-empty
 * result.
 */
using System;
using System.Runtime.InteropServices;
using MagiBPWWrapper;

namespace AlbeTor.BentleyProjectWise
{
    internal partial class Service
    {
        // copies the server's document to its local working location
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SyncFile(string filePathName)
        {
            AssertUserLoggedIn();

            Guid docGuid = Wrapper.GetFirstGuidFromFileName(filePathName);
            if (docGuid == Guid.Empty)
            {
                return false;
            }

            int projID = 0, docID = 0;
            // A missing GUID returns false without logging; a failed id lookup logs the last error
            // first.
            if (!(Wrapper.GetIdsFromGuidString(docGuid.ToString(), ref projID, ref docID)))
            {
                LogLastError();
                return false;
            }
            return !string.IsNullOrEmpty(FetchDocumentFromServer(projID, docID));
        }
    }
}
