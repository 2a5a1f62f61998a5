/*
 * Binds one browsed product item to its operation points and hands out the matching server
 * calculator with those points applied. The connection size is looked up once, at construction.
 * Each calculator property fetches its calculator through CProductItemUtils into a cached field;
 * for flow, AHU and pump products it also pushes the stored operation points in on every read.
 * processIds works out which processes the product supports, and the one-argument constructor uses
 * it to seed a zeroed operation point for each process.
 */
using MagiQpdSrv;
using QProductBrowse.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Product with process
    /// </summary>
    public class CProductProcessInfo
    {
        private IProductItem m_prItem;
        private CProcessInfo m_processInfo;

        private MagiQpdSrv.CFlowProductCalculator m_fpc;
        private MagiQpdSrv.CRadiatorCalculator m_rpc;
        private MagiQpdSrv.CAHUCalculator m_apc;
        private MagiQpdSrv.CPumpCalculator m_ppc;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CProductProcessInfo(IProductItem pi, CProcessInfo prInfo)
        {
            m_prItem = pi;
            m_processInfo = prInfo;

            MagiQpdSrv.CProductSearchItem item = m_prItem.productItem;
            
            // The searcher fills this object by ref. When the lookup fails the field becomes null,
            // and later code treats null as meaning no known connection size.
            m_conSize = new CConnectionSize();

            if (!CProductSearchManager.instance.productSearcher.getConnectionSizeOf(ref item, ref m_conSize))
            {
                m_conSize = null;
            }
        }

        /// <summary>
        /// Consutructor.
        /// </summary>
        public CProductProcessInfo(IProductItem pi) : this(pi, CProcessInfo.empty)
        {
            // This runs after the chained constructor, so m_processInfo is still empty here, and
            // reading processIds (which may read flowProduct) applies no operation points yet.
            // Each process gets a point with flow, dp and adjustment of 0 and no connection size,
            // so its velocity stays 0. addOperationPoint replaces any earlier point for the same
            // process.
            foreach(MagiQpdSrv.processId pr in processIds)
            {
                int retVal = (int)pr;
                m_processInfo.addOperationPoint((processId)retVal,0,0,0,null);
            }
        }

        private CConnectionSize m_conSize;

        public CConnectionSize connectionSize
        {
            get { return m_conSize; }
        }

        /// <summary>
        /// Process information.
        /// </summary>
        public CProcessInfo processInfo
        {
            get { return m_processInfo; }
        }

        /// <summary>
        /// Ahu product.
        /// </summary>
        public MagiQpdSrv.CAHUCalculator ahuProduct
        {
            get
            {
                // Fetches the calculator into m_apc by ref, then reapplies the supply and extract
                // points on every read. If a process has no point, this getter leaves that side
                // unchanged.
                CProductItemUtils.getAhuProductOf(m_prItem.productItem, ref m_apc);

                if (m_processInfo.hasOperationPoint(MagiQpdSrv.processId.VENTILATION_SUPPLY_AIR))
                {
                    COperationPoint op = m_processInfo[MagiQpdSrv.processId.VENTILATION_SUPPLY_AIR];

                    m_apc.setOperationPointInModelUnits(systemTypeId.SUPPLY_AIR, op.qv_ls, op.dpTot_pa);
                }

                if (m_processInfo.hasOperationPoint(MagiQpdSrv.processId.VENTILATION_EXTRACT_AIR))
                {
                    COperationPoint op = m_processInfo[MagiQpdSrv.processId.VENTILATION_EXTRACT_AIR];

                    m_apc.setOperationPointInModelUnits(systemTypeId.EXTRACT_AIR, op.qv_ls, op.dpTot_pa);
                }

                return m_apc; 
            }
        }

        /// <summary>
        /// Fan product.
        /// </summary>
        public MagiQpdSrv.CFlowProductCalculator flowProduct
        {
            get
            {
                CProductItemUtils.getFlowProductOf(m_prItem.productItem, ref m_fpc);

                if (m_processInfo.isEmpty)
                {
                    return m_fpc;
                }

                for (int index = 0; index < m_processInfo.operationPointCount; ++index)
                {
                    COperationPoint op = m_processInfo.operationPointAt(index);

                    // With a known connection size, the calculator gets the flow together with
                    // that size. Without one, a velocity-modelled process gets v_ms instead of
                    // qv_ls, and v_ms is 0 for points created with a null size.
                    if(m_conSize != null)
                    {
                        m_fpc.setOperationPointInModelUnitsCs(op.processId, op.qv_ls, op.dpTot_pa, m_conSize);
                    }
                    else
                    {
                        float val = op.qv_ls;

                        if (m_fpc.isVelocityBasedModelled(op.processId))
                        {
                            val = op.v_ms;
                        }

                        m_fpc.setOperationPointInModelUnits(op.processId, val, op.dpTot_pa);
                    }
                    

                    // Limits are passed on only when they are set: throttling needs closeLimit
                    // above openLimit, and the dp range needs dpMax above dpMin, each by more than
                    // 0.00001.
                    if(op.limits != null)
                    {
                        if(op.limits.isThrottlingSet)
                        {
                            m_fpc.setRecommendedAdjustmentRange(op.limits.openLimit, op.limits.closeLimit);
                        }

                        if(op.limits.isDpRangeSet)
                        {
                            m_fpc.setRecommendedDpRange_pa(op.limits.dpMin_pa, op.limits.dpMax_pa);
                        }
                    }
                }

                return m_fpc;
            }
        }

        /// <summary>
        /// Pipe product.
        /// </summary>
        public MagiQpdSrv.CPumpCalculator pumpProduct
        {
            get
            {
                CProductItemUtils.getPumpProductOf(m_prItem.productItem, ref m_ppc);

                // A pump takes a single operation point, so only the first point in the list is
                // applied. Replacing a point for a process moves it to the end of the list.
                if (m_processInfo.isEmpty == false)
                {
                    COperationPoint op = m_processInfo.operationPointAt(0);

                    m_ppc.setOperationPointInModelUnits(op.qv_ls, op.dpTot_pa);
                }

                return m_ppc;
            }
        }

        /// <summary>
        /// Radiator product.
        /// </summary>
        public MagiQpdSrv.CRadiatorCalculator radiatorProduct
        {
            get
            {
                CProductItemUtils.getRadiatorProductOf(m_prItem.productItem, ref m_rpc);

                return m_rpc;
            }
        }

        /// <summary>
        /// Get process.
        /// </summary>
        public List<processId> processIds
        {
            get
            {
                List<processId> processes = new List<processId>();

                if (CProductItemUtils.isFlowProductItem(m_prItem.productItem))
                {
                    MagiQpdSrv.processId[] allPr = new MagiQpdSrv.processId[0];
                    flowProduct.getProcessIdsForDiagram(ref allPr);

                    foreach (MagiQpdSrv.processId pr in allPr)
                    {
                        processes.Add(pr);
                    }
                }
                else if(CProductItemUtils.isRadiatorProductItem(m_prItem.productItem) || CProductItemUtils.isPumpProductItem(m_prItem.productItem))
                {
                    bool isRadiatorProduct = CProductItemUtils.isRadiatorProductItem(m_prItem.productItem);

                    if (m_prItem.productItem.mayHasDiagram())
                    {
                        MagiQpdSrv.CDiagram diagr = new MagiQpdSrv.CDiagram();
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();

                        // Drawing a diagram serves as the test here. HEATING is added only when
                        // the radiator power diagram or the pump technical diagram can be drawn,
                        // and an item whose mayHasDiagram is false gets no process.
                        if (isRadiatorProduct ? radiatorProduct.drawPowerDiagramPng(ref diagr, ref ms, 30f, 50f, (short)50, (short)50) :
                            pumpProduct.drawTechDiagramPng(ref diagr, ref ms, (short)50, (short)50))
                        {
                            ms.Close();
                            processes.Add(MagiQpdSrv.processId.HEATING);
                        }
                    }
                }
                else if(CProductItemUtils.isAHUProductItem(m_prItem.productItem))
                {
                    // Each read of ahuProduct fetches the calculator again and reapplies the
                    // operation points.
                    if(ahuProduct.hasSupplyAir())
                    {
                        processes.Add(MagiQpdSrv.processId.VENTILATION_SUPPLY_AIR);
                    }

                    if(ahuProduct.hasExtractAir())
                    {
                        processes.Add(MagiQpdSrv.processId.VENTILATION_EXTRACT_AIR);
                    }
                }

                return processes;
            }
        }

        /// <summary>
        /// Copies process from other product for this piece.
        /// </summary>
        public void copyProcessFrom(CProductProcessInfo other)
        {
            // Each of the other info's points is copied into a new object through
            // COperationPoint.copyFrom and added, replacing this info's point for the same
            // process. The limits object is shared by reference with the source point.
            m_processInfo.copyFrom(other.m_processInfo);
        }
    }
}
