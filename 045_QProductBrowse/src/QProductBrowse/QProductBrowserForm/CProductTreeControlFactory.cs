/*
 * Picks the tree control for the browse settings: a categorized tree when the first configured
 * part class is categorizable, otherwise the plain tree. Only the first part class id is checked.
 */
using System.Windows.Forms;
using MagiQpdSrv;
using RenriRix;
using QProductBrowse.Common;

namespace QProductBrowse.QProductBrowserForm
{
    static class CProductTreeControlFactory
    {
        public static CProductTreeControl createTreeControl(TreeView tv, CBrowseSettings settings)
        {
            if (CProductItemUtils.isCategorizablePartClass((partClassId)settings.partClassIds[0]))
            { 
                return new CCategorizedProductTreeControl(tv);
            }
            else
            { 
                return new CProductTreeControl(tv);
            }
        }
    }
}
