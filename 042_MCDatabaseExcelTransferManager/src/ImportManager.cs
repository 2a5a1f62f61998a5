/*
 * Reads an exported Excel workbook back in, compares each base element's rows with the product,
 * group or variant data read through RalrotixController, and returns only what differs as change
 * models in an ImportResult. ImportProducts first deals with a locked file, then reads layout
 * flags from a very hidden ExportInfo sheet. It measures the column blocks with
 * GetSheetColumnCount and walks the first sheet one base element at a time, with
 * GetNextBaseElementIndex finding where the next element's rows begin. Header rows 1 to 3 and an
 * encoded attribute key per column in the last used row decide which attribute each column feeds
 * and how it is compared. The helper methods compare or write single values and report whether
 * anything changed; all of them read the workSheet field, so they only work while ImportProducts
 * has it set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using RenroTo.Models;
using RenroTo.Utils;
using RenroTo.Models.Variants;
using OfficeOpenXml;
using RenroTo.RalrotixHandlers;
using MCDatabaseExcelTransferManager.TransferModels;
using MCDatabaseExcelTransferManager.Utils;
using RenroTo.Models.OverridedMagiQpd;

namespace MCDatabaseExcelTransferManager
{
    public partial class ImportManager
    {
        /// <summary>
        /// Rows 1 to 3 are header rows: row 1 drives GetSheetColumnCount, row 2 decides whether a
        /// column is read at all, and row 3 holds the country for weblink and localized product
        /// code columns, so element data starts on row 4.
        /// </summary>
        private const int FirstDataRow = 4;
        /// <summary>
        /// Set by ImportProducts to the workbook's first sheet and read by GetNextBaseElementIndex,
        /// GetSheetColumnCount and the value readers; they only work after it is set, and two
        /// overlapping imports on one instance would replace each other's sheet.
        /// </summary>
        private ExcelWorksheet workSheet;

        public delegate void ProgressUpdateHandler(object sender, ProgressEventArgs e);

        /// <summary>
        /// Raised once per import, after the columns are measured and before any row is read; a
        /// handler can set CancelImport on the passed arguments to end the import with an empty
        /// result.
        /// </summary>
        public event ProgressUpdateHandler ProgressEventHandler;

        /// <summary>
        /// Structured attributes that are not cleared when the sheet leaves their cells empty;
        /// GetDefaultValue builds a replacement that keeps the old identifying fields instead.
        /// </summary>
        private List<string> mandatoryAttributes = new List<string> { "AirDeviceDimData", "HnDeviceDimData", "CnDeviceDimData" };

        /// <summary>
        /// Returns a default ImportResult when the file is missing or the import is cancelled,
        /// ReturnCode 2 when the file stays locked, and otherwise ReturnCode 1 with one change
        /// model per base element that differs from stored data. progressReport is called for every
        /// base element without a null check, so it must be given; a null fileInUseCb counts as
        /// declining to close the workbook.
        /// </summary>
        public ImportResult ImportProducts(FileInfo fileInfo, IProgress<int> progressReport, Func<bool> fileInUseCb,
          List<string> ignoredAttributes = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A missing file ends the import before any lock check, with the result's default
            // values.
            if (!fileInfo.Exists)
                return new ImportResult();

            // Treated as an empty list so the later Contains checks need no null test.
            if (ignoredAttributes == null)
                ignoredAttributes = new List<string>();

            // When the workbook is locked the callback decides whether to close it; declining, or
            // having no callback, ends the import with ReturnCode 2.
            if (TransferCommonUtils.IsFileLocked(fileInfo))
            {
                if (fileInUseCb != null && fileInUseCb())
                {
                    // Closes the open workbook by file name only, then checks the lock again;
                    // ReturnCode 2 is returned if closing did not release it.
                    TransferCommonUtils.CloseExcelWorkbook(fileInfo.Name);

                    // Brings the window of the first running process named GarnoNex to the
                    // foreground if one exists; the import goes on either way.
                    var process = Process.GetProcesses().FirstOrDefault(x => x.ProcessName == "GarnoNex");

                    if (process != null)
                        TransferCommonUtils.BringToFront(process.MainWindowHandle);

                    if (TransferCommonUtils.IsFileLocked(fileInfo))
                        return new ImportResult { ReturnCode = 2 };
                }
                else
                {
                    return new ImportResult { ReturnCode = 2 };
                }
            }

            // Collects one entry per changed base element; this list is what the caller receives.
            List<BaseElementChangesModel> productChangeModels = new List<BaseElementChangesModel>();
            // Becomes false only when ExportInfo can be read after the row loop and its cell A2
            // text is not "1".
            var isTechDataSheet = true; // Default as is Technical Data Sheet
            // The first sheet's name, returned as DatabaseName.
            string databaseName;

            using (ExcelPackage excelPackage = new ExcelPackage(fileInfo))
            {
                // Only the first worksheet is imported; storing it in the field lets the helper
                // methods read it.
                workSheet = excelPackage.Workbook.Worksheets.First();

                databaseName = workSheet.Name;

                // Tech/design/infoData sheets / Get extra information if available excel hidden tab      
                bool isTechSheetSeparated = false;
                var usesSizingMode2 = false;
                // Both flags come from the very hidden ExportInfo sheet: cell A2 switches on the
                // second column block with variant rows, and cell A3 makes the first block target
                // groups instead of products.
                var extraInformationAvailable = false;
                
                // Any exception while reading ExportInfo, such as a missing sheet or a cell
                // Convert.ToBoolean cannot read, is caught; isTechSheetSeparated then becomes
                // false while a flag already read keeps its value. A sheet that is present but not
                // very hidden leaves all three flags false.
                try
                {
                    var exportInfoSheet = excelPackage.Workbook.Worksheets["ExportInfo"];

                    if (exportInfoSheet.Hidden == eWorkSheetHidden.VeryHidden)
                    {
                        isTechSheetSeparated = true;
                        usesSizingMode2 = Convert.ToBoolean(exportInfoSheet.Cells[2, 1].Value);
                        extraInformationAvailable = Convert.ToBoolean(exportInfoSheet.Cells[3, 1].Value);
                    }
                }
                catch (Exception)
                {
                    isTechSheetSeparated = false;
                }

                //Get sheet column count by checking for merging and hiding
                int slideSheetColumnCount = GetSheetColumnCount(0);

                //Get count of rows
                int sheetRows = workSheet.Dimension.End.Row;

                // A base element spans its ID row plus the rows below it whose ID cell is empty;
                // nextRowIndex is the first row of the element that follows.
                int nextRowIndex;
                // The column whose empty cells separate base elements; in the variant layout it
                // also holds each variant's ID.
                int localizedColIndex;

                //Check if extra information is ready
                if (usesSizingMode2)
                {
                    // The second block begins after the first block's terminating column, and
                    // GetSheetColumnCount increments before it checks, so the column right after
                    // that one is skipped as well. Example: a first block ending at column 6
                    // starts the scan at column 8, and row-1 headers in columns 8 to 14 give 15.
                    localizedColIndex = GetSheetColumnCount(slideSheetColumnCount + 1);
                }
                else
                {
                    // Without the variant block, the first column after the first block's headers
                    // holds the IDs.
                    localizedColIndex = slideSheetColumnCount;
                }

                // The element ID is read from this column and the class ID from the one after it;
                // in both layouts it comes out equal to localizedColIndex.
                int baseElementColIndex = usesSizingMode2 ? localizedColIndex : slideSheetColumnCount;

                // Update whole technical sheets
                var importProgressArgs = new ProgressEventArgs(sheetRows - 2, databaseName, isTechSheetSeparated);

                // Subscribers get the total as sheetRows - 2 and the layout flag before any row is
                // read, matching the row - 2 values reported per element below.
                OnImportStatusUpdated(importProgressArgs);

                if (importProgressArgs.CancelImport)
                    return new ImportResult();

                //////////
                // first data sheet
                //////////
                uint prevClassId = 0;
                // Templates for the current class ID, used only to look up attribute types; they
                // are fetched again only when the class ID changes, so consecutive rows of one
                // class share them.
                var product = new Product();
                var group = new Group();
                var productFactory = new ProductFactory();
                var groupFactory = new GroupFactory();
                // The loop's own increment is overwritten with this value on every pass after the
                // first.
                nextRowIndex = FirstDataRow;
                // The last used row holds the attribute keys, so row < sheetRows keeps it out of
                // the data.
                for (var row = FirstDataRow; row < sheetRows; row++)
                {
                    // After the first pass the row jumps to the next base element; the variant
                    // loop below may also have moved row and nextRowIndex on by then.
                    if (row != FirstDataRow)
                        row = nextRowIndex;

                    // GetNextBaseElementIndex returns the last used row when no further ID exists,
                    // which ends the loop here.
                    if (row >= sheetRows)
                        break;

                    // Computed before any column is read so the collection readers know which rows
                    // belong to this element. Example: IDs in rows 4 and 8 give nextRowIndex 8 for
                    // row 4.
                    nextRowIndex = GetNextBaseElementIndex(row + 1, localizedColIndex);

                    // Cancellation discards every change collected so far and returns an empty
                    // result.
                    if (cancellationToken.IsCancellationRequested)
                        return new ImportResult();

                    // Maps attribute name to the sheet row for each attribute found changed on
                    // this element; Dictionary.Add throws on a second entry with the same name.
                    Dictionary<string, int> changedAttributes = new Dictionary<string, int>();
                    // Reports row - 2, so the first data row reports 2.
                    progressReport.Report(row - 2);

                    //Product or Group Update
                    uint curClassId = Convert.ToUInt32(workSheet.Cells[row, baseElementColIndex + 1].Value);

                    if (!Equals(curClassId, prevClassId)) // only read product when classId of new others
                    {
                        prevClassId = curClassId;

                        // One class ID is handled with a group template; every other class ID gets
                        // a product template.
                        if (prevClassId == 4673584u)
                            group = groupFactory.GetGroupTemplate();
                        else
                            product = productFactory.GetProductTemplate(prevClassId, null);
                    }

                    // The ID cell's displayed text, not its raw value, becomes the ID of both the
                    // group and the product instance.
                    var id = workSheet.Cells[row, baseElementColIndex].Text;
                    // A group and a product instance are made for every row; baseElementImported
                    // picks the one that receives the first block's values, while the variant
                    // block always works from the product.
                    Group groupImported = groupFactory.GetGroupTemplate();
                    groupImported.ID = id;

                    // A fresh product model is made per row, so the values read and set below go
                    // into this instance and not into the cached template.
                    Product productImported = ProductFactory.CreateModel(prevClassId);
                    productImported.ID = id;

                    BaseElement baseElementImported;

                    // With extra information the group instance receives the first block's values;
                    // otherwise the product instance does.
                    if (extraInformationAvailable)
                        baseElementImported = groupImported;
                    else
                        baseElementImported = productImported;

                    prevClassId = curClassId;
                    baseElementImported.ClassID = prevClassId;
                    groupImported.ClassID = prevClassId;
                    
                    // Fills productImported from the database; the result, together with the
                    // SizingMode check below, decides whether this element is compared at all.
                    bool productRead = RalrotixController.Current.ReadProduct(prevClassId, baseElementImported.ID, productImported, false);

                    bool groupRead = false;
                    if (extraInformationAvailable)
                    {
                        // A group is read only in the extra-information layout; groupRead stays
                        // false otherwise.
                        groupRead = RalrotixController.Current.ReadGroup(prevClassId, groupImported.ID, groupImported);
                    }

                    // && binds tighter than ||, so the element is processed when a product was
                    // read with SizingMode set, or when a group was read regardless of the
                    // product.
                    if (productRead && productImported.Attributes["SizingMode"].IsValueSet || groupRead)
                    {
                        // Sizing mode always comes from the product, even when the group is the
                        // target. Mode 2 switches off the first block's collection handling and
                        // the first-variant assignment below, and makes the variant loop skip a
                        // header row.
                        var sizingMode = productImported.GetSizingMode();
                        var usesSizingModeZero = sizingMode == 2;

                        // Set by any changed first-block column or any changed variant; only then
                        // is a change model added for this element.
                        bool hasProductChanges = false;
                        // Covers column 1 up to the first block's terminating column; some
                        // branches advance col themselves to consume a second column.
                        for (var col = 1; col < slideSheetColumnCount; col++)
                        {
                            // An empty row-2 header excludes the column entirely.
                            if (workSheet.Cells[2, col].Text != string.Empty)
                            {
                                var mcKeyText = string.Empty;
                                // A key cell of "0" leaves the name empty, and an empty name skips
                                // the column below.
                                if (workSheet.Cells[sheetRows, col].Text != "0")
                                    mcKeyText = eaid.GetMCName(Convert.ToInt16(TransferCommonUtils.DecodeAttributeId(workSheet.Cells[sheetRows, col].Text)));

                                if (!ignoredAttributes.Contains(mcKeyText) && !string.IsNullOrEmpty(mcKeyText))
                                {
                                    // Type lookup order: the group template when groups are
                                    // imported and it has the attribute, then the product
                                    // template, else string.
                                    Type attributeType = typeof(string);

                                    if (extraInformationAvailable &&
                                        group.Attributes.ContainsKey(mcKeyText))
                                        attributeType = group.Attributes[mcKeyText].Type;
                                    else if (product.Attributes.ContainsKey(mcKeyText))
                                        attributeType = product.Attributes[mcKeyText].Type;

                                    // Collection attributes in the first block are handled only
                                    // for Rectangles in sizing mode 5 and Diameters in sizing mode
                                    // 4; other collections, and all collections in sizing mode 2,
                                    // keep their stored value.
                                    if (attributeType == typeof(object[]) || TransferCommonUtils.IsICollectionType(attributeType))
                                    {
                                        if (!usesSizingModeZero)
                                        {
                                            if (sizingMode == 5 && mcKeyText == "Rectangles")
                                            {
                                                //CRectangles
                                                var rectangleValues = new List<CRectangles>();
                                                // Reads one rectangle per row, from the element's ID
                                                // row up to two rows before nextRowIndex; width
                                                // comes from this column and height from the next.
                                                // Example: row 4 with nextRowIndex 8 reads rows 4 to
                                                // 6.
                                                for (var i = row; i < nextRowIndex - 1; i++)
                                                {
                                                    short width;
                                                    short height;

                                                    // Commas become dots so both decimal notations parse
                                                    // with invariant rules; a cell that does not parse
                                                    // leaves 0.
                                                    short.TryParse(workSheet.Cells[i, col].Text.Replace(",", "."), NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out width);
                                                    short.TryParse(workSheet.Cells[i, col + 1].Text.Replace(",", "."), NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out height);

                                                    CRectangles rectangle = new CRectangles
                                                    {
                                                        Width = width,
                                                        Height = height
                                                    };

                                                    // Rectangles with a zero side, which includes empty
                                                    // and unparsable cells, are dropped.
                                                    if (rectangle.Height != 0 && rectangle.Width != 0)
                                                        rectangleValues.Add(rectangle);
                                                }

                                                // The stored array is turned into a list; when
                                                // nothing is stored the result stays null.
                                                List<CRectangles> currentRectangles = baseElementImported.Attributes[mcKeyText].GetValue<CRectangles[]>()?.ToList();
                                                List<CRectangles> newRectangles = rectangleValues;

                                                // An empty sheet list is made null so it compares
                                                // like a missing stored value.
                                                if (newRectangles.Count == 0)
                                                    newRectangles = null;

                                                // Changed when exactly one side is null; both null
                                                // means no change. Example: nothing stored and no
                                                // rectangles in the sheet gives no change, while
                                                // nothing stored and one 100 x 50 rectangle gives a
                                                // change.
                                                bool rectanglesChanged = (currentRectangles == null || newRectangles == null)
                                                    && currentRectangles != newRectangles;

                                                if (!(currentRectangles == null || newRectangles == null) && !rectanglesChanged)
                                                {
                                                    //when actual number of rectangles in p&v changed.
                                                    rectanglesChanged = currentRectangles.Count != newRectangles.Count;

                                                    // With equal counts both lists are sorted by height,
                                                    // then width, so row order does not matter: [100x50,
                                                    // 200x50] matches [200x50, 100x50].
                                                    if (!rectanglesChanged)
                                                    {
                                                        List<CRectangles> orderedOldRectangles = currentRectangles.OrderBy(x => x.Height).ThenBy(x => x.Width).ToList();
                                                        List<CRectangles> orderedNewRectangles = newRectangles.OrderBy(x => x.Height).ThenBy(x => x.Width).ToList();

                                                        for (var i = 0; i < currentRectangles.Count; i++)
                                                        {
                                                            // The first differing pair marks the attribute
                                                            // changed and ends the comparison.
                                                            if (!CommonUtils.IsRecordsContainSameValues(orderedOldRectangles[i], orderedNewRectangles[i]))
                                                            {
                                                                rectanglesChanged = true;

                                                                break;
                                                            }
                                                            else
                                                            {
                                                                if (rectanglesChanged)
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (rectanglesChanged)
                                                {
                                                    // On a change the sheet rectangles are written to
                                                    // both Rectangles and McrRectangles, any
                                                    // McrRectangleRange value is cleared, and the change
                                                    // is recorded with the element's ID row.
                                                    baseElementImported.Attributes["Rectangles"].SetValue<object[]>(rectangleValues.ToArray());

                                                    baseElementImported.Attributes["McrRectangles"].SetValue<object[]>(rectangleValues.ToArray());

                                                    if (baseElementImported.Attributes.ContainsKey("McrRectangleRange"))
                                                        baseElementImported.Attributes["McrRectangleRange"].Clear();

                                                    hasProductChanges = true;
                                                    changedAttributes.Add(mcKeyText, row);
                                                }
                                                // Skips the height column, already read together
                                                // with the width column; with the loop increment
                                                // this moves two columns past the width.
                                                col++;
                                            }
                                            else if (sizingMode == 4 && mcKeyText == "Diameters")
                                            {
                                                // Diameters use the same row span as rectangles, one
                                                // per row; zero, empty and unparsable cells are
                                                // dropped.
                                                var diameterValues = new List<short>();
                                                for (var i = row; i < nextRowIndex - 1; i++)
                                                {
                                                    short diameter;
                                                    short.TryParse(workSheet.Cells[i, col].Text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out diameter);

                                                    if (diameter != 0)
                                                        diameterValues.Add(diameter);
                                                }

                                                List<short> currentDiameters = baseElementImported.Attributes[mcKeyText].GetValue<List<short>>();
                                                List<short> newDiameters = diameterValues;

                                                // CommonUtils.IsListChanges decides; the stored list
                                                // is replaced only when it reports a change.
                                                if (CommonUtils.IsListChanges(currentDiameters, newDiameters))
                                                {
                                                    baseElementImported.Attributes["Diameters"].SetValue(newDiameters);

                                                    hasProductChanges = true;
                                                    changedAttributes.Add(mcKeyText, row);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Get Value which should be included in the database
                                        object value = workSheet.Cells[row, col].Text;

                                        // MarketArea takes two sheet columns; this col++ plus the
                                        // loop increment skips the second one so it is not read as
                                        // an attribute of its own.
                                        if (mcKeyText == "MarketArea")
                                            col++;

                                        //Checking for new Attribut                          
                                        if (mcKeyText != "Class" && !mcKeyText.Contains("Description") &&
                                            !mcKeyText.Contains("qpdWeblink") &&
                                            (!mcKeyText.Contains("ProductCode") || mcKeyText.Equals("ProductCodeALL")))
                                        {
                                            // The numeric key is looked up by name so a missing
                                            // attribute can be added under it and the new value
                                            // set through it.
                                            var key = eaid.GetMCKey(mcKeyText);

                                            // A missing attribute is added with the template's
                                            // type and an empty default, so the string comparison
                                            // below has a value to read.
                                            if (!baseElementImported.Attributes.ContainsKey(mcKeyText))
                                                baseElementImported.AddAttribute(key, attributeType, mcKeyText, string.Empty);

                                            if (value == null)
                                                continue;

                                            // Both sides are compared as strings; tecValue is the
                                            // stored value read as a string.
                                            var tecValue = baseElementImported.Attributes[mcKeyText].GetValue<string>();
                                            string xlsValue = value.ToString();

                                            //Check for any changes
                                            if (mcKeyText == "MarketArea")
                                            {
                                                // Stored market area codes are replaced by their
                                                // country names so the stored text uses the same
                                                // names as the sheet's country list.
                                                tecValue = baseElementImported.MarketAreaWebLinks.Aggregate(tecValue, (current, marketAreaWebLink) => current.Replace(marketAreaWebLink.MarketAreaCodeString, marketAreaWebLink.Country));

                                                // Both lists are split on commas, empty entries
                                                // dropped, sorted and rejoined so order does not
                                                // count: "DE,AT" and "AT,DE" both become "AT,DE".
                                                // Spaces are not trimmed here, so "AT, DE" still
                                                // differs from "AT,DE".
                                                tecValue = string.Join(",", tecValue.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList().OrderBy(x => x));
                                                xlsValue = string.Join(",", xlsValue.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList().OrderBy(x => x));

                                                if (tecValue != xlsValue)
                                                {
                                                    // Only the in-use flags of the existing market area
                                                    // weblinks change; the MarketArea attribute value
                                                    // itself is not set here.
                                                    SetMarketAreaValue(baseElementImported, value.ToString());
                                                    hasProductChanges = true;
                                                    changedAttributes.Add(mcKeyText, row);
                                                }
                                            }
                                            //is there a change
                                            else if (tecValue != xlsValue)
                                            {
                                                //if excelSheet is a product code probably due to formatting there are additional spaces
                                                if (mcKeyText == "ProductCodeALL")
                                                    value = value.ToString().TrimEnd(' ');

                                                // The value is set through the numeric key and
                                                // converted by the attribute's type; for
                                                // ProductCodeALL the trimming happens after the
                                                // comparison, so a difference in trailing spaces
                                                // alone still counts as a change.
                                                baseElementImported.SetAttributeValueAccordingToAttributeType(key, value);
                                                hasProductChanges = true;
                                                changedAttributes.Add(mcKeyText, row);
                                            }
                                        }
                                        else
                                        {
                                            // Class columns also reach this branch and match none
                                            // of the tests below, so their value is not imported.
                                            if (mcKeyText.Contains("Description"))
                                            {
                                                // The same decoded key cell serves as the language
                                                // code, so each description column stands for one
                                                // language.
                                                var langCode = Convert.ToInt16(TransferCommonUtils.DecodeAttributeId(workSheet.Cells[sheetRows, col].Text));

                                                if (SetDescriptionValue(baseElementImported, value, langCode))
                                                {
                                                    // Checking Contains first lets a second column with
                                                    // the same name pass without the exception Add would
                                                    // throw.
                                                    if (!changedAttributes.ContainsKey(mcKeyText))
                                                        changedAttributes.Add(mcKeyText, row);

                                                    hasProductChanges = true;
                                                }
                                            }
                                            else if (mcKeyText.Contains("qpdWeblink"))
                                            {
                                                // Weblink and localized product code columns take
                                                // their country from header row 3.
                                                var country = workSheet.Cells[3, col].Text;

                                                if (SetWeblinkValue(baseElementImported, value, country))
                                                {
                                                    if (!changedAttributes.ContainsKey(mcKeyText))
                                                        changedAttributes.Add(mcKeyText, row);

                                                    hasProductChanges = true;
                                                }
                                            }
                                            else if (mcKeyText.Contains("ProductCode"))
                                            {
                                                var country = workSheet.Cells[3, col].Text;

                                                // Only countries that already have a market area
                                                // weblink can receive a localized product code.
                                                if (SetLocalizedProductCodeValue(baseElementImported, value, country))
                                                {
                                                    if (!changedAttributes.ContainsKey(mcKeyText))
                                                        changedAttributes.Add(mcKeyText, row);

                                                    hasProductChanges = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Outside sizing mode 2, the first variant, if any, is assigned the
                        // element's LocalizedDescriptions and MarketAreaWebLinks once the first
                        // block has been applied.
                        if (!usesSizingModeZero)
                        {
                            if (productImported.Variants?.Count > 0)
                            {
                                productImported.Variants[0].LocalizedDescriptions = baseElementImported.LocalizedDescriptions;
                                productImported.Variants[0].MarketAreaWebLinks = baseElementImported.MarketAreaWebLinks;
                            }
                        }

                        // Two models are built from the same changedAttributes; which one is kept
                        // depends on whether a group or a product was read.
                        BaseElementChangesModel techSheetChanges = new BaseElementChangesModel(groupImported, changedAttributes, row);
                        ProductChangesModel productChanges = new ProductChangesModel(productImported, changedAttributes, row);

                        //////////
                        // little bit diff tech/design/infoDataSheet
                        //////////
                        if (usesSizingMode2)
                        {
                            // Second block: in sizing mode 2 each variant row with an ID is
                            // compared against the product's variant of that ID; in other sizing
                            // modes a single pass compares the element's own data.
                            var variantFactory = new VariantFactory();

                            // move to next row data, due to sizing header (1.)
                            if (usesSizingModeZero)
                                row++;

                            // Counts passes: it decides whether row moves to nextRowIndex at the
                            // top of a pass and caps runs of empty ID cells at 100000.
                            var debugCounter = 0;
                            // GetBaseElementInstances clears this outside sizing mode 2, so the
                            // loop then runs only once.
                            var outerLoopbreaker = true;

                            while (outerLoopbreaker)
                            {
                                // The first pass uses row as set above; later passes start at the
                                // next variant's row.
                                if (debugCounter != 0)
                                    row = nextRowIndex;

                                // Serves as the changed-attribute map of a per-variant model in
                                // sizing mode 2; outside that mode its entries are added to
                                // changedAttributes.
                                Dictionary<string, int> attributesToRemove = new Dictionary<string, int>();
                                bool variantDataChanged = false;
                                // The variant ID sits in the same column as the element ID; in
                                // sizing mode 2 an ID that none of the product's variants has
                                // makes GetBaseElementInstances return false, which ends this
                                // element's variant loop.
                                var variantBaseElementId = workSheet.Cells[row, localizedColIndex].Text;

                                //when columns is empty exist loop
                                if (string.IsNullOrEmpty(variantBaseElementId))
                                {
                                    // An empty ID cell leaves row and nextRowIndex as they are for
                                    // the next pass.
                                    debugCounter++;
                                    if (debugCounter > 100000)
                                        break;

                                    continue;
                                }

                                // variant process
                                // check variant sheet
                                if (!GetBaseElementInstances(prevClassId, productImported, usesSizingModeZero, variantBaseElementId, variantFactory,
                                    out BaseElement variant, out BaseElement existingBaseElement, ref outerLoopbreaker))
                                    break;

                                ////////////
                                // check if variant has different data as product
                                ///////////

                                //Exit if not for product type 
                                if (existingBaseElement == null)
                                    continue;

                                // nextRowIndex now marks the row after this variant's rows. In
                                // sizing mode 2 each variant gets its own change model; otherwise
                                // changes are recorded on productChanges.
                                nextRowIndex = GetNextBaseElementIndex(row + 1, localizedColIndex);
                                //With sizing mode 0 always use package information
                                BaseElementChangesModel variantChanges = usesSizingModeZero ? new BaseElementChangesModel(variant, attributesToRemove, row) : productChanges;

                                // Holds the largest functionColumn count seen in this variant's
                                // array attributes.
                                var computedColumns = 0;

                                string mcKeyText = null;
                                // Declared outside the column loop, so a column with an empty key
                                // cell reuses the previous column's key.
                                short mcKey = -1;

                                //Get textvalue (e.g. Product code, Height, etc.)
                                for (var col = slideSheetColumnCount + 1; col < localizedColIndex;)
                                {
                                    //Get mcKey to check if column is already handled by default data to exclude right page colums in data theme
                                    var functionColumn = 0;

                                    // Only columns with a row-2 header are read; each branch below
                                    // moves col past the columns it consumed.
                                    if (workSheet.Cells[2, col].Text != string.Empty)
                                    {
                                        //get key of Mc attribute
                                        var key = workSheet.Cells[sheetRows, col].Text;
                                        if (!string.IsNullOrEmpty(key))
                                            mcKey = Convert.ToInt16(TransferCommonUtils.DecodeAttributeId(key));

                                        mcKeyText = eaid.GetMCName(mcKey);


                                        //Handle Special Attributess
                                        //Description
                                        if (mcKeyText.Contains("Description"))
                                        {
                                            // Descriptions are compared and written on
                                            // existingBaseElement, and the same decoded key gives
                                            // the language code.
                                            var value = workSheet.Cells[row, col].Text.ToString(CultureInfo.InvariantCulture);
                                            var langCode = Convert.ToInt16(TransferCommonUtils.DecodeAttributeId(workSheet.Cells[sheetRows, col].Text));

                                            if (SetDescriptionValue(existingBaseElement, value, langCode))
                                            {
                                                if (!variantChanges.ChangedAttributes.ContainsKey(mcKeyText))
                                                    variantChanges.ChangedAttributes.Add(mcKeyText, row);

                                                variantDataChanged = true;
                                            }

                                            col++;
                                        }

                                        //All by default not mandatory unmapped atributes within the different production models of the MagiCal database, should not be changeable otherwise they could cause errors if changed.
                                        else if (ignoredAttributes.Contains(mcKeyText) || mcKeyText == null)
                                            col++;

                                        else
                                        {
                                            // The type comes from the variant's own attributes,
                                            // else string; a missing attribute is then added to
                                            // the variant with an empty default.
                                            Type attributeType = variant.Attributes.ContainsKey(mcKeyText) ? variant.Attributes[mcKeyText].Type : typeof(string);

                                            //check if mc attribute exists in db
                                            if (!variant.Attributes.ContainsKey(mcKeyText))
                                                variant.AddAttribute(mcKey, attributeType, mcKeyText, string.Empty);

                                            // List<float> attributes are read one float per row;
                                            // operAreaAngle and operAreaRadius are first checked
                                            // against operAreaTypeId.
                                            if (attributeType == typeof(List<float>) && TransferCommonUtils.IsICollectionType(attributeType))
                                            {
                                                // The unboxing cast needs operAreaTypeId stored as a
                                                // boxed short. When it is set and not 2, any stored
                                                // operAreaAngle is cleared and the column is skipped
                                                // without recording a change.
                                                if (mcKeyText == "operAreaAngle" &&
                                                    variant.Attributes.ContainsKey("operAreaTypeId") &&
                                                    variant.Attributes["operAreaTypeId"].Value != null &&
                                                    (short)variant.Attributes["operAreaTypeId"].Value != 2)
                                                {
                                                    //When type is not vlsAUSnippetPoweda - OperAreaTypeId: 2, then no OperAreaAngle should be shown
                                                    if (existingBaseElement.Attributes.ContainsKey("operAreaAngle"))
                                                        existingBaseElement.Attributes["operAreaAngle"].Clear();

                                                    col++;
                                                }
                                                else if (mcKeyText == "operAreaRadius" &&
                                                    variant.Attributes.ContainsKey("operAreaTypeId") &&
                                                    variant.Attributes["operAreaTypeId"].Value != null &&
                                                    (short)variant.Attributes["operAreaTypeId"].Value == 0)  // When Type is None, then also radius should be cleared.
                                                {
                                                    // With operAreaTypeId 0 the stored radius is cleared
                                                    // the same way, again without a change entry.
                                                    if (existingBaseElement.Attributes.ContainsKey("operAreaRadius"))
                                                        existingBaseElement.Attributes["operAreaRadius"].Clear();
                                                    col++;
                                                }
                                                else
                                                {
                                                    // Stays null when no row yields a non-zero value, so
                                                    // an all-empty column compares like a missing list.
                                                    List<float> values = null;

                                                    // Rows read run from row up to exceededIndex - 2,
                                                    // and SafetyDistanceRect reads one row more.
                                                    // Example: row 10 with nextRowIndex 14 reads rows 10
                                                    // to 12, or 10 to 13 for SafetyDistanceRect.
                                                    var exceededIndex = nextRowIndex;
                                                    if (mcKeyText == "SafetyDistanceRect")
                                                        exceededIndex++;

                                                    for (var i = row; i < exceededIndex - 1; i++)
                                                    {
                                                        float value;
                                                        // Parsed with invariant rules; an unparsable cell
                                                        // gives 0 and is dropped like a zero.
                                                        float.TryParse(workSheet.Cells[i, col].Text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out value);

                                                        if (value != 0)
                                                        {
                                                            if (values == null)
                                                                values = new List<float>();

                                                            values.Add(value);
                                                        }
                                                    }

                                                    // The float list is written to existingBaseElement
                                                    // directly, while most other attributes are set on
                                                    // the variant first.
                                                    if (CommonUtils.IsListChanges(existingBaseElement.Attributes[mcKeyText].GetValue<List<float>>(), values))
                                                    {
                                                        existingBaseElement.Attributes[mcKeyText].SetValue(values);
                                                        variantDataChanged = true;

                                                        if (!variantChanges.ChangedAttributes.ContainsKey(mcKeyText))
                                                            variantChanges.ChangedAttributes.Add(mcKeyText, row);
                                                    }
                                                    col++;
                                                }
                                            }
                                            //Collection of KeyValue Types within the attribute e.g.diameters
                                            else if (attributeType.Name != "String" && attributeType.Name != "Single" && attributeType.Name != "Int16")
                                            {
                                                // The element type is found by name: the attribute's
                                                // StructureType inside the
                                                // RenroTo.Models.OverridedMagiQpd namespace of the
                                                // assembly containing QpdElectConnDimData. If no
                                                // such type exists, GetType returns null and
                                                // Activator.CreateInstance throws.
                                                var innerType = Assembly.GetAssembly(typeof(QpdElectConnDimData)).GetType("RenroTo.Models.OverridedMagiQpd." + variant.Attributes[mcKeyText].StructureType);

                                                //Reading values for each row and splitting them into slides by header

                                                if (attributeType.IsArray)
                                                {
                                                    //Due to Arrays do not always have the same length we have to add offset to value on each new outer array object  
                                                    var newValues = new List<object>();
                                                    // Maps each built instance to its adjustment text
                                                    // from the sheet, the lookup
                                                    // CheckForChangedAdjustment expects.
                                                    var storedValuesInfo = new Dictionary<object, string>();

                                                    // Every row starts reading at the attribute's first
                                                    // column; after the loop col sits past the columns
                                                    // of the last row read.
                                                    var tmpCalCol = col;

                                                    int itemCount = 0;

                                                    // Array attributes read every row up to nextRowIndex
                                                    // - 1, one row more than the float and rectangle
                                                    // readers.
                                                    for (var r = row; r < nextRowIndex; r++)
                                                    {
                                                        // Rows whose fill in the column before
                                                        // localizedColIndex has the RGB text "FF808080" are
                                                        // skipped and add no array entry.
                                                        string backgroundColor = workSheet.Cells[r, localizedColIndex - 1].Style.Fill.BackgroundColor.Rgb;
                                                        //String for fault excel object filtering
                                                        if (backgroundColor != "FF808080")
                                                        {
                                                            var innerInstance = Activator.CreateInstance(innerType);

                                                            col = tmpCalCol;

                                                            // GetNewValuesList returns the row's cell texts for
                                                            // this attribute and how many columns they span;
                                                            // itemCount is passed as this entry's index.
                                                            var newValue = GetNewValuesList(mcKeyText, existingBaseElement, col, r, innerInstance, out int expectedLength, itemCount);

                                                            itemCount++;

                                                            // For QvDpLwPoints the first text is an adjustment
                                                            // value rather than a field: it goes to
                                                            // AdjustmentList and storedValuesInfo and is removed
                                                            // before the fields are filled.
                                                            if (mcKeyText == "QvDpLwPoints" && newValue.Count > 0)
                                                            {
                                                                variantChanges.AdjustmentList.Add(newValue[0]); // store calculated value for dp corrected

                                                                storedValuesInfo.Add(innerInstance, newValue[0]);

                                                                newValue.RemoveAt(0);
                                                            }

                                                            // FillValues may return null, in which case the row
                                                            // adds nothing to the array.
                                                            innerInstance = TransferCommonUtils.FillValues(innerInstance, newValue);

                                                            if (innerInstance != null)
                                                            {
                                                                // For one class ID, when HnDeviceDimData's Func is
                                                                // 40, a fixed entry built from "0", "0.0001" and
                                                                // "100" is added before each row's aDpCurves entry.
                                                                if (mcKeyText == "aDpCurves" && existingBaseElement.ClassID == 5920328u)
                                                                {
                                                                    // Fan VN Type
                                                                    int? func = (existingBaseElement.Attributes["HnDeviceDimData"].GetValue<HnDeviceDimData>() as CHnDeviceDimData)?.Func;

                                                                    if (func == 40)
                                                                    {
                                                                        var emptyFanSpeed = new List<string>
                                                                        {
                                                                            "0",
                                                                            "0.0001",
                                                                            "100"
                                                                        };

                                                                        var emptyInnerInstance = Activator.CreateInstance(innerType);
                                                                        emptyInnerInstance = TransferCommonUtils.FillValues(emptyInnerInstance, emptyFanSpeed);
                                                                        newValues.Add(emptyInnerInstance);
                                                                    }
                                                                }

                                                                newValues.Add(innerInstance);
                                                            }

                                                            // Moves past this row's columns; since col is reset
                                                            // for every row, only the last row's width carries
                                                            // over after the loop.
                                                            col += expectedLength;

                                                            functionColumn++;
                                                        }
                                                    }

                                                    // When no row was read, col is moved past this
                                                    // attribute's columns.
                                                    if (itemCount == 0)
                                                    {
                                                        // The call is made only for its width output on a
                                                        // fresh instance; Math.Max keeps col moving by at
                                                        // least one column even when the width is 0.
                                                        GetNewValuesList(mcKeyText, existingBaseElement, col, row, Activator.CreateInstance(innerType), out int skippedLength, 0);
                                                        col += Math.Max(skippedLength, 1);
                                                    }

                                                    var valueArray = newValues.ToArray();

                                                    // An empty array is stored and compared as null.
                                                    if (valueArray.Length == 0)
                                                        valueArray = null;

                                                    //Compare old values with new values
                                                    var oldValues = existingBaseElement.Attributes.ContainsKey(mcKeyText) ? existingBaseElement.Attributes[mcKeyText].GetValue<object[]>() : null;

                                                    // Starts as unchanged; the branches below can only
                                                    // clear it.
                                                    bool valueHasNotChanged = true;

                                                    // If either side is null the arrays match only when
                                                    // both are null; different lengths count as changed
                                                    // without looking at entries.
                                                    if (oldValues == null || valueArray == null)
                                                        valueHasNotChanged = oldValues == valueArray;
                                                    else
                                                        //Check for different lengths of arrays
                                                        if (oldValues.Length != valueArray.Length)
                                                    {
                                                        valueHasNotChanged = false;
                                                    }
                                                    else //Same length need to compare each entry of array
                                                    {
                                                        //Additional change evaluation
                                                        var exceptProperties = new List<string>();
                                                        // Comparison starts at this index; QvDpLwPoints with
                                                        // AirDeviceDimData set skips entry 0.
                                                        var firstComparedIndex = 0;

                                                        if (mcKeyText == "QvDpLwPoints")
                                                        {
                                                            //Do not compare Dp values, due to calculated Dp value in www (depends on Mcr)
                                                            var ventilationVariant = existingBaseElement as GeneralVentilationVariant;
                                                            // Dp is left out of the comparison unless the
                                                            // element is a GeneralVentilationVariant with
                                                            // IsConstantQvDamper set.
                                                            if (ventilationVariant == null || !ventilationVariant.IsConstantQvDamper)
                                                                exceptProperties.Add("Dp");

                                                            //QpdFileHandler.WriteAirDeviceDimOnRecord writes always values >= 2 at index 0 (regardless func:[120, 112, 111, 110, 122, 20, 21, 22]).
                                                            //cfm excel sheet parser.
                                                            if (existingBaseElement.Attributes.ContainsKey("AirDeviceDimData") &&
                                                              existingBaseElement.Attributes["AirDeviceDimData"].IsValueSet)
                                                            {
                                                                if (!valueHasNotChanged)
                                                                    valueHasNotChanged = CheckForChangedAdjustment(existingBaseElement, oldValues, valueArray, storedValuesInfo);

                                                                //Besides to values of index == 0
                                                                firstComparedIndex = 1;
                                                            }
                                                        }

                                                        // Compares entry by entry with
                                                        // CommonUtils.IsRecordsContainSameValues, ignoring
                                                        // the properties in exceptProperties; one differing
                                                        // pair is enough to mark a change.
                                                        for (int i = firstComparedIndex; i < oldValues.Length; i++)
                                                        {
                                                            if (!CommonUtils.IsRecordsContainSameValues(oldValues[i], valueArray[i], exceptProperties))
                                                                valueHasNotChanged = false;
                                                        }
                                                    }


                                                    // The variant receives the sheet array whether or
                                                    // not it changed; only a change is recorded.
                                                    variant.Attributes[mcKeyText].SetValue<object[]>(valueArray);

                                                    if (!valueHasNotChanged)
                                                    {
                                                        if (valueArray == null || valueArray.Length == 0)
                                                            variant.Attributes[mcKeyText].SetValue<object[]>(null);

                                                        variantDataChanged = true;
                                                        // This Add has no ContainsKey check, so the name
                                                        // must not already be in ChangedAttributes.
                                                        variantChanges.ChangedAttributes.Add(mcKeyText, row);
                                                    }

                                                    if (functionColumn > computedColumns)
                                                        computedColumns = functionColumn;

                                                }
                                                //Collection of atttributes with just one simple type e.g. HB Deviation Dimensions
                                                else
                                                {
                                                    // Non-array structures are read from the variant's
                                                    // ID row only, into one instance.
                                                    var newValue = Activator.CreateInstance(innerType);

                                                    var oldValue = existingBaseElement.Attributes.ContainsKey(mcKeyText) ? existingBaseElement.Attributes[mcKeyText].GetValue<object>() : null;

                                                    int expectedLength;

                                                    var values = GetNewValuesList(mcKeyText, existingBaseElement, col, row, newValue, out expectedLength, 0);

                                                    // A null text list leaves newValue null, which is
                                                    // then compared with oldValue as a cleared value.
                                                    newValue = values != null ? TransferCommonUtils.FillValues(newValue, values) : null;

                                                    var valueHasNotChanged = CommonUtils.IsRecordsContainSameValues(oldValue, newValue);

                                                    //Items may not be deleted - set default value
                                                    if (!valueHasNotChanged && mandatoryAttributes.Contains(mcKeyText))
                                                    {
                                                        // When a mandatory structure's cells are all empty,
                                                        // a default that keeps the old identifying fields
                                                        // replaces it and the comparison is repeated; for
                                                        // example, clearing the AirDeviceDimData cells keeps
                                                        // d1, d2 and Fnc from the stored value.
                                                        if (values.All(string.IsNullOrEmpty) || values.Count == 0)
                                                        {
                                                            newValue = GetDefaultValue(mcKeyText, oldValue);
                                                            valueHasNotChanged = CommonUtils.IsRecordsContainSameValues(oldValue, newValue);
                                                        }
                                                    }

                                                    // Set on the variant through the numeric key; the
                                                    // value reaches existingBaseElement only in the pass
                                                    // over changed attributes after the column loop.
                                                    variant.SetAttributeValueAccordingToAttributeType(mcKey, newValue);

                                                    if (!valueHasNotChanged)
                                                    {
                                                        variantDataChanged = true;

                                                        if (!variantChanges.ChangedAttributes.ContainsKey(mcKeyText))
                                                            variantChanges.ChangedAttributes.Add(mcKeyText, row);
                                                    }
                                                    // Moves past as many columns as GetNewValuesList
                                                    // reported for this attribute.
                                                    col += expectedLength;
                                                }
                                            }
                                            else
                                            {
                                                //Normal attributes like Width, Height, Output Order Code
                                                var value = workSheet.Cells[row, col].Text.ToString(CultureInfo.InvariantCulture);

                                                //Transparent columns in first column used for series are empty - so they shopuld not be handled
                                                if (value != null && workSheet.Cells[row, col].Style.Fill.BackgroundColor.Rgb != "FFD2D2D2")
                                                {
                                                    // Holds the stored value as text in the same form as
                                                    // the sheet text, so the two can be compared as
                                                    // strings.
                                                    var tecValue = string.Empty;

                                                    //Sinse 2018 ValveXml support formating number formating like 0.0 but the sql database only has values 0.
                                                    //thus is no changes in new versions between excel sheet values with value in database.
                                                    switch (attributeType.Name)
                                                    {
                                                        case "String":
                                                            // Strings are compared as stored.
                                                            tecValue = existingBaseElement.Attributes[mcKeyText].GetValue<string>();
                                                            break;
                                                        case "Single":

                                                            // Floats are formatted with invariant rules. When
                                                            // nothing is stored but the sheet has a value for a
                                                            // DpExponent attribute, the stored side is taken as
                                                            // "2", so a sheet value of 2 is not treated as new.
                                                            if (existingBaseElement.Attributes.ContainsKey(mcKeyText) &&
                                                                existingBaseElement.Attributes[mcKeyText].IsValueSet)
                                                            {
                                                                tecValue = existingBaseElement.Attributes[mcKeyText].GetValue<float>()
                                                                    .ToString(CultureInfo.InvariantCulture);
                                                            }
                                                            else if (!string.IsNullOrEmpty(value) && mcKeyText.Contains("DpExponent"))
                                                                tecValue = "2";

                                                            //Convert the Values to excelValue formatting for comparison reasons (bots directions).
                                                            value = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? value.Replace(".", ",") : value.Replace(",", ".");
                                                            // Both sides are rewritten to the current culture's
                                                            // decimal separator. Example: with "," as separator,
                                                            // sheet "1.5" and stored 1.5f both become "1,5" and
                                                            // match; with "." both stay "1.5".
                                                            tecValue = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? tecValue.Replace(".", ",") : tecValue.Replace(",", ".");

                                                            break;
                                                        case "Int16":

                                                            // Unlike the Single case, the attribute is read
                                                            // without ContainsKey, so it has to exist on
                                                            // existingBaseElement.
                                                            if (existingBaseElement.Attributes[mcKeyText].IsValueSet)
                                                            {
                                                                tecValue = existingBaseElement.Attributes[mcKeyText].GetValue<short>()
                                                                    .ToString(CultureInfo.InvariantCulture);
                                                            }
                                                            //Convert the Values to excelValue formatting for comparison reasons (bots directions).
                                                            value = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? value.Replace(".", ",") : value.Replace(",", ".");
                                                            tecValue = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? tecValue.Replace(".", ",") : tecValue.Replace(",", ".");
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    // Any text difference sets the sheet text on the
                                                    // variant, converted by the attribute's type, and
                                                    // records the change once per name.
                                                    if (tecValue != value)
                                                    {
                                                        variant.SetAttributeValueAccordingToAttributeType(mcKey, value);
                                                        variantDataChanged = true;

                                                        if (!variantChanges.ChangedAttributes.ContainsKey(mcKeyText))
                                                            variantChanges.ChangedAttributes.Add(mcKeyText, row);
                                                    }
                                                }
                                                col++;
                                            }
                                        }
                                    }
                                    else
                                        col++;
                                }

                                //Check controller changes if so, add them to the changed list
                                if (variantDataChanged)
                                {
                                    // Any changed variant marks the whole element as changed.
                                    hasProductChanges = true;

                                    // Copies each changed value from the variant into
                                    // existingBaseElement, leaving descriptions, weblinks and
                                    // ProductCodeALL alone. When the variant lacks the attribute
                                    // or the set returns false, the existing attribute is cleared
                                    // instead.
                                    foreach (KeyValuePair<string, int> kvp in variantChanges.ChangedAttributes)
                                    {
                                        if (!kvp.Key.Contains("Description") && !kvp.Key.Contains("qpdWeblink") && !kvp.Key.Contains("ProductCodeALL"))
                                        {
                                            //Fire only when value was not null before
                                            if (!variant.Attributes.ContainsKey(kvp.Key) ||
                                              !existingBaseElement.SetAttributeValueAccordingToAttributeType(kvp.Key,
                                                variant.Attributes[kvp.Key].Value))
                                            {
                                                if (existingBaseElement.Attributes.ContainsKey(kvp.Key))
                                                    existingBaseElement.Attributes[kvp.Key].Clear();
                                            }
                                        }
                                    }

                                    // Stores this variant's row on its model; outside sizing mode
                                    // 2 that model is productChanges, so its row is overwritten.
                                    variantChanges.BaseElementExcelRow = row;

                                    // Sizing mode 2 attaches one model per changed variant to
                                    // productChanges; otherwise the entries of attributesToRemove
                                    // are added to changedAttributes.
                                    if (usesSizingModeZero)
                                        productChanges.VariantChangesModels.Add(variantChanges);
                                    else
                                        foreach (var changedAttribute in attributesToRemove)
                                            changedAttributes.Add(changedAttribute.Key, changedAttribute.Value);
                                }

                                // Moves to the next variant; the check at the top of the next pass
                                // also sets row to nextRowIndex.
                                row = nextRowIndex;
                                debugCounter++;
                            }
                        }

                        // A group read takes precedence: its model is kept and the product model
                        // is dropped, even when a product was read too.
                        if (hasProductChanges)
                        {
                            if (groupRead)
                                productChangeModels.Add(techSheetChanges);
                            else if (productRead)
                                productChangeModels.Add(productChanges);
                        }
                    }
                }

                try
                {
                    // Reads the same ExportInfo cell A2 as the sizing flag, but as text: "1" gives
                    // true and any other text false, while an exception, such as a missing sheet,
                    // keeps the default true.
                    isTechDataSheet = excelPackage.Workbook.Worksheets["ExportInfo"].Cells[2, 1].Text == "1";
                }
                catch (Exception)
                {
                    // ignore
                }
            }

            // ReturnCode 1 is returned whenever the row loop finishes, with or without changes.
            return new ImportResult()
            {
                ProductChangeModels = productChangeModels,
                DatabaseName = databaseName,
                ReturnCode = 1,
                IsTechnicalData = isTechDataSheet
            };
        }

        /// <summary>
        /// Gets next (based on start row  argument) non empty 'BaseElement' index in excel sheet.
        /// </summary>
        /// <param name="startRowIndex">start index</param>
        /// <param name="idColumn">excel column index to look for empty/null values</param>
        /// <returns></returns>
        private int GetNextBaseElementIndex(int startRowIndex, int idColumn)
        {
            int rowIndex = startRowIndex;

            // Scans down while the ID cell is empty. Example: IDs in rows 4 and 8 with
            // startRowIndex 5 return 8; with no further ID the scan stops at the last used row,
            // which the caller treats as the end.
            while (string.IsNullOrEmpty(workSheet.Cells[rowIndex, idColumn].Text))
            {
                // The bound check comes before the increment, so a startRowIndex already past the
                // last used row is returned unchanged.
                if (rowIndex >= workSheet.Dimension.End.Row)
                    break;

                rowIndex++;
            }

            return rowIndex;
        }

        /// <summary>
        /// Checks if existing adjusted values from 'existingBaseElement' are different than the new adjusted values 'newValue'
        /// according to the QV / DP - actual / LW values displayed in the given qpd file.
        /// Do exclude the constant adjusted last value in cff csv parser.
        /// </summary>
        /// <param name="existingBaseElement">base element to read actual attribute values from</param>
        /// <param name="currentValue">currently stored values in pv/ralrotix</param>
        /// <param name="newValue">new values to have a comparison</param>
        /// <param name="adjustmentDictionary">dictionary to compare stored adjusted values with new values to import</param>
        /// <returns>indicated if any actual stored adjusted values are not equal with new adjusted values</returns>
        private bool CheckForChangedAdjustment(BaseElement existingBaseElement, object[] currentValue, object[] newValue, Dictionary<object, string> adjustmentDictionary)
        {
            // Starts approved; any entry whose recomputed adjustment differs by more than 0.0001
            // from the sheet text turns it false. Function codes outside the second list skip the
            // check and return true.
            bool approved = true;
            // check for cff csv corrections
            short fnc = (existingBaseElement.Attributes["AirDeviceDimData"].GetValue<AirDeviceDimData>() as CAirDeviceDimData).Fnc;
            // cff only changes how CalculationUtils.GetAdjustmentsForQvDpLwPoints computes the
            // adjustment.
            bool cff = fnc == 110 ||
                        fnc == 111 ||
                        fnc == 112 ||
                        fnc == 120 ||
                        fnc == 122;

            if (fnc == 20 ||
                fnc == 22 ||
                fnc == 120 ||
                fnc == 122)
            {
                // Walks currentValue's length, so newValue needs at least as many entries, and
                // each newValue entry must be a key of adjustmentDictionary or the lookup throws.
                for (var i = 0; i < currentValue.Length; i++)
                {
                    // The adjustment is recomputed from the stored entry's Qv and Dp rather than
                    // read from storage.
                    var adjustments = CalculationUtils.GetAdjustmentsForQvDpLwPoints(existingBaseElement, ((CQvDpLwPoints)currentValue[i]).Qv, ((CQvDpLwPoints)currentValue[i]).Dp, cff);

                    float newVal;
                    // The sheet text is parsed with commas turned into dots; an unparsable text
                    // gives 0.
                    float.TryParse(adjustmentDictionary[newValue[i]].Replace(",", "."), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out newVal);

                    if (Math.Abs(adjustments - newVal) > 0.0001)
                        approved = false;
                }
            }

            return approved;
        }

        /// <summary>
        /// updates loading generic excel bar 
        /// </summary>
        /// <param name="e"></param>
        private void OnImportStatusUpdated(ProgressEventArgs e)
        {
            // With no subscriber nothing happens and CancelImport keeps its initial value.
            ProgressEventHandler?.Invoke(this, e);
        }

        private void SetMarketAreaValue(BaseElement baseElement, string value)
        {
            // ", " is reduced to "," and empty entries are dropped, so "DE, AT" yields DE and AT;
            // other surrounding spaces are kept.
            var countries = value.Replace(", ", ",").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // Each existing weblink is marked in use exactly when its Country is listed; listed
            // countries without a weblink are ignored.
            foreach (var marketAreaWebLink in baseElement.MarketAreaWebLinks)
                marketAreaWebLink.MarketAreaInUse = countries.Any(x => x == marketAreaWebLink.Country);
        }

        /// <summary>
        /// Gets count of columns where value is present and no merging or hiding is present 
        /// Each sheet has to have a keyAttributeCode as MC ID
        /// </summary>
        /// <param name="startIndex">start index</param>
        /// <returns></returns>
        private int GetSheetColumnCount(int startIndex)
        {
            // Returns the first column after startIndex that fails the test, one past the block.
            // Example: startIndex 0 with row-1 values in columns 1 to 5 and column 6 empty returns
            // 6.
            int columnIndex = startIndex;
            bool reachedLastColumn = true;
            while (reachedLastColumn)
            {
                columnIndex++;
                // A column counts when its row-1 cell has a value or is merged and the cell's
                // style is not marked Hidden.
                reachedLastColumn = (workSheet.Cells[1, columnIndex].Value != null || workSheet.Cells[1, columnIndex].Merge) && !workSheet.Cells[1, columnIndex].Style.Hidden;
                // The scan stops past column 1000 and then returns 1001.
                if (columnIndex > 1000)
                    break;
            }
            return columnIndex;
        }

        /// <summary>
        /// Sets the attributeValue if value has changed or not existing
        /// 
        /// </summary>
        /// <param name="baseElement"></param>
        /// <param name="value">string</param>
        /// <param name="languageCode">key</param>
        /// <returns></returns>
        private bool SetDescriptionValue(BaseElement baseElement, object value, short languageCode)
        {
            // Only an existing description for the language is updated; a language with no entry
            // returns false and nothing is added.
            var changed = false;

            var currentDescription = baseElement.LocalizedDescriptions.FirstOrDefault(x => x.LanguageCodeShort == languageCode);

            if (currentDescription != null)
            {
                var newDescription = value.ToString();

                //Excel default delete row ending "\r" while an article is placed over next line
                if (newDescription.Replace("\n", string.Empty).Replace("\r", string.Empty) != currentDescription.Description.Replace("\n", string.Empty).Replace("\r", string.Empty))
                {
                    // Line breaks are ignored in the comparison, so "A\r\nB", "A\nB" and "AB" all
                    // match; on a real change the sheet text is stored exactly as read.
                    currentDescription.Description = newDescription;
                    changed = true;
                }
            }

            return changed;
        }

        private bool SetWeblinkValue(BaseElement baseElement, object value, string country)
        {
            var changed = false;

            var xlsValue = value.ToString();

            // Takes the first weblink for the country; without one, the value is compared with and
            // stored in the qpdWeblink attribute, which must exist.
            var taValue = baseElement.MarketAreaWebLinks.FirstOrDefault(x => x.Country == country);

            if (taValue == null && xlsValue != baseElement.Attributes["qpdWeblink"].GetValue<string>())
            {
                baseElement.Attributes["qpdWeblink"].SetValue(xlsValue);
                changed = true;
            }
            else if (taValue != null && xlsValue != taValue.WebLink)
            {
                taValue.WebLink = xlsValue;
                changed = true;
            }

            return changed;
        }

        private bool SetLocalizedProductCodeValue(BaseElement baseElement, object value, string country)
        {
            var changed = false;

            var xlsValue = value.ToString();

            var taValue = baseElement.MarketAreaWebLinks.FirstOrDefault(x => x.Country == country);

            // Only the Code of an existing weblink for the country is updated; no weblink means no
            // change.
            if (taValue != null && xlsValue != taValue.Code)
            {
                taValue.Code = xlsValue;
                changed = true;
            }

            return changed;
        }

        private object GetDefaultValue(string attributeName, object currentValue)
        {
            // Builds a fresh structure and copies only its identifying fields from the current
            // value, d1, d2 and Fnc, or DN and Func; a current value of another type gives an
            // empty instance, and any other attribute name gives null.
            switch (attributeName)
            {
                case "AirDeviceDimData":
                    var airDeviceDimData = currentValue as AirDeviceDimData;
                    if (airDeviceDimData == null)
                        return new AirDeviceDimData();
                    else
                    {
                        AirDeviceDimData dimData = new AirDeviceDimData();
                        dimData.d1 = airDeviceDimData.d1;
                        dimData.d2 = airDeviceDimData.d2;
                        dimData.Fnc = airDeviceDimData.Fnc;

                        return dimData;
                    }
                case "HnDeviceDimData":
                    var hnDeviceDimData = currentValue as HnDeviceDimData;
                    if (hnDeviceDimData == null)
                        return new HnDeviceDimData();
                    else
                    {
                        HnDeviceDimData bData = new HnDeviceDimData();
                        bData.DN = hnDeviceDimData.DN;
                        bData.Func = hnDeviceDimData.Func;

                        return bData;
                    }
                case "CnDeviceDimData":
                    var cnDeviceDimData = currentValue as CnDeviceDimData;
                    if (cnDeviceDimData == null)
                        return new CnDeviceDimData();
                    else
                    {
                        CnDeviceDimData bData = new CnDeviceDimData();
                        bData.DN = cnDeviceDimData.DN;
                        bData.Func = cnDeviceDimData.Func;

                        return bData;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns model and instance of it
        /// </summary>
        /// <param name="classId">Classification ID</param>
        /// <param name="product">Existing Product</param>
        /// <param name="isSizingMode2">Flag for a two column model (e.g. diffusor)</param>
        /// <param name="variantId">VariantId</param>
        /// <param name="vf">VariantFactory to return new variant if needed</param>
        /// <param name="importedBaseElement">returns instance of model which has to be imported</param>
        /// <param name="existingBaseElement">Existing instance in database to get attribute definition from</param>
        /// <param name="keepLooping">set to false when no further rows have to be read</param>
        /// <returns></returns>
        private bool GetBaseElementInstances(uint classId, Product product, bool isSizingMode2, string variantId, VariantFactory vf, out BaseElement importedBaseElement,
          out BaseElement existingBaseElement, ref bool keepLooping)
        {
            // In sizing mode 2 importedBaseElement is the product's own variant with this ID and
            // existingBaseElement a clone of it; false is returned when no variant has the ID. The
            // caller passes its usesSizingModeZero flag as isSizingMode2.
            existingBaseElement = null;
            if (isSizingMode2)
            {
                //Variant workaround - check for new variant
                Variant newVariant = vf.GetVariantTemplate(classId, product, null);
                // First match by ID; later variants with the same ID are not considered.
                Variant existingVariant = product.Variants.FirstOrDefault(x => x.ID == variantId);

                newVariant.ID = variantId;

                importedBaseElement = existingVariant;

                if (existingVariant != null)
                    existingBaseElement = existingVariant.Clone<Variant>();
                else
                    return false;
            }
            else
            {
                // Otherwise a single pass: keepLooping becomes false and a fresh variant template
                // is the imported element.
                keepLooping = false;
                importedBaseElement = vf.GetVariantTemplate(classId, product, null);

                // For the listed class IDs the product's first variant is compared, which needs at
                // least one variant; any other class compares the product itself.
                switch (classId)
                {
                    case 4610113:
                    case 5724225:
                    case 5462081:
                    case 4474433:
                    case 4277825:

                        existingBaseElement = product.Variants[0];
                        break;
                    default:
                        existingBaseElement = product;
                        break;
                }
            }

            return true;
        }
    }
}
