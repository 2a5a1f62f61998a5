// Stand-in for the native product-database engine MagiQpdSrv (cannot be had): only the members the project calls.
// The search and calculators work on no catalogue here: a search finds nothing and a calculator has no product,
// so every lookup and calculation answers false and the callers take their own fallback paths.
using System.IO;

namespace MagiQpdSrv
{
    public enum dataSourceIds { local = 0, cloud = 1, userdb = 2 }

    public enum processId { process10 = 10 }

    /// <summary> Part class of the catalogue; the stand-in numbers it by the database class id. </summary>
    public enum partClassId : uint { pcUndefined = 0 }

    public static class QpdSrv
    {
        public static partClassId qpdClassIdToPcId(uint classId) => (partClassId)classId;
    }

    public class CProductSearch
    {
        private MemoryStream userDb;
        private dataSourceIds dataSource;
        private partClassId partClass;

        public void setUserDb(ref MemoryStream database) => userDb = database;

        public void setDataSource(dataSourceIds source) => dataSource = source;

        public void setPc(partClassId pc) => partClass = pc;

        /// <summary> False: the stand-in holds no search tree to find the size in. </summary>
        public bool checkSizeNode(ref CProductSearchItem item) => false;

        /// <summary> False: the stand-in has no flow product to calculate with. </summary>
        public bool getAsFlowProduct(ref CProductSearchItem item, ref CFlowProductCalculator calculator) => false;
    }

    public class CProductSearchItem
    {
        public string id;
        public partClassId pcId;
        public string familyId;
        public string sizeId;

        public void initFamilyItem(partClassId pc, string family)
        {
            pcId = pc;
            familyId = family;
        }

        public void initSizeItem(partClassId pc, string family, string size)
        {
            pcId = pc;
            familyId = family;
            sizeId = size;
        }
    }

    public class CFlowProductCalculator
    {
        public bool dpStToDpTot(processId process, float qv, float dpStatic, ref float dpTotal) => false;

        public bool dpTotToDpSt(processId process, float qv, float dpTotal, ref float dpStatic) => false;

        public bool getAdjPos(processId process, float qv, float dpTotal, ref float adjustment, bool extrapolate = false) => false;

        public bool getDpTotAtAdjPos(processId process, float qv, float adjustment, ref float dpTotal) => false;
    }
}
