/*
 * Edits proxy settings for a view and saves them through ConfigManager.Proxy: the proxy source
 * (none, system or user-defined), protocol, host, port and optional credentials. Every edit raises
 * CanExecuteChanged on the save command. Its CanExecute compares the form with the saved values
 * and also keeps the password in step with the view, which arrives as an IPasswordOwner command
 * parameter. The password is held in a SecureString. The reset commands set IsReseting while they
 * refill the fields, so the notifications they trigger can neither save nor pull a stale password
 * from the view; afterwards the next save query pushes the restored password back to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using EO.Base;
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers;
using RenriRix.Interfaces;
using RenriRix.Utils;

namespace RenriRix.ViewModels
{
    public class ProxySettingsViewModel : ViewModelBase
    {
        #region Texts

        public static string TitleText => Resources.SettingsProxyTitle;
        public static string EnableDisableGroupLabel => Resources.LabelProxySettingsEnableDisableGroupHeader;
        public static string DisableProxyRadioButtonLabel => Resources.LabelProxySettingsDisableProxyUse;
        public static string EnableProxyRadioButtonLabel => Resources.LabelProxySettingsEnableProxyUse;
        public static string UseCredentialsCheckBoxLabel => Resources.LabelProxySettingsUseCredentials;
        public static string UseSystemRadioButtonLabel => Resources.LabelProxySettingsUseSystemProxy;

        public static string GeneralSettingsGroupLabel => Resources.LabelProxySettingsGeneralGroupHeader;
        public static string ProtocolLabel => $"{Resources.LabelProtocol}:";
        public static string AddressLabel => $"{Resources.LabelAddress}:";
        public static string PortLabel => $"{Resources.LabelPort}:";

        public static string CredentialsGroupLabel => Resources.LabelProxySettingsCredentialsGroupHeader;
        public static string UsernameLabel => $"{Resources.LabelUsername}:";
        public static string PasswordLabel => $"{Resources.LabelPassword}:";

        public static string SaveButtonLabel => Resources.LabelSave ?? "";
        public static string ResetButtonLabel => Resources.LabelReset ?? "";


        #endregion Texts

        #region Constants

        /// <summary>
        /// The protocol used when SelectedProtocolName is missing or is not a ProxyType name, and
        /// when the form is cleared.
        /// </summary>
        public const ProxyType DefaultProxyType = ProxyType.Http;

        #endregion Constants

        #region Fields

        public int _Port;
        public string _SelectedProtocolName;
        public string _Url;
        public string _Username;
        public string _Domain;
        SecureString _Password;
        ProxySource _ProxySource;
        public bool _UseCredentialsChecked;
        /// <summary>
        /// Set when a reset finishes. The next save query that reaches the password branch writes
        /// the model password into the view once and then clears this flag.
        /// </summary>
        bool firstSaveProxySettingsCanExecuteAfterReset;

        #endregion Fields

        #region ProxySettingsProperties

        /// <summary>
        /// True only while a reset command runs, and CanSave returns false for that whole time. The
        /// private setter lets other code in the assembly read the flag but not change it.
        /// </summary>
        internal bool IsReseting
        {
            get;
            private set;
        }

        /// <summary>
        /// CanExecute is queried many times while a reset changes fields; this flag makes sure the
        /// password is pushed into the view only once per reset.
        /// </summary>
        bool IsPasswordReseted
        {
            get;
            set;
        }

        public int Port
        {
            get => _Port;
            set
            {
                if (_Port != value)
                {
                    _Port = value;
                    OnPropertyChanged(nameof(Port));
                    OnPropertyChanged(nameof(UrlTooltip));
                    SaveProxySettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }



        /// <summary>
        /// Accepts 1 to 65535. The 0 that a cleared ProxyInfo sets therefore counts as no port.
        /// </summary>
        public bool IsPortValid => Port > 0 && Port <= IPEndPoint.MaxPort;
        public int DefaultPort => ProxyUtils.GetDefaultPort(Url);
        public List<string> ProtocolsNamesList { get; } = Enum.GetNames(typeof(ProxyType)).ToList();

        public string SelectedProtocolName
        {
            get => _SelectedProtocolName;
            set
            {
                if (_SelectedProtocolName != value)
                {
                    _SelectedProtocolName = value;
                    OnPropertyChanged(nameof(SelectedProtocolName));
                    OnPropertyChanged(nameof(UrlTooltip));
                    SaveProxySettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsProtocolSelectionEnabled
        {
            get;
            set;
        } = true;

        public ProxyType SelectedProtocol
        {
            // Parsing is case-sensitive. A null or unknown name, such as the initial null, falls
            // back to Http.
            get => Enum.TryParse(SelectedProtocolName, out ProxyType type) ? type : DefaultProxyType;
            set => SelectedProtocolName = value.ToString();
        }

        public string Url
        {
            get => _Url;
            set
            {
                if (_Url != value)
                {
                    // Stores the host portion when InternetUtils can extract one, and the raw text
                    // otherwise, so Url may differ from what was typed.
                    _Url = InternetUtils.TryGetHost(value, out string hostUrl) ? hostUrl : value;
                    OnPropertyChanged(nameof(Url));
                    OnPropertyChanged(nameof(UrlTooltip));
                    SaveProxySettingsCommand.RaiseCanExecuteChanged();
                    // Port and protocol are read from the typed text, not from the stored host. A
                    // valid port is kept; only a port of 0 or out of range is replaced by one
                    // found in the text. Setting SelectedProtocol here raises the tooltip and
                    // save-state notifications again.
                    if (!IsPortValid && InternetUtils.TryGetPort(value, out int port))
                    {
                        Port = port;
                    }

                    if (ProxyUtils.TryGetProxyType(value, out ProxyType proxyType))
                    {
                        SelectedProtocol = proxyType;
                    }
                }
            }
        }


        public bool IsUrlValid => !string.IsNullOrEmpty(Url) && Uri.TryCreate(Url, System.UriKind.RelativeOrAbsolute, out _);

        /// <summary>
        /// Builds a preview of the proxy endpoint. An invalid Url or Port returns the
        /// invalid-address text, and so does any exception from parsing or name resolution.
        /// </summary>
        public string UrlTooltip
        {
            get
            {
                try
                {
                    if (IsUrlValid && IsPortValid)
                    {
                        // GetFixedUrl strips an http or https prefix and trailing slashes before
                        // the host is extracted.
                        string hostname = InternetUtils.GetHost(GetFixedUrl(Url));
                        string protocol = string.Empty;
                        switch (SelectedProtocol)
                        {
                            case ProxyType.Http:
                                protocol = "http://";
                                break;
                            case ProxyType.Https:
                                protocol = "https://";
                                break;
                            case ProxyType.Socks4:
                                break;
                            case ProxyType.Socks4a:
                                break;
                            case ProxyType.Socks5:
                                break;
                        }
                        string endSlash = string.IsNullOrEmpty(protocol) ? string.Empty : "/";
                        string tooltip = $"{protocol}{hostname}:{Port}{endSlash}";
                        // Matches a dotted IPv4 address anywhere in the hostname. Anything that
                        // does not match is treated as a name to resolve.
                        Regex regex = new Regex("((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)");
                        if (!regex.IsMatch(hostname))
                        {
                            // A resolved name adds one line per address in the same format. A name
                            // that cannot be resolved gets the not-recognized note appended to the
                            // first line.
                            if (InternetUtils.TryGetIPs(hostname, out System.Net.IPAddress[] addresses))
                            {
                                foreach (System.Net.IPAddress address in addresses)
                                {
                                    tooltip += $"\n{protocol}{address}:{Port}{endSlash}";
                                }
                            }
                            else
                            {
                                tooltip += $" {Resources.SettingsProxyAddressNotRecognizedTooltip}";
                            }
                        }

                        return tooltip;
                    }
                }
                catch (Exception) { }

                return Resources.SettingsProxyInvalidAddressTooltip;
            }
        }

        public string Username
        {
            get => _Username;
            set
            {
                if (_Username != value)
                {
                    _Username = value;
                    OnPropertyChanged(nameof(Username));
                    SaveProxySettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsUsernameValid => !string.IsNullOrEmpty(Username);

        public string Domain
        {
            get => _Domain;
            set
            {
                if (_Domain != value)
                {
                    _Domain = value;
                    OnPropertyChanged(nameof(Domain));
                    SaveProxySettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The getter converts the SecureString back to text, or returns null when nothing is
        /// stored.
        /// </summary>
        internal string Password
        {
            get => _Password == null ? null : _Password.GetValue();
            set => SetPassword(value, canNotify: true);
        }

        /// <summary>
        /// Null or empty input clears the SecureString, and this counts as a change only if it held
        /// characters. Otherwise the existing instance is reused and overwritten only when the text
        /// differs. canNotify is false when called from SaveProxySettingsCanExecute, so reading the
        /// view's password during a CanExecute query does not raise CanExecuteChanged again for the
        /// same command. No PropertyChanged is raised here.
        /// </summary>
        void SetPassword(string value, bool canNotify)
        {
            var changed = false;
            if (string.IsNullOrEmpty(value))
            {
                changed = _Password != null && _Password.Length > 0;
                _Password = null;
            }
            else if (Password != value)
            {
                if (_Password == null)
                {
                    _Password = new SecureString();
                }

                _Password.SetValue(value);
                changed = true;
            }

            if (canNotify && changed)
            {
                SaveProxySettingsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsPasswordValid => _Password != null && _Password.Length > 0;

        /// <summary>
        /// The three flags act as radio buttons over one ProxySource. A true value selects its
        /// source, while false is ignored because the newly checked button sets its own value.
        /// </summary>
        public bool ProxyUseEnabled
        {
            get => ProxySource == ProxySource.User;
            set
            {
                if (value)
                {
                    ProxySource = ProxySource.User;
                }
            }
        }

        public bool ProxyUseDisabled
        {
            get => ProxySource == ProxySource.None;
            set
            {
                if (value)
                {
                    ProxySource = ProxySource.None;
                }
            }
        }

        public bool UseSystemProxy
        {
            get => ProxySource == ProxySource.System;
            set
            {
                if (value)
                {
                    ProxySource = ProxySource.System;
                }
            }
        }

        /// <summary>
        /// The view changes this only through the three flags. A real change refreshes all three of
        /// them plus ProxyCredentialsEnabled.
        /// </summary>
        ProxySource ProxySource
        {
            get => _ProxySource;
            set
            {
                if (value != _ProxySource)
                {
                    _ProxySource = value;
                    OnEnableProxyUseFlagsChanged();
                }
            }
        }

        void OnEnableProxyUseFlagsChanged()
        {
            OnPropertyChanged(nameof(ProxyUseEnabled));
            OnPropertyChanged(nameof(ProxyUseDisabled));
            OnPropertyChanged(nameof(UseSystemProxy));
            OnPropertyChanged(nameof(ProxyCredentialsEnabled));
            SaveProxySettingsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Notifies through the same helper as the source flags because ProxyCredentialsEnabled
        /// depends on both.
        /// </summary>
        public bool UseCredentialsChecked
        {
            get => _UseCredentialsChecked;
            set
            {
                if (_UseCredentialsChecked != value)
                {
                    _UseCredentialsChecked = value;
                    OnEnableProxyUseFlagsChanged();
                }
            }
        }

        /// <summary>
        /// The credential fields are editable only for a user-defined proxy with the box checked.
        /// </summary>
        public bool ProxyCredentialsEnabled => ProxyUseEnabled && UseCredentialsChecked;

        /// <summary>
        /// Credentials are saved only when the box is checked and both username and password are
        /// non-empty.
        /// </summary>
        bool UseCredentials => UseCredentialsChecked && IsUsernameValid && IsPasswordValid;

        /// <summary>
        /// The getter yields null for an invalid host or port. Domain is not passed into the
        /// ProxyInfo built here.
        /// </summary>
        ProxyInfo ProxyInfo
        {
            get => !IsUrlValid || !IsPortValid
                    ? null
                    : UseCredentials
                            ? new ProxyInfo(SelectedProtocol, Url, Port, Username, Password)
                            : new ProxyInfo(SelectedProtocol, Url, Port);

            set
            {
                // Order matters. Url is set after SelectedProtocol, so a scheme recognized in
                // HostName overrides the protocol just set. Port is set after Url, so the saved
                // port wins over one parsed from the host text. The credentials box is ticked only
                // if both username and password came back non-empty.
                if (value != null)
                {
                    SelectedProtocol = value.Type;
                    Url = value.HostName;
                    Port = value.Port;
                    var networkCredentials = value.GetCredentials();
                    Username = networkCredentials?.UserName;
                    Password = networkCredentials?.Password;
                    Domain = networkCredentials?.Domain;
                    UseCredentialsChecked = IsUsernameValid && IsPasswordValid;
                }
                else
                {
                    // A null value clears the form back to Http, with no host, port 0 and no
                    // credentials.
                    SelectedProtocol = DefaultProxyType;
                    Url = null;
                    Port = 0;
                    Username = null;
                    Password = null;
                    Domain = null;
                    UseCredentialsChecked = false;
                }
            }
        }
        #endregion ProxySettingsProperties

        #region Constructors
        public ProxySettingsViewModel(Dispatcher dispatcher)
            : base(dispatcher)
        {
            SaveProxySettingsCommand = new RelayCommand(SaveProxySettingsCanExecute, SaveProxySettingsExecute);
            ResetProxySettingsCommand = new RelayCommand(ResetProxySettingsCanExecute, ResetProxySettingsExecute);
            ResetToDefaultProxySettingsCommand = new RelayCommand(ResetToDefaultProxySettingsCanExecute, ResetToDefaultProxySettingsExecute);
        }
        #endregion Constructors

        #region Commands
        /// <summary>
        /// Checks CanSave again because the command can run without a fresh CanExecute query.
        /// </summary>
        private void SaveProxySettingsExecute(object parameter)
        {
            try
            {
                if (!CanSave())
                {
                    return;
                }

                // A system proxy saves only the source, with no ProxyInfo and credentials off. The
                // edited host fields stay in the form.
                if (ProxySource == ProxySource.System)
                {
                    ConfigManager.Proxy.SetProxySettings(ProxySource, null, false);
                }
                else
                {
                    // Reads the latest password from the view before saving, because the ProxyInfo
                    // getter reads Password.
                    if (UseCredentialsChecked && parameter is IPasswordOwner passwordOwner)
                    {
                        Password = passwordOwner.Password;
                    }

                    ConfigManager.Proxy.SetProxySettings(ProxySource, ProxyInfo, UseCredentials);
                }

                // The saved values now match the form, so the save button re-evaluates.
                SaveProxySettingsCommand.RaiseCanExecuteChanged();
            }
            catch (Exception exc)
            {
                ErrorHandler.HandleError(exc, true, MessageViewMethod.DefaultForLevel);
            }
        }

        static string GetFixedUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            if (url.ToLower().StartsWith("http") && url.Contains("//"))
            {
                url = url.Substring(url.IndexOf("//") + 2);
            }

            url = url.TrimEnd('/');
            return url;
        }

        bool SaveProxySettingsCanExecute(object parameter)
        {
            // The password is synced only for a user-defined proxy with credentials checked and a
            // view that exposes its password.
            if (ProxySource == ProxySource.User
                && UseCredentialsChecked
                && parameter is IPasswordOwner passwordOwner)
            {
                // During a reset the model password is written to the view once, guarded by
                // IsPasswordReseted.
                if (IsReseting)
                {
                    if (!IsPasswordReseted)
                    {
                        IsPasswordReseted = true;
                        passwordOwner.Password = Password;
                    }
                }
                else if (firstSaveProxySettingsCanExecuteAfterReset)
                {
                    // The first query after a reset pushes the restored password again, then hands
                    // the sync direction back to the view.
                    firstSaveProxySettingsCanExecuteAfterReset = false;
                    passwordOwner.Password = Password;
                }
                else
                {
                    // During normal editing the view's text is copied into the model.
                    SetPassword(passwordOwner.Password, canNotify: false);
                }
            }

            return CanSave();
        }

        bool CanSave()
        {
            // A reset in progress blocks saving regardless of the values.
            return !IsReseting && HasValidSavableChanges();
        }

        bool HasValidSavableChanges()
        {
            // For None and System only the source choice is stored, so a changed source is the
            // only change that can be saved.
            var sourceChanged = ProxySource != ConfigManager.Proxy.ProxySource;
            if (ProxySource == ProxySource.None || ProxySource == ProxySource.System)
            {
                return sourceChanged;
            }
            var useProxyCredentialsChanged = ConfigManager.Proxy.SavedUseProxyCredentials != UseCredentialsChecked;

            var isUrlValid = IsUrlValid && IsPortValid;
            // Credentials must be complete only when the box is checked.
            var isActiveUseCredentialsValud = !UseCredentialsChecked || UseCredentials;
            ProxyInfo proxyInfo = ProxyInfo;
            // The proxy counts as changed when exactly one of the saved and current ProxyInfo is
            // null, or when the saved one is non-null and EqualsTo reports a difference. Both null
            // counts as unchanged.
            var isProxyChanged = ((ConfigManager.Proxy.ActiveProxyInfo == null || proxyInfo == null) && ConfigManager.Proxy.ActiveProxyInfo != proxyInfo) || (ConfigManager.Proxy.ActiveProxyInfo != null && !ConfigManager.Proxy.ActiveProxyInfo.EqualsTo(proxyInfo));

            // Example: the saved source is None, and the form is switched to User with a valid
            // host, port 8080 and credentials off. sourceChanged is true and both validity checks
            // pass, so saving is enabled; with port 0 it would not be.
            return isUrlValid && isActiveUseCredentialsValud && (sourceChanged || useProxyCredentialsChanged || isProxyChanged);
        }

        public RelayCommand SaveProxySettingsCommand
        {
            get;
        }

        /// <summary>
        /// Restores the form from the values saved in ConfigManager.Proxy without saving anything.
        /// </summary>
        void ResetProxySettingsExecute(object parameter)
        {
            try
            {
                // Guards against re-entry while the setters below raise notifications.
                if (IsReseting)
                {
                    return;
                }

                IsReseting = true;
                IsPasswordReseted = false;
                // The source is restored first because the credential flag below is derived from
                // it.
                ProxySource = ConfigManager.Proxy.ProxySource;
                ProxyInfo = ConfigManager.Proxy.SavedProxyInfo;
                // This overrides the value the ProxyInfo setter just chose. For User the saved
                // flag decides. For System the box is ticked when a saved username and password
                // exist. For None it stays unchecked.
                UseCredentialsChecked = (ProxySource == ProxySource.User && ConfigManager.Proxy.SavedUseProxyCredentials) || (ProxySource == ProxySource.System && IsUsernameValid && IsPasswordValid);
                if (UseCredentialsChecked && parameter is IPasswordOwner passwordOwner)
                {
                    passwordOwner.Password = Password;
                }

                // A null property name tells WPF bindings to refresh every property.
                OnPropertyChanged(null);
            }
            catch (Exception exc)
            {
                ErrorHandler.HandleError(exc, true, MessageViewMethod.DefaultForLevel);
            }
            finally
            {
                // The finally block re-enables saving and arms the post-reset password push even
                // if restoring threw.
                IsReseting = false;
                firstSaveProxySettingsCanExecuteAfterReset = true;
            }
        }

        private bool ResetProxySettingsCanExecute(object parameter) => true;

        public RelayCommand ResetProxySettingsCommand
        {
            get;
        }

        /// <summary>
        /// Clears the form and immediately stores a disabled proxy with no ProxyInfo, whereas the
        /// plain reset saves nothing.
        /// </summary>
        void ResetToDefaultProxySettingsExecute(object parameter)
        {
            try
            {
                if (IsReseting)
                {
                    return;
                }

                IsReseting = true;
                IsPasswordReseted = false;
                ProxySource = ProxySource.None;
                ProxyInfo = null;
                UseCredentialsChecked = false;
                // Username and Password are cleared again after ProxyInfo = null already set them
                // to null. The empty password leaves the SecureString null.
                Username = string.Empty;
                Password = string.Empty;
                ConfigManager.Proxy.SetProxySettings(ProxySource, ProxyInfo, useProxyCredentials: true);
                OnPropertyChanged(null);
            }
            catch (Exception exc)
            {
                ErrorHandler.HandleError(exc, true, MessageViewMethod.DefaultForLevel);
            }
            finally
            {
                IsReseting = false;
                firstSaveProxySettingsCanExecuteAfterReset = true;
            }
        }

        bool ResetToDefaultProxySettingsCanExecute(object parameter) => true;

        public RelayCommand ResetToDefaultProxySettingsCommand
        {
            get;
        }

        #endregion Commands
    }
}
