/*
 * Turns an element into a product search over a scratch database. The element is written into a
 * shared temporary database, the whole database is serialised into memory and set as the search's
 * user database, and a search item for the element's id is built. All entries are removed at the
 * end, so the next call does not see this call's data.
 */
using MagiQpdSrv;
using RenroTo.Models;
using RenroTo.QbaseHandlers;
using Qbase;
using System;
using System.IO;

namespace RenroTo.Utils;

public class SearchItemRetriever
{
    private static QbaseController? tempController;
    /// <summary>
    /// Created on first access from MagiQpd.ddq in the application base directory, then shared by
    /// every instance and every call.
    /// </summary>
    private static QbaseController TempController
    {
        get
        {
            if (tempController == null)
            {
                Qbase.CQbaseFile qbaseFile = new();
                qbaseFile.openDatabase(AppDomain.CurrentDomain.BaseDirectory + "\\MagiQpd.ddq");
                qbaseFile.createFile();
                tempController = new QbaseController(qbaseFile);
            }

            return tempController;
        }
    }

    public void GetSearchItem(BaseElement baseElement, ref CProductSearch productSearch, ref CProductSearchItem searchItem, bool isProduct, bool withUpdateBeforeSave)
    {
        // If the element's runtime type does not match isProduct, nothing is written, but the
        // search is still built from whatever the database holds.
        if (isProduct)
        {
            if (baseElement is Product product)
            {
                product.ProductUpdateBeforeSave(true);
                TempController.CreateProduct(product, true);
            }
        }
        else
        {
            if (baseElement is Variant variant)
            {
                TempController.SaveVariant(variant, withUpdateBeforeSave);
            }
        }

        MemoryStream ms = new();
        // The snapshot must be taken before the entries are removed at the end; reversing that
        // order would give the search an empty database.
        TempController.CurrentQBaseFile.writeStreamBuffer(ref ms);

        productSearch = new CProductSearch();
        productSearch.setUserDb(ref ms);
        productSearch.setDataSource(dataSourceIds.userdb);

        partClassId partClassId = QpdSrv.qpdClassIdToPcId(baseElement.ClassID);
        productSearch.setPc(partClassId);

        searchItem = new CProductSearchItem
        {
            id = baseElement.ID
        };

        if (!isProduct)
        {
            searchItem.initSizeItem(partClassId, string.Empty, baseElement.ID);
            productSearch.checkSizeNode(ref searchItem);
        }
        else
        {
            searchItem.initFamilyItem(partClassId, String.Empty);
            searchItem.initSizeItem(partClassId, String.Empty, baseElement.ID);
        }

        TempController.RemoveEntries(TempController.ReadAllIDs());
    }
}
