// Stand-in for the product-database engine MagiQpdSrv (cannot be had): its product calculators, called members only.
// The stand-in has no product curves (the catalogue has no technical data), so no calculator is ever handed out by
// CProductSearch; each member answers false or draws nothing.
using System.IO;

namespace MagiQpdSrv
{
    public class CFlowProductCalculator
    {
        public bool dpStToDpTot(processId process, float qv, float dpStatic, ref float dpTotal) => false;
        public bool dpTotToDpSt(processId process, float qv, float dpTotal, ref float dpStatic) => false;
        public bool getAdjPos(processId process, float qv, float dpTotal, ref float adjustment, bool extrapolate = false) => false;
        public bool getDpTotAtAdjPos(processId process, float qv, float adjustment, ref float dpTotal) => false;
        public void setSoundValueLabel(string label) { }
        public processId getDefaultProcessId() => processId.GENERAL;
        public bool setOperationPoint(processId process, float qv, float dp) => false;
        public bool setOperationPointInModelUnits(processId process, float qv, float dp) => false;
        public bool setOperationPointInModelUnitsCs(processId process, float qv, float dp, CConnectionSize size) => false;
        public bool isVelocityBasedModelled(processId process) => false;
        public void setRecommendedAdjustmentRange(float open, float close) { }
        public void setRecommendedDpRange_pa(float min, float max) { }
        public bool hasSoundData(processId process) => false;
        public bool hasThrowLengthData() => false;
        public void getProcessIdsForDiagram(ref processId[] ids) => ids = new processId[0];
        public bool getDpTotLimits(processId process, float qv, ref float min, ref float max) => false;
        public bool drawTechDiagramPng(ref CDiagram diagram, ref MemoryStream png, processId process, short width, short height) => false;
        public bool drawSoundSpectrumPng(ref MemoryStream png, processId process, int r, int g, int b, short width, short height) => false;
        public bool drawThrowLengthDiagram(ref MemoryStream png, short width, short height) => false;
        public void setQvPresentationUnit(processId process, unitId unit) { }
        public void setDpPresentationUnit(processId process, unitId unit) { }
        public void setVePresentationUnit(processId process, unitId unit) { }
    }

    public class CAHUCalculator
    {
        public bool setOperationPointInModelUnits(systemTypeId system, float qv, float dp) => false;
        public bool hasSupplyAir() => false;
        public bool hasExtractAir() => false;
        public void setQvPresentationUnit(unitId unit) { }
        public void setDpPresentationUnit(unitId unit) { }
    }

    public class CPumpCalculator
    {
        public bool setOperationPointInModelUnits(float qv, float dp) => false;
        public bool drawTechDiagramPng(ref CDiagram diagram, ref MemoryStream png, short width, short height) => false;
        public void setQvPresentationUnit(unitId unit) { }
        public void setDpPresentationUnit(unitId unit) { }
    }

    public class CRadiatorCalculator
    {
        public bool drawPowerDiagramPng(ref CDiagram diagram, ref MemoryStream png, float tempIn, float tempOut, short width, short height) => false;
        public void setMassFlowPresentationUnit(unitId unit) { }
        public void setPowerPresentationUnit(unitId unit) { }
        public void setTemperaturePresentationUnit(unitId unit) { }
        public void setVolumePresentationUnit(unitId unit) { }
    }
}
