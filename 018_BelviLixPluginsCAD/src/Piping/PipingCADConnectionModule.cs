/*
 * Builds pump, valve and actuator products either from answers typed at the AutoCAD command line
 * or from the Valve and Actuator elements of an XML file. Both paths end in Fill, which sets the
 * code, the name (falling back to the code), the hyperlink and a single variant whose code falls
 * back to the product code. A cancelled prompt or an empty first product code makes an operation
 * return null before any product is built. The class keeps no state of its own.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.Plugins.Application.Piping;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Piping;

namespace BelviLix.Plugins.CAD.Piping
{
    /// <summary>
    /// The products for the piping commands in AutoCAD: typed on the command line, or read from a valve and actuator
    /// export file (*.mvef: &lt;ValveAndActuator&gt;&lt;Valve Code Variant Name Hyperlink/&gt;&lt;Actuator Code Variant Name/&gt;).
    /// A manufacturer plug-in sets its own module instead.
    /// </summary>
    public class PipingCADConnectionModule : PipingConnectionModule
    {
        /// <summary>
        /// Resolved on every access, so prompts go to whichever drawing is active at that moment.
        /// </summary>
        private static Editor Editor => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

        public override Pump StartInsertPumpOperation(PumpPipeworkSelectionViewModel viewModel)
        {
            // A cancelled prompt gives null and an empty answer gives an empty string; both end
            // the operation here.
            var code = Ask("\nPump product code: ");
            if (string.IsNullOrEmpty(code)) return null;
            // The pump gets no name of its own, so Fill uses the product code as its name.
            return Fill(new Pump(), code, Ask("\nPump variant code: "), null, null);
        }

        public override Valve StartInsertValveAndActuatorOperation()
        {
            var code = Ask("\nValve product code: ");
            if (string.IsNullOrEmpty(code)) return null;
            var valve = Fill(new Valve(), code, Ask("\nValve variant code: "), null, null);
            var actuator = Ask("\nActuator product code <none>: ");
            if (!string.IsNullOrEmpty(actuator))
            {
                valve.Actuator = Fill(new Actuator(), actuator, Ask("\nActuator variant code: "), null, null);
            }
            return valve;
        }

        public override Valve StartImportValveAndActuatorOperation(string filepath)
        {
            var root = XDocument.Load(filepath).Root;
            // A file without a root or without a Valve element gives null, as a cancelled prompt
            // does.
            var valveElement = root?.Element("Valve");
            if (valveElement == null) return null;
            // Absent attributes cast to null, so a missing Name or Variant falls back to the code
            // in Fill.
            var valve = Fill(new Valve(), (string)valveElement.Attribute("Code"), (string)valveElement.Attribute("Variant"),
                (string)valveElement.Attribute("Name"), (string)valveElement.Attribute("Hyperlink"));
            var actuatorElement = root.Element("Actuator");
            if (actuatorElement != null)
            {
                // The actuator's hyperlink is always null, whatever the file holds.
                valve.Actuator = Fill(new Actuator(), (string)actuatorElement.Attribute("Code"), (string)actuatorElement.Attribute("Variant"),
                    (string)actuatorElement.Attribute("Name"), null);
            }
            return valve;
        }

        private static string Ask(string prompt)
        {
            var result = Editor.GetString(new PromptStringOptions(prompt) { AllowSpaces = false });
            // With AllowSpaces off, a space ends the input as Enter does; any status other than OK
            // gives null.
            return result.Status == PromptStatus.OK ? result.StringResult?.Trim() : null;
        }

        private static T Fill<T>(T product, string code, string variant, string name, string hyperlink) where T : Product
        {
            product.Code = code;
            product.Name = name ?? code;
            product.Hyperlink = hyperlink;
            // Replaces any existing list: code "V100" with variant "" gives one variant "V100".
            product.Variants = new List<ProductVariant> { new ProductVariant { Code = string.IsNullOrEmpty(variant) ? code : variant } };
            return product;
        }
    }
}
