using RenriRix.Enums;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Transitions of <see cref="InsertState"/>.
    /// </summary>
    public static class InsertStateExtensions
    {
        /// <summary> True when the state is final: inserted, or failed in download or insert. </summary>
        public static bool IsCompleted(this InsertState state) =>
            state is InsertState.InsertedSuccessfully or InsertState.Finished
                or InsertState.DownloadFailed or InsertState.InsertFailed or InsertState.Error;

        public static bool IsSuccessful(this InsertState state) =>
            state is InsertState.InsertedSuccessfully or InsertState.Finished;

        /// <summary> The failed state of the phase the product is in: before the download ended a download failure, after it an insert failure. </summary>
        public static InsertState ToFailedState(this InsertState state) =>
            state is InsertState.NotStarted or InsertState.Downloading or InsertState.Downloaded
                ? InsertState.DownloadFailed
                : InsertState.InsertFailed;

        /// <summary> A cancel ends the product the same way a failure of its phase does. </summary>
        public static InsertState ToCanceledState(this InsertState state) => state.ToFailedState();
    }
}
