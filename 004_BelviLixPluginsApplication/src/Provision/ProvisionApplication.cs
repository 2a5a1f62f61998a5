/*
 * Runs a provision insert command in three stages. The service collects provisions for voids, the
 * connection module picks provision products for them, and the service inserts those products and
 * returns variant codes. Each stage stops the command if its result is null or empty. There is no
 * exception handling here, so failures reach the caller.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.Services;
using BelviLix.Plugins.Models.Provision;
using BelviLix.Plugins.Statistics;

namespace BelviLix.Plugins.Application.Provision
{
    public abstract class ProvisionApplication : BasePluginApplication
    {
        protected static ProvisionService ProvisionService { get; set; }

        protected ProvisionConnectionModule ConnectionModule { get; set; }

        protected ProvisionApplication(string pluginName) : base(pluginName)
        {
        }

        /// <summary>
        /// selectSingle is passed to both service calls, so gathering and inserting use the same
        /// selection mode.
        /// </summary>
        public virtual void CommandInsert(bool selectSingle = false)
        {
            ProvisionForVoids provisions = ProvisionService.GetProvisions(selectSingle);

            if(provisions == null || !provisions.Any()) return;
            ProvisionProducts provisionProducts = ConnectionModule.InsertProvisionProducts(provisions);

            if(provisionProducts == null || !provisionProducts.Any()) return;
            List<string> variantCodes = ProvisionService.InsertProvisionProducts(selectSingle, provisions, provisionProducts);

            if(variantCodes == null || !variantCodes.Any()) return;
            foreach(var variantCode in variantCodes)
            {
                // The variant code is recorded as both product code and variant code, under the
                // fixed class "FireSealType".
                AddStatistics(this, Action.Insert, variantCode, variantCode, "FireSealType", string.Empty);
            }

        }
    }

    public abstract class ProvisionConnectionModule : ConnectionModule.BaseConnectionModule
    {
        /// <summary>
        /// The default null ends CommandInsert before anything is inserted, unless a subclass
        /// overrides this.
        /// </summary>
        public virtual ProvisionProducts InsertProvisionProducts(ProvisionForVoids provisions)
        {
            return null;
        }
    }
}
