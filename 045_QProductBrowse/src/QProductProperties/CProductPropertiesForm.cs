/*
 * Single-product dialog built on CProductForm that adds a property grid bound to the item and,
 * when allowed, a diagram tab. The diagram control is created in initControls, before the base
 * init hook runs, and filled in onFormShown after the base geometry view. The right button pane is
 * hidden only when there is no item or the item has no properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using MagiQpdSrv;

using BrowserControlLib;



namespace QProductProperties
{
    class CProductPropertiesForm : CProductForm
    {
        public CProductPropertiesForm()
        {
        }

        /// <summary>
        /// Only the getter is overridden, so assignments still go to the base setter. The getter
        /// returns true only when the base flag is set, an item is present and its product item
        /// reports mayHasDiagram.
        /// </summary>
        public override bool showDiagram
        {
            get
            {
                if (!base.showDiagram)
                {
                    return false;
                }

                return this.m_productItem  != null && this.m_productItem.productItem.mayHasDiagram();
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////
        // Helper      
        ////////////////////////////////////////////////////////////////////////////////////////////

        protected override void init()
        {
            base.init();

            if (m_productItem == null || !m_productItem.hasProperties)
            {
                // Collapses the right pane, which this class's initControls does not do.
                hideRightPane();
                return;
            }

            this.m_productView.propertyGrid.SelectedObject  = m_productItem;
        }

        /// <summary>
        /// Builds a fill-docked grid without help text or toolbar; its fixed size applies until
        /// docking sizes it to a parent.
        /// </summary>
        public static PropertyGrid createPropertyGrid()
        {
            PropertyGrid pg = new PropertyGrid();

            pg.Dock      = DockStyle.Fill;
            pg.HelpVisible  = false;
            pg.Location  = new Point(0, 0);
            pg.Name      = "m_propertyGrid";
            pg.Size      = new Size(235, 350);
            pg.TabIndex  = 0;
            pg.ToolbarVisible = false;


            return pg;
        }

        protected override void initControls()
        {
            // Does not call base, so the hideRightPane from CProductForm.initControls is skipped
            // here.
            if (showDiagram)
            {
                this.m_diagrCtrl = CDiagramPicControlFactory.createDiagramPicControl(this.m_productView.tabControl, m_productItem);
                // The diagram is shown for viewing only; clicks on it are switched off.
                this.m_diagrCtrl.infoField.diagramClickable = false;
            }
        }

        protected override void onFormShown(object sender, EventArgs e)
        {
            base.onFormShown(sender, e);

            // This is an exact type check: subclasses still get the base geometry view but skip
            // the diagram display below.
            if (this.GetType() != typeof (CProductPropertiesForm))
            {
                return;
            }

            if (this.m_diagrCtrl != null)
            {
                m_diagrCtrl.display (this.m_productItem);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        // Fields
        ////////////////////////////////////////////////////////////////////////////////////////////

        CDiagramPicControl m_diagrCtrl;
    }
}
