using MagiQpdSrv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Class which stores operation points in different processes.
    /// </summary>
    public class CProcessInfo
    {
        private List<COperationPoint> m_operationPoints;

        /// <summary>
        /// Construct with initial operation point.
        /// </summary>
        public CProcessInfo(COperationPoint op)
            : this()
        {
            addOperationPoint(op);
        }

        /// <summary>
        /// True if no operation points.
        /// </summary>
        public bool isEmpty
        {
            get { return m_operationPoints.Count == 0; }
        }

        /// <summary>
        /// Get count of operation points.
        /// </summary>
        public int operationPointCount
        {
            get { return m_operationPoints.Count; }
        }

        /// <summary>
        /// Allow enumeration of operation points.
        /// </summary>
        public IEnumerable<COperationPoint> operationPoints
        {
            get { return m_operationPoints; }
        }

        /// <summary>
        /// Get access to operation point.
        /// </summary>
        /// <param name="process">Process identifier</param>
        /// <returns>Returns null if process not found or specified process.</returns>
        public COperationPoint this[MagiQpdSrv.processId process]
        {
            get { return operationPointByProcess(process); }
        }

        /// <summary>
        /// Get empty instance.
        /// </summary>
        public static CProcessInfo empty
        {
            get { return new CProcessInfo(); }
        }

        public unitId qvUnitId { get; set; }

        public unitId dpUnitId { get; set; }

        public void addOperationPoint(COperationPoint op)
        {
            if(op == null)
            {
                throw new ArgumentNullException("op");
            }

            // There is at most one point per process: a point that already exists for this
            // processId is replaced, not duplicated.
            COperationPoint removed = this[op.processId];

            if(removed != null)
            {
                m_operationPoints.Remove(removed);
            }

            // The replacing point goes to the end of the list, so indexes used by operationPointAt
            // can change.
            m_operationPoints.Add(op);
        }

        /// <summary>
        /// Add operation point.
        /// </summary>
        public COperationPoint addOperationPoint(MagiQpdSrv.processId pri, float qv_ls, float dp_pa, float adjustment, MagiQpdSrv.CConnectionSize cs)
        {
            COperationPoint op = new COperationPoint();
            op.init(pri, qv_ls, dp_pa, adjustment, cs);

            addOperationPoint(op);

            return op;
        }

        public void copyFrom(CProcessInfo prInfo)
        {
            // Each point is copied into a new COperationPoint, but its limits object is still
            // shared with the source. Points for the same process overwrite the existing ones.
            foreach (COperationPoint op in prInfo.m_operationPoints)
            {
                COperationPoint newOp = new COperationPoint();

                newOp.copyFrom(op);
                addOperationPoint(newOp);
            }
        }

        /// <summary>
        /// Does info have operation point for specific process.
        /// </summary>
        /// <param name="process">Process identifier</param>
        /// <returns>True if info has operation point for specified process.</returns>
        public bool hasOperationPoint(MagiQpdSrv.processId process)
        {
            return this[process] != null;
        }

        /// <summary>
        /// Get operation point of process.
        /// </summary>
        /// <param name="process">Process identifier</param>
        /// <returns>Returns operation point whic is associated to process or null if no operation point.</returns>
        public COperationPoint operationPointByProcess(MagiQpdSrv.processId process)
        {
            IEnumerable<COperationPoint> ops = from op in m_operationPoints
                                               where op.processId == process
                                               select op;

            // Count() runs the query once, and FirstOrDefault runs it again. The result is the
            // same either way, because addOperationPoint keeps one point per process.
            if(ops.Count() > 0)
            {
                return ops.FirstOrDefault();
            }

            return null;
        }
        
        /// <summary>
        /// Get operation point at.
        /// </summary>
        /// <param name="index">Index of operation point to get. Zero based.</param>
        public COperationPoint operationPointAt(int index)
        {
            // This throws ArgumentOutOfRangeException when the index is outside 0 to
            // operationPointCount - 1.
            return m_operationPoints[index];
        }

        private CProcessInfo()
        {
            m_operationPoints = new List<COperationPoint>();
        }
    }
}
