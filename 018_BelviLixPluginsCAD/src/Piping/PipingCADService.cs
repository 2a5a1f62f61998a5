/*
 * Connects the piping operations to the drawing through the shared MagiComUtils instance. Reading
 * starts with the user picking an entity, whose handle then keys attribute reads for system id,
 * flow, head or product code. Inserting goes through InsertPart, which asks for a point, adds a
 * part of the given class and writes the product attributes and the position. The returned handle
 * then carries further attributes such as system id, mark or an actuator's parent link. A
 * cancelled prompt returns null, or an empty list, before any part is added.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.MagiDefines;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Piping;
using BelviLix.Plugins.Services;

namespace BelviLix.Plugins.CAD.Piping
{
    /// <summary>
    /// The AutoCAD side of the piping commands: the user picks pipes and points in the drawing, products become
    /// parts of the CAD add-on.
    /// </summary>
    public class PipingCADService : PipingService
    {
        /// <summary>
        /// Resolved on every access, so picks and points come from the drawing active at that
        /// moment.
        /// </summary>
        private static Editor Editor => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

        private static MagiComUtils MagiCom => MagiComUtils.GetMagiComUtilsInstance();

        public override PumpPipeworkData ReadPumpPipeData(List<BelviLixProjectSystem> systems)
        {
            var result = Editor.GetEntity(new PromptEntityOptions("\nSelect the pipe for the pump: "));
            if (result.Status != PromptStatus.OK)
            {
                return null;
            }

            // The entity's handle, as text, is the key under which the add-on's part attributes
            // are read.
            var handle = result.ObjectId.Handle.ToString();
            var systemId = MagiCom.GetPartAttribute(handle, "/part/systemid");
            // If there is no list or no system matches, the name stays null and the type becomes
            // __undefined__.
            var system = systems?.FirstOrDefault(s => s.ID == systemId);
            // A missing or unparseable value leaves 0; the invariant culture reads "12.5" the same
            // way under any locale.
            double.TryParse(MagiCom.GetPartAttribute(handle, "/part/flow"), NumberStyles.Float, CultureInfo.InvariantCulture, out var flow);
            double.TryParse(MagiCom.GetPartAttribute(handle, "/part/head"), NumberStyles.Float, CultureInfo.InvariantCulture, out var head);
            return new PumpPipeworkData
            {
                PipeHandle = handle,
                SystemUniqueId = systemId,
                SystemName = system?.Name,
                PumpSystemType = system?.SystemTypeID ?? EWA_SystemType.__undefined__,
                FlowRate = flow,
                Head = head
            };
        }

        public override string InsertPump(Pump pump)
        {
            var variant = pump.GetSelectedVariant();
            // Without a selected variant, nothing is asked and no part is added.
            if (variant == null)
            {
                return null;
            }

            var handle = InsertPart("Pump", pump, variant, "\nInsertion point of the pump: ");
            if (handle == null)
            {
                return null;
            }

            // An empty string is written when the variant carries no system id.
            MagiCom.SetPartAttribute(handle, "/part/systemid", variant.SystemUniqueId ?? string.Empty);
            // The caller gets the variant code, not the part handle.
            return variant.Code;
        }

        public override List<string> InsertValveAndActuator(Valve valve, InsertProductsViewConfig config)
        {
            var codes = new List<string>();
            var variant = valve.GetSelectedVariant();
            // The variant may be null here; SetProductAttributes then writes an empty variant
            // code.
            var handle = InsertPart("Valve", valve, variant, "\nInsertion point of the valve: ");
            if (handle == null)
            {
                // A cancelled point leaves the list empty, and no actuator is added either.
                return codes;
            }

            if (!string.IsNullOrEmpty(config?.Mark))
            {
                MagiCom.SetPartAttribute(handle, "/part/mark", config.Mark);
            }

            // The first code is the valve's variant code, or its product code when there is no
            // variant.
            codes.Add(variant?.Code ?? valve.Code);
            // A null config inserts the actuator whenever the valve has one.
            if (valve.Actuator != null && (config == null || config.InsertActuator))
            {
                var actuatorVariant = valve.Actuator.GetSelectedVariant();
                // The actuator gets no point prompt: it copies the valve's stored position text
                // and records the valve handle as its parent.
                var actuator = MagiCom.AddPart("Actuator");
                SetProductAttributes(actuator, valve.Actuator, actuatorVariant);
                MagiCom.SetPartAttribute(actuator, "/part/parent", handle);
                MagiCom.SetPartAttribute(actuator, "/part/position/wcs", MagiCom.GetPartAttribute(handle, "/part/position/wcs"));
                codes.Add(actuatorVariant?.Code ?? valve.Actuator.Code);
            }

            return codes;
        }

        public override string PumpSelection(string userPrompt)
        {
            var result = Editor.GetEntity(new PromptEntityOptions(userPrompt));
            if (result.Status != PromptStatus.OK)
            {
                return null;
            }

            // Null when the pick is cancelled or the picked entity has no readable product code.
            return MagiCom.GetPartAttribute(result.ObjectId.Handle.ToString(), "/part/productcode");
        }

        private static string InsertPart(string className, Product product, ProductVariant variant, string prompt)
        {
            // The point is asked before AddPart, so a cancel leaves the drawing unchanged.
            var point = Editor.GetPoint(new PromptPointOptions(prompt));
            if (point.Status != PromptStatus.OK)
            {
                return null;
            }

            var handle = MagiCom.AddPart(className);
            SetProductAttributes(handle, product, variant);
            // The invariant culture keeps "." as the decimal mark, so commas only separate
            // coordinates: (1.5, 2, 0) becomes "1.5,2,0".
            MagiCom.SetPartAttribute(handle, "/part/position/wcs",
                string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", point.Value.X, point.Value.Y, point.Value.Z));
            return handle;
        }

        private static void SetProductAttributes(string handle, Product product, ProductVariant variant)
        {
            // Null product values are written as empty strings.
            MagiCom.SetPartAttribute(handle, "/part/productcode", product.Code ?? string.Empty);
            MagiCom.SetPartAttribute(handle, "/part/variantcode", variant?.Code ?? string.Empty);
            MagiCom.SetPartAttribute(handle, "/part/name", product.Name ?? string.Empty);
            MagiCom.SetPartAttribute(handle, "/part/hyperlink", product.Hyperlink ?? string.Empty);
        }
    }
}
