using System;
using RenriRix.Enums;
using RenriRix.Exceptions;
using RenriRix.Factories;
using RenriRix.Handlers;
using RenriRix.ViewModels;

using static RenriRix.Enums.MessageViewMethod;
using static RenriRix.Enums.ResourceCode;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the ViewModelWithNavigationBase class.
    /// </summary>
    public static class ViewModelWithNavigationBaseExtensions
    {
        public static bool Navigate(this ViewModelWithNavigationBase viewModel, AppView key, bool allowBackwardNavigation = false)
        {
            // The third argument is passed as true here and in TryNavigate.
            return viewModel.Navigate(key.ToString(), allowBackwardNavigation, true);
        }

        /// <summary>
        /// <para>Tries to navigate to a view.
        /// Returns true, if the view navigation was successful, otherwise false.</para>
        /// <para>As switching from a view to another view could throw an exception, this method should be used
        /// when the exception shall be handled directly in the view model instead of the view (e.g. loading view).
        /// Unlike the Navigate method, this method does catch exceptions and handles respectively displays occurring exceptions.</para>
        /// </summary>
        public static bool TryNavigate(this ViewModelWithNavigationBase viewModel, AppView key, bool allowBackwardNavigation = false)
        {
            return TryNavigate(viewModel, key.ToString(), allowBackwardNavigation);
        }

        /// <summary>
        /// Tries to navigate to a view.
        /// Returns true, if the view navigation was successful, otherwise false.
        ///
        /// As switching from a view to another view could throw an exception, this method should be used
        /// when the exception shall be handled directly in the view model instead of the view (e.g. loading view).
        /// Unlike the Navigate method, this method does catch exceptions and handles respectively displays occurring exceptions.
        /// </summary>
        public static bool TryNavigate(this ViewModelWithNavigationBase viewModel, string key, bool allowBackwardNavigation = false)
        {
            try
            {
                bool success = viewModel.Navigate(key, allowBackwardNavigation, true);

                // A false result is shown as a warning but still returned as false, not thrown.
                if (!success)
                {
                    // navigation failed
                    ErrorHandler.HandleError(WarningViewNavigationFailed, true, DefaultForLevel);
                }
                return success;
            }
            catch (MCCException mccEx)
            {
                // handle the error
                ErrorHandler.HandleError(mccEx, true, DefaultForLevel);
            }
            catch (Exception ex)
            {
                // handle the error
                ErrorHandler.HandleError(MCCExceptionFactory.CreateMCCException(ErrorViewNavigationFailed, " (" + key + ")", ex), true, DefaultForLevel);
            }
            return false;
        }
    }
}
