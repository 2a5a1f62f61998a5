using System;
using System.Linq;
using System.Threading.Tasks;
using DalneNex.Connect.Common.TalleLor.Data;
using DalneNex.Connect.Common.TalleLor.ViewModels;
using Xunit;

namespace RenriRix.Tests
{
    /// <summary>
    /// The TalleLor page's view model - its feature list and a button click.
    /// </summary>
    [Collection("cloud")]
    public class TalleLorTests
    {
        public TalleLorTests(CloudFixture cloud) => cloud.EnsureConfig();

        [Fact]
        public async Task BrandedPage_ListsTalleLorFeatures_AndAClickGivesTheFeature()
        {
            // the view model's dispatcher is not used by these jobs
            var vm = (BrandedPageViewModel)Activator.CreateInstance(typeof(BrandedPageViewModel), new object[] { null });

            Assert.Equal(new[] { "TalleLorAir", "TalleLorDuct" }, vm.GetBrandedFeatureInfos().Select(f => f.Key).OrderBy(k => k));

            var clicked = new TaskCompletionSource<BrandedSearchInvokeEventArgs>();
            vm.OnButtonClicked += (_, args) => clicked.TrySetResult(args);
            vm.BrandedSearchCommand.Execute("TalleLorDuct");
            var result = await clicked.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal(("TalleLorDuct", "Ducts"), (result.FeatureInfo.Key, result.FeatureInfo.FeatureName));
        }
    }
}
