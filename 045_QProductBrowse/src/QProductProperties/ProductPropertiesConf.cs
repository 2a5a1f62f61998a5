/*
 * Describes which product database a product search should use and applies it to that search. Each
 * constructor fixes the part class, the QModel maximum version and the market area, and selects
 * either an in-memory stream or a file path. applyTo sets the search to local data with these
 * values, then loads the user database from the path or, when the path is empty, from the stream.
 */
using System;
using System.IO;
using MagiQpdSrv;

namespace QProductProperties
{
    public class ProductPropertiesConf
    {
        public ProductPropertiesConf(MemoryStream stream, partClassId pcId, Int16 qmdMaxVer, String marketArea)
        {
            this.dbStream = stream;
            this.pcId = pcId;
            this.qmdMaxVer = qmdMaxVer;
            this.dbFullPath = String.Empty;
            this.marketArea = marketArea;
        }

        public ProductPropertiesConf(String dbPath, partClassId pcId, Int16 qmdMaxVer, String marketArea)
        {
            this.dbFullPath = dbPath;
            this.pcId = pcId;
            this.qmdMaxVer = qmdMaxVer;
            this.dbStream = null;
            this.marketArea = marketArea;
        }

        public MemoryStream dbStream { get; private set; }

        public String dbFullPath { get; private set; }

        public partClassId pcId { get; private set; }

        public Int16 qmdMaxVer { get; private set; }

        public String marketArea { get; set; }

        public bool applyTo(CProductSearch ps)
        {
            if (ps == null)
                throw new ArgumentNullException("ps");

            // The configuration calls are not checked; only the result of setUserDb is returned.
            ps.setDataSource(dataSourceIds.e_local);
            ps.setPc(pcId);
            ps.setQmodelMaxVersionId(qmdMaxVer);
            ps.setMarketArea(marketArea);
            if (String.IsNullOrEmpty(dbFullPath))
            {
                // With neither a path nor a stream, InvalidOperationException is thrown instead of
                // calling setUserDb.
                if (dbStream == null)
                    throw new InvalidOperationException("User db not set properly");
                // Copied to a local because a property cannot be passed by ref; any stream that
                // setUserDb assigns back lands in the local, not in dbStream.
                MemoryStream dbStreamTmp = dbStream;
                return ps.setUserDb(ref dbStreamTmp);
            }
            else
                return ps.setUserDb(dbFullPath);
        }

    }
}
