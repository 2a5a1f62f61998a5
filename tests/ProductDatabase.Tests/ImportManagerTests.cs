/*
 * Runs ImportManager.ImportProducts against a product database that the constructor seeds with two
 * stop-valve products: one stored in sizing mode 1, one in mode 2 with two variants. Sheet()
 * writes a one-product workbook in the layout the importer reads: headers in rows 1-2, values in
 * row 4, attribute ids in row 6, then the id and class columns. Each test imports a file and
 * checks the return code and the change models with their new values. QbaseController.Current is a
 * shared static that the constructor sets and Dispose clears, and the named collection keeps these
 * tests from running in parallel with the other tests of that collection.
 */
using MCDatabaseExcelTransferManager;
using MCDatabaseExcelTransferManager.TransferModels;
using OfficeOpenXml;
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Variants;
using RenroTo.QbaseHandlers;
using Xunit;

namespace ProductDatabase.Tests;

/// <summary>
/// ImportManager.ImportProducts reads an edited technical-data sheet and reports the changed attribute values
/// against the products in the open product database.
/// </summary>
[Collection("Product database")]
public class ImportManagerTests : IDisposable
{
    /// <summary> The stop valve class: FAM100 in sizing mode 1 (reading converts it to mode 2, with one variant), SV200 in
    /// mode 2 with two variants. </summary>
    private const uint StopValveClassId = 5461576u;
    /// <summary>
    /// Each test gets its own temporary directory, which Dispose deletes recursively.
    /// </summary>
    private readonly string directory = Directory.CreateTempSubdirectory("pdb-import-").FullName;

    public ImportManagerTests()
    {
        // Installs a new static controller before any product is created; Dispose sets it back to
        // null.
        QbaseController.Current = new QbaseController();
        var product = new ProductFactory().GetProductTemplate(StopValveClassId, "FAM100");
        // Stored in sizing mode 1; the first test shows that reading it back gives mode 2, with
        // one variant that holds the old product code.
        product.Attributes["SizingMode"].SetValue((short)1);
        product.Attributes["ProductCodeALL"].SetValue("AC-100");
        product.Attributes["Manufacturer"].SetValue("Acme Oy");
        product.Attributes["Model"].SetValue("QM_VALVE");
        Assert.True(QbaseController.Current.CreateProduct(product, true));

        var stopValve = new ProductFactory().GetProductTemplate(StopValveClassId, "SV200");
        stopValve.Attributes["SizingMode"].SetValue((short)2);
        stopValve.Attributes["ProductCodeALL"].SetValue("SV-200");
        stopValve.Attributes["Manufacturer"].SetValue("Acme Oy");
        stopValve.Attributes["Model"].SetValue("QM_VALVE");
        // Two variants, each with its ID as its product code; the mode-2 test changes the second
        // one.
        foreach (var code in new[] { "SV-200-15", "SV-200-20" })
        {
            var variant = new VariantFactory().GetVariantTemplate(StopValveClassId, stopValve, code);
            variant.Attributes["ProductCodeALL"].SetValue(code);
            stopValve.Variants.Add(variant);
        }
        Assert.True(QbaseController.Current.CreateProduct(stopValve, true));
    }

    public void Dispose()
    {
        QbaseController.Current = null;
        Directory.Delete(directory, true);
    }

    /// <summary>
    /// A technical-data sheet: data columns with a header (rows 1-2) and the attribute id in the last row,
    /// then the id and class columns; one product row (row 4).
    /// </summary>
    private FileInfo Sheet(params (string Header, string AttributeId, string Value)[] columns)
    {
        var file = new FileInfo(Path.Combine(directory, "products.xlsx"));
        using (var package = new ExcelPackage())
        {
            var sheet = package.Workbook.Worksheets.Add("MagiQpd");
            // The id column follows the data columns, and the class id sits one column further
            // right.
            int idColumn = columns.Length + 1;
            int idRow = 6;
            for (int i = 0; i < columns.Length; i++)
            {
                sheet.Cells[1, i + 1].Value = "Technical data";
                sheet.Cells[2, i + 1].Value = columns[i].Header;
                sheet.Cells[4, i + 1].Value = columns[i].Value;
                sheet.Cells[idRow, i + 1].Value = columns[i].AttributeId;
            }
            sheet.Cells[2, idColumn].Value = "Id";
            sheet.Cells[4, idColumn].Value = "FAM100";
            // Row 4 is the only product row: its id selects FAM100, and its class id selects the
            // stop valve class.
            sheet.Cells[4, idColumn + 1].Value = StopValveClassId;
            package.SaveAs(file);
        }
        // Refresh updates the FileInfo's cached state now that the file exists on disk.
        file.Refresh();
        return file;
    }

    [Fact]
    public void ImportProducts_ReportsTheChangedAttributeValues()
    {
        var file = Sheet(
            ("Product code", aid.ProductCodeALL.ToString(), "AC-100-B"),
            ("Manufacturer", aid.Manufacturer.ToString(), "Acme Oy"),
            ("Model", aid.Model.ToString(), "QM_VALVE_2"));

        // The progress sink is not read, and the cancel callback always answers false, so the
        // import runs to the end.
        var result = new ImportManager().ImportProducts(file, new Progress<int>(), () => false);

        // Return code 1 marks a completed import here; the locked-file test expects 2.
        Assert.Equal(1, result.ReturnCode);
        Assert.Equal("MagiQpd", result.DatabaseName);
        var change = Assert.Single(result.ProductChangeModels);
        Assert.IsType<ProductChangesModel>(change);
        // Manufacturer is unchanged, so it is left out, and the keys follow column order. The
        // value 4 is the sheet row of the changed cell.
        Assert.Equal(new[] { "ProductCodeALL", "Model" }, change.ChangedAttributes.Keys);
        Assert.Equal(4, change.ChangedAttributes["ProductCodeALL"]);
        Assert.Equal("FAM100", change.BaseElement.ID);
        Assert.Equal("AC-100-B", change.BaseElement.Attributes["ProductCodeALL"].GetValue<string>());
        Assert.Equal("QM_VALVE_2", change.BaseElement.Attributes["Model"].GetValue<string>());
        // Read as sizing mode 2: its data moved to a new variant.
        Assert.Equal(2, ((Product)change.BaseElement).GetSizingMode());
        // The single variant keeps the stored code AC-100, while the product itself now carries
        // AC-100-B.
        Assert.Equal("AC-100", Assert.Single(((Product)change.BaseElement).Variants).Attributes["ProductCodeALL"].GetValue<string>());

        // A climate beam and a fan coil (its record names its 3D model) stored in sizing mode 1 read back in mode 2, each
        // with one variant of its own model.
        foreach (var (classId, variantModel) in new[] { (4342595u, typeof(ClimateBeamsVariant)), (4408899u, typeof(FanCoilVariant)) })
        {
            var device = new ProductFactory().GetProductTemplate(classId, "DEV" + classId);
            device.Attributes["SizingMode"].SetValue((short)1);
            device.Attributes["ProductCodeALL"].SetValue(device.ID);
            device.Attributes["Model"].SetValue("QM_DEVICE");
            device.SetOrAddAttribute(aid.qm2013_1493, "QM_DEVICE");
            Assert.True(QbaseController.Current.CreateProduct(device, true));

            // CreateModel picks the model type by class id, and ReadProduct fills it; that read is
            // where mode 1 shows up as mode 2.
            var readBack = ProductFactory.CreateModel(classId);
            Assert.True(QbaseController.Current.ReadProduct(classId, device.ID, readBack, true));
            Assert.Equal(2, readBack.GetSizingMode());
            Assert.IsType(variantModel, Assert.Single(readBack.Variants));
        }
    }

    [Fact]
    public void ImportProducts_ReportsTheChangedVariantValuesOfASizingMode2Product()
    {
        // A sizing-mode-2 sheet (hidden ExportInfo): product columns 1-2, variant column 4, then the id and class
        // columns; the product row (4), then one row per variant.
        var file = new FileInfo(Path.Combine(directory, "stop-valves.xlsx"));
        using (var package = new ExcelPackage())
        {
            var sheet = package.Workbook.Worksheets.Add("MagiQpd");
            var exportInfo = package.Workbook.Worksheets.Add("ExportInfo");
            // Column A holds true in row 2 and false in row 3; VeryHidden keeps the sheet out of
            // Excel's unhide list.
            exportInfo.Cells[2, 1].Value = true;
            exportInfo.Cells[3, 1].Value = false;
            exportInfo.Hidden = eWorkSheetHidden.VeryHidden;
            // Column 3 stays empty; columns 1 and 4 both map to the product code, once at product
            // level and once at variant level.
            var columns = new[] { (1, "Product code", aid.ProductCodeALL), (2, "Manufacturer", aid.Manufacturer), (4, "Variant code", aid.ProductCodeALL) };
            foreach (var (column, header, attributeId) in columns)
            {
                sheet.Cells[1, column].Value = "Technical data";
                sheet.Cells[2, column].Value = header;
                // In this layout the attribute ids sit in row 8, not in row 6 as in Sheet().
                sheet.Cells[8, column].Value = attributeId.ToString();
            }
            sheet.Cells[2, 5].Value = "Id";
            // Product row: an unchanged code, a changed manufacturer, two empty cells, then the id
            // SV200 in column E and the class id in column F.
            sheet.Cells["A4:F4"].LoadFromArrays(new[] { new object[] { "SV-200", "Acme Ltd", null, null, "SV200", StopValveClassId } });
            // Variant rows 5 and 6 hold the new code in column D and the variant id in column E;
            // only row 6 differs from the database (SV-200-20 becomes SV-200-20B).
            sheet.Cells["D5:E6"].LoadFromArrays(new[] { new object[] { "SV-200-15", "SV-200-15" }, new object[] { "SV-200-20B", "SV-200-20" } });
            package.SaveAs(file);
        }

        var result = new ImportManager().ImportProducts(file, new Progress<int>(), () => false);

        var change = Assert.IsType<ProductChangesModel>(Assert.Single(result.ProductChangeModels));
        Assert.Equal("SV200", change.BaseElement.ID);
        // Only the manufacturer differs at product level, and only one variant differs, so one
        // variant change is nested in the product change.
        Assert.Equal(new[] { "Manufacturer" }, change.ChangedAttributes.Keys);
        var variantChange = Assert.Single(change.VariantChangesModels);
        Assert.Equal("SV-200-20", variantChange.BaseElement.ID);
        // 6 is the sheet row of the changed variant.
        Assert.Equal(6, variantChange.ChangedAttributes["ProductCodeALL"]);
        Assert.Equal("SV-200-20B", variantChange.BaseElement.Attributes["ProductCodeALL"].GetValue<string>());
    }

    [Fact]
    public void ImportProducts_IgnoresAColumnWhoseHeaderNamesNoAttribute()
    {
        // Attribute id 19999 matches nothing, so the column is skipped: the import still returns 1
        // but reports no change.
        var file = Sheet(("Product code", "19999", "AC-100-B"));

        var result = new ImportManager().ImportProducts(file, new Progress<int>(), () => false);

        Assert.Equal(1, result.ReturnCode);
        Assert.Empty(result.ProductChangeModels);
    }

    [Fact]
    public void ImportProducts_WithALockedFile_ReturnsTheLockedCode()
    {
        var file = Sheet(("Product code", aid.ProductCodeALL.ToString(), "AC-100-B"));
        // While this handle allows others only to read the file, the import returns code 2.
        using (file.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            var result = new ImportManager().ImportProducts(file, new Progress<int>(), () => false);

            Assert.Equal(2, result.ReturnCode);
        }
    }
}
