/*
 * Reads provisions for voids from the CAD add-on and inserts fire seal parts on them.
 * GetProvisions collects handles from a single pick or from all parts of the provision class. It
 * keeps only those whose class attribute matches, and reads their shape, sizes and structure into
 * a ProvisionForVoids list. InsertProvisionProducts matches each product to one of those
 * provisions by handle, adds a FireSeal part tied to it, and returns the variant codes it
 * inserted. The MagiCom property fetches the add-on instance on every use.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.Models.Provision;
using BelviLix.Plugins.Services;

namespace BelviLix.Plugins.CAD.Provision
{
    /// <summary>
    /// The AutoCAD side of the provision command: provisions for voids are parts of class "ProvisionForVoid" of the CAD
    /// add-on (attributes /part/shape, width, height, depth, structure); fire seals are inserted as parts of class
    /// "FireSeal" on them.
    /// </summary>
    public class ProvisionCADService : ProvisionService
    {
        public const string ProvisionClass = "ProvisionForVoid";

        private static MagiComUtils MagiCom => MagiComUtils.GetMagiComUtilsInstance();

        public override ProvisionForVoids GetProvisions(bool selectSingle)
        {
            IEnumerable<string> handles;
            if (selectSingle)
            {
                var editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
                var result = editor.GetEntity(new PromptEntityOptions("\nSelect a provision for a void: "));
                // A cancelled or failed pick returns null, not an empty list, so callers must
                // check for null.
                if (result.Status != PromptStatus.OK) return null;
                handles = new[] { result.ObjectId.Handle.ToString() };
            }
            else
            {
                handles = MagiCom.GetParts(ProvisionClass);
            }

            var provisions = new ProvisionForVoids();
            // The class check also drops a picked entity that is not a provision, so picking
            // something else gives an empty list rather than null.
            provisions.AddRange(handles
                .Where(h => MagiCom.GetPartAttribute(h, "/part/qpdclass/name") == ProvisionClass)
                .Select(h => new ProvisionForVoid
                {
                    Handle = h,
                    Shape = MagiCom.GetPartAttribute(h, "/part/shape"),
                    Width = Number(h, "/part/width"),
                    Height = Number(h, "/part/height"),
                    Depth = Number(h, "/part/depth"),
                    StructureType = MagiCom.GetPartAttribute(h, "/part/structure")
                }));
            return provisions;
        }

        public override List<string> InsertProvisionProducts(bool selectSingle, ProvisionForVoids provisions, ProvisionProducts products)
        {
            var codes = new List<string>();
            foreach (var product in products)
            {
                var provision = provisions.FirstOrDefault(p => p.Handle == product.ProvisionHandle);
                // Products with no matching provision handle, or with no variant code, are skipped
                // silently and are left out of the returned codes.
                if (provision == null || string.IsNullOrEmpty(product.VariantCode)) continue;
                var seal = MagiCom.AddPart("FireSeal");
                MagiCom.SetPartAttribute(seal, "/part/productcode", product.ProductCode ?? string.Empty);
                MagiCom.SetPartAttribute(seal, "/part/variantcode", product.VariantCode);
                MagiCom.SetPartAttribute(seal, "/part/parent", provision.Handle);
                // The seal is placed at the provision's world position, or at the origin when that
                // attribute is null.
                MagiCom.SetPartAttribute(seal, "/part/position/wcs", MagiCom.GetPartAttribute(provision.Handle, "/part/position/wcs") ?? "0,0,0");
                codes.Add(product.VariantCode);
            }
            return codes;
        }

        private static double Number(string handle, string path)
        {
            // Parsing uses the invariant culture, so "12.5" reads as 12.5 in any locale. A missing
            // or unparsable value stays 0, because TryParse sets it to 0 on failure. For example,
            // "1,5" fails under NumberStyles.Float and gives 0.
            double.TryParse(MagiCom.GetPartAttribute(handle, path), NumberStyles.Float, CultureInfo.InvariantCulture, out var value);
            return value;
        }
    }
}
