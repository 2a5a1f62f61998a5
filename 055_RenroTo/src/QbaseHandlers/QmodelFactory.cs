/*
 * Builds a Qmodel template from the base light template keyed by 4476241, removes three attributes
 * by their MC names, then adds an empty simulation attribute stored as List<short>.
 */
using RenroTo.Models;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenroTo.QbaseHandlers
{
    public class QmodelFactory: BaseElementFactory
    {
        public Qmodel GetQmodelTemplate()
        {
            var qmodel = new Qmodel();

            // 基本属性（只使用与 qmodel 相关的 BaseElement 字段）
            AddBaseElementLightTemplate(4476241, qmodel);

            // remove Centripetal 1505 - qmodel_hust
                                    //CentripetalRatio 1562 - qmodel_curve, qmodel_rail, qmodel_bridge, qmodel_roadcross
                                        //Helix 1512 - qmodel_curve
            List<string> mcAttributesToRemove = new List<string>(Array.ConvertAll(new short[] { 1505, 1562, 1512} , s => eaid.GetMCName(s)));
            // The keys are copied into a list first, so the attribute collection is not changed
            // while it is being enumerated.
            var keysToRemove = new List<string>(qmodel.Attributes.Keys);
            foreach (var key in keysToRemove)
            {
                // Only names produced from codes 1505, 1562 and 1512 are removed; absent names are
                // skipped.
                if (mcAttributesToRemove.Contains(key))
                {
                    qmodel.Attributes.Remove(key);
                }
            }




            //simulation
            qmodel.AddAttribute((short)1115, typeof(List<short>),
                CommonUtils.GetName(() => EAid.QMODEL_SIMULATION), String.Empty );

            // Each call returns a new instance, so nothing is shared between callers.
            return qmodel;
        }
    }
}
