/*
 * Supplies the branded page with its feature list and with the command its buttons share. A button
 * passes its feature key to BrandedSearchCommand. CommandButtonsExecute looks the feature up
 * through ConfigManager and raises OnButtonClicked with it on a thread-pool task, so subscribers
 * run off the dispatcher thread. The view fills and watches RecentlyUsedButtonsFeatureInfos.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.TalleLor.Data;
using RenriRix;
using RenriRix.ViewModels;

namespace DalneNex.Connect.Common.TalleLor.ViewModels;

public class BrandedPageViewModel : ViewModelBase
{
    public static readonly string Key = "TalleLorHelp";

    private IEnumerable<ConnectFeatureInfo> brandedFeatures;

    public RelayCommand BrandedSearchCommand { get; }
    public ObservableCollection<ConnectFeatureInfo> RecentlyUsedButtonsFeatureInfos { get; set; }

    public BrandedPageViewModel(Dispatcher dispatcher) : base(dispatcher)
    {
        BrandedSearchCommand = new RelayCommand(CommandButtonsCanExecute, CommandButtonsExecute);
    }

    /// <summary>
    /// The first call queries ConfigManager for features with module key "TalleLor". ToList caches
    /// the result, so later calls never query again.
    /// </summary>
    public IEnumerable<ConnectFeatureInfo> GetBrandedFeatureInfos()
    {
        if (this.brandedFeatures == null)
        {
            this.brandedFeatures = ConfigManager.Feature.GetFeatures<ConnectFeatureInfo>()
                .Where(x => x.ModuleKey == "TalleLor")
                .ToList();
        }

        return this.brandedFeatures;
    }
    public event BrandedButtonClickedHandler OnButtonClicked;

    private void CommandButtonsExecute(object parameter)
    {
        // A parameter that is not a string gives a null key here.
        string key = parameter as string;

        ConnectFeatureInfo feature = ConfigManager.Feature.GetFeature<ConnectFeatureInfo>(key);
        BrandedSearchInvokeEventArgs args = new BrandedSearchInvokeEventArgs()
        {
            FeatureInfo = feature,
        };

        this.InvokeBrandedButtonClicked(args);
    }

    private void InvokeBrandedButtonClicked(BrandedSearchInvokeEventArgs args)
    {
        if (OnButtonClicked != null)
        {
            // Handlers run on a thread-pool thread, and the command returns without waiting for
            // them, so any UI work in a handler has to go through the dispatcher.
            Task.Run(() => { OnButtonClicked.Invoke(this, args); });
        }
    }

    /// <summary>
    /// Returns true in every case, so the command never disables its buttons.
    /// </summary>
    private bool CommandButtonsCanExecute(object parameter)
    {
        return true;
    }
}
