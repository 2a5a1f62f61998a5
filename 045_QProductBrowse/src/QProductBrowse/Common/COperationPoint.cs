using MagiQpdSrv;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using System;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Class for operation point.
    /// </summary>
    public class COperationPoint
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public COperationPoint()
        {
            // A default-constructed point has zero flow and velocity. Its process and limits are
            // set here because the point is later looked up by processId.
            processId = MagiQpdSrv.processId.GENERAL;
            limits = COperationPointLimits.empty;
            roundToNearestCurve = true;
        }

        /// <summary>
        /// Constructor with mandatory values
        /// </summary>
        /// <param name="prId">Process identifier</param>
        /// <param name="qvls">Flow of operation point in l/s</param>
        /// <param name="dpTotpa">Total dp of operation point in pa</param>
        /// <param name="cs">Connection size unit</param>
        public COperationPoint(MagiQpdSrv.processId prId, float qvls, float dpTotpa, CConnectionSize cs)
        {
            init(prId, qvls, dpTotpa, cs);
            // Each point gets its own limits instance, because the empty property builds a new
            // object on every call.
            limits = COperationPointLimits.empty;
            roundToNearestCurve = true;
        }

        public float adjustment { get; set; }

        public bool roundToNearestCurve { get; set; }

        public float qv_ls { get; private set; }

        public float v_ms { get; private set; }

        public float dpTot_pa { get; set; }

        public float totalSound { get; set; }

        public MagiQpdSrv.processId processId { get; set; }

        public COperationPointLimits limits { get; set; }

        /// <summary>
        /// Converts operation point values in SI units to presentation units.
        /// </summary>
        /// <param name="qv">Recieves converted value of flow.</param>
        /// <param name="dp">Recieves converted value of dp.</param>
        /// <param name="v">Receives converted value of velocity.</param>
        /// <param name="units">Unit system calculating the conversions. If null then CUnits.current is used.</param>
        public bool getPresentationValues(out float qv, out float dp, out float v, CUnits units = null)
        {
            if (units == null)
            {
                units = CUnits.current;
            }

            double qvd = qv_ls;
            double dpd = dpTot_pa;
            double vd = v_ms;

            qv = qv_ls;
            dp = dpTot_pa;
            v = v_ms;

            // The conversion runs on double copies of the values. The out values still hold the SI
            // values, and they are replaced only if all three conversions succeed.
            Boolean res = units.convertQvUnits(this.processId,false, ref qvd);

            if (!units.convertDpUnits(this.processId, false, ref dpd))
            {
                res = false;
            }

            if (!units.convertVeUnits(this.processId, false, ref vd))
            {
                res = false;
            }

            if (res) 
            {
                qv = (float)(qvd);
                dp = (float)(dpd);
                v = (float)(vd);
            }

            return res;
        }

        /// <summary>
        /// Copy all the values from operation point to this.
        /// </summary>
        /// <param name="op">operation point</param>
        public void copyFrom(COperationPoint op)
        {
            qv_ls = op.qv_ls;
            v_ms = op.v_ms;
            dpTot_pa = op.dpTot_pa;
            processId = op.processId;
            totalSound = op.totalSound;
            // The limits object is shared by reference, not copied. The adjustment and
            // roundToNearestCurve values are not copied either.
            limits = op.limits;
        }

        /// <summary>
        /// Velocity to flow.
        /// </summary>
        /// <param name="vm_s">Velocity in m/s.</param>
        /// <param name="cs">Connection size</param>
        public static float velocityToFlow(float vm_s, MagiQpdSrv.CConnectionSize cs)
        {
            if (cs != null)
            {
                double area_m2 = cs.area_m2();
                // The factor of 1000 converts m3/s to l/s. For example, 2 m/s through 0.15 m2
                // gives 0.3 m3/s, which is 300 l/s.
                double qv_ls = vm_s*area_m2*1000;

                return (float)qv_ls;
            }

            return 0;
        }

        /// <summary>
        /// Flow to velocity.
        /// </summary>
        /// <param name="qvls">Flow in l/s</param>
        /// <param name="cs">Connection size</param>
        public static float flowToVelocity(float qvls, MagiQpdSrv.CConnectionSize cs)
        {
            if(cs != null)
            {
                double area_m2 = cs.area_m2();
                // For example, 300 l/s gives 0.3 m3/s, and dividing by 0.15 m2 gives 2 m/s. An
                // area of zero gives infinity or NaN.
                double vm_s = qvls / 1000.0 / area_m2;

                return (float)vm_s;
            }

            return 0;
        }

        public void init(MagiQpdSrv.processId prId, float qvls, float dpTotpa, MagiQpdSrv.CConnectionSize cs)
        {
            setQv(qvls, cs);
            dpTot_pa = dpTotpa;
            processId = prId;
        }

        public void init(MagiQpdSrv.processId prId, float qvls, float dpTotpa, float adjstmnt, MagiQpdSrv.CConnectionSize cs)
        {
            init(prId, qvls, dpTotpa, cs);
            adjustment = adjstmnt;
        }

        public bool isInDpRange(float dpMin_pa, float dpMax_pa)
        {
            return dpTot_pa >= dpMin_pa && dpTot_pa <= dpMax_pa;
        }

        public bool isInFlowRange(float qvMin_ls, float qvMax_ls)
        {
            return qv_ls >= qvMin_ls && qv_ls <= qvMax_ls;
        }

        public void setQv(float qvls, CConnectionSize cs)
        {
            qv_ls = qvls;

            // When no connection size is given, v_ms keeps its previous value and is not reset to
            // zero.
            if (cs != null)
            {
                v_ms = flowToVelocity(qvls, cs);
            }
        }

        public void setAdjustment(float adjustment, bool roundToNearestCurve)
        {
            this.adjustment = adjustment;
            this.roundToNearestCurve = roundToNearestCurve;
        }
    }
}
