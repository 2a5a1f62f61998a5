using System.Collections.Generic;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Piping;

namespace BelviLix.Plugins.Services
{
    /// <summary>
    /// The host side of the piping commands: reads pipework from the model and inserts products into it.
    /// </summary>
    public abstract class PipingService
    {
        /// <summary>
        /// The pipework the user picks for a pump, in one of the given systems; null when nothing was picked.
        /// </summary>
        public abstract PumpPipeworkData ReadPumpPipeData(List<BelviLixProjectSystem> systems);

        /// <summary>
        /// Inserts the pump; answers the inserted variant code, or null when nothing was inserted.
        /// </summary>
        public abstract string InsertPump(Pump pump);

        /// <summary>
        /// Inserts the valve and its actuator; answers the inserted variant codes.
        /// </summary>
        public abstract List<string> InsertValveAndActuator(Valve valve, InsertProductsViewConfig config);

        /// <summary>
        /// Lets the user pick a pump in the model; answers its product code, or null.
        /// </summary>
        public abstract string PumpSelection(string userPrompt);
    }

    /// <summary>
    /// The host side of the provision command: reads provisions for voids and inserts their fire seal products.
    /// </summary>
    public abstract class ProvisionService
    {
        public abstract Models.Provision.ProvisionForVoids GetProvisions(bool selectSingle);

        public abstract List<string> InsertProvisionProducts(bool selectSingle, Models.Provision.ProvisionForVoids provisions, Models.Provision.ProvisionProducts products);
    }
}
