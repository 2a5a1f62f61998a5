/*
 * Asks at the command line, for each provision in turn, which fire seal it gets, and collects the
 * answers. Each prompt shows the provision's shape, handle, size and structure type. A cancelled
 * or blank answer skips only that provision. The whole answer becomes the variant code, and the
 * text before its first hyphen becomes the product code.
 */
using System.Globalization;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.Plugins.Application.Provision;
using BelviLix.Plugins.Models.Provision;

namespace BelviLix.Plugins.CAD.Provision
{
    /// <summary>
    /// The fire seal for each provision, typed on the command line (empty: none). A manufacturer plug-in sets its own
    /// module instead.
    /// </summary>
    public class ProvisionCADConnectionModule : ProvisionConnectionModule
    {
        public override ProvisionProducts InsertProvisionProducts(ProvisionForVoids provisions)
        {
            // The active editor is fetched once per call and used for every provision.
            var editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            var products = new ProvisionProducts();
            foreach (var provision in provisions)
            {
                var prompt = string.Format(CultureInfo.InvariantCulture, "\nFire seal for the {0} provision {1} ({2} x {3} mm, {4}) <none>: ",
                    provision.Shape, provision.Handle, provision.Width, provision.Height, provision.StructureType);
                var result = editor.GetString(new PromptStringOptions(prompt) { AllowSpaces = false });
                // The loop goes on after a cancel, so later provisions are still asked.
                if (result.Status != PromptStatus.OK || string.IsNullOrWhiteSpace(result.StringResult)) continue;
                var code = result.StringResult.Trim();
                // "FS200-30" gives product "FS200" and variant "FS200-30"; an answer without a
                // hyphen gives the same text for both.
                products.Add(new ProvisionProduct { ProvisionHandle = provision.Handle, ProductCode = code.Split('-')[0], VariantCode = code });
            }
            return products;
        }
    }
}
