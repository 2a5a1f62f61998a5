/*
 * A product-properties dialog variant that adds a list of a product's sizes below the tab control
 * and keeps the geometry view, diagram and property grid in step with the chosen size.
 * initControls rearranges the inherited layout into a horizontal split. init fills the size list,
 * preselects the size whose id equals the product's, and can turn the dialog into a selection
 * dialog. It also creates the diagram control when needed and enlarges the window. Later selection
 * changes and the first showing of the form redraw the views, and selectedSize returns the chosen
 * entry.
 */
using System;
using System.Windows.Forms;
using QProductBrowse.Common;
using QProductBrowse.Interfaces;

namespace QProductProperties
{
    internal class CProductPropertiesSizesForm: CProductForm
    {
        SplitContainer  m_splitSide;
        ListBox         m_lstSizes;
        int             m_selectedIndex;
        CSizeList       m_sizeList;
        CDiagramPicControl m_diagramCtrl;
        public override bool showDiagram
        {
            get
            {
                // The diagram is shown only when the base class allows it and the product, or for
                // a family its first size, may have one.
                return base.showDiagram && isDiagramNeeded();
            }
        }

        public bool init( IProductPropertiesItem ppiSize, Boolean allowSizeSelect)
        {
            // Returns early if the base initialization fails; m_initOk stays false until all the
            // setup below has completed.
            if ( !init(ppiSize))
                return false;
                
            m_initOk = false;
            m_sizeList = new CSizeList(m_lstSizes);
            m_selectedIndex = 0;
            foreach (IProductListItem pi in ppiSize.sizes)
            {
                m_sizeList.addItem(pi);
                // Remembers the list position of the size with the same id as the product; if none
                // matches, the first entry stays selected.
                if (pi.productItem.id == ppiSize.productItem.id)
                    m_selectedIndex = m_sizeList.itemCount - 1;
            }


            // The dialog becomes a selection dialog only when selection is allowed and there are
            // at least two sizes; with a single size the close button is left as it is.
            if (allowSizeSelect && m_sizeList.itemCount > 1)
            {
                //We need to use the close button to cancel selection, 
                //size list can be selected or changed by using the select button
                m_btnClose.DialogResult = DialogResult.Cancel;
                m_btnClose.Text = QProductBrowse.Properties.Resources.BtnTxt_Cancel;
                m_btnSelect.Visible = true;
            }

            // With no sizes there is nothing to show, so init fails and m_initOk remains false.
            if (m_sizeList.itemCount == 0)
                return false;

            // The selection is made before the handler is attached, so this initial selection does
            // not run m_lstSizes_SelectedIndexChanged.
            m_sizeList.selectAt(m_selectedIndex);
            //Wire up events 
            m_lstSizes.SelectedIndexChanged += m_lstSizes_SelectedIndexChanged;

            if (showDiagram)
            {
                m_diagramCtrl = CDiagramPicControlFactory.createDiagramPicControl(m_productView.tabControl, ppiSize);
                m_diagramCtrl.infoField.diagramClickable = false;
            }

            // The list index equals the index in ppiSize.sizes because one entry was added per
            // size, in order.
            m_productView.propertyGrid.SelectedObject = ppiSize.sizes[m_selectedIndex];

            var size = this.Size;
            // The height grows by 20 percent, e.g. from 500 to 600 pixels, and the same size
            // becomes the minimum.
            size.Height = (int)(this.Size.Height * 1.2);
            this.Size = size;           //Make the dialog taller so that diagram can be shown
            this.MinimumSize = size;    //Prevent the dialog from being shown too small
            m_initOk = true;

            return true;
        }

        //Get selected size item
        public IProductListItem selectedSize
        {
            get
            {
                return m_sizeList.selectedItem;
            }
        }

        protected override void initControls()
        {
            m_splitSide = new SplitContainer();
            m_lstSizes = new ListBox();
            // Layout is suspended while the controls are configured and resumed at the end without
            // forcing an immediate layout pass.
            m_splitSide.Panel1.SuspendLayout();
            m_splitSide.Panel2.SuspendLayout();
            this.m_splitSide.SuspendLayout();

            this.m_splitSide.Dock = DockStyle.Fill;
            this.m_splitSide.Location = new System.Drawing.Point(0, 0);
            this.m_splitSide.Name = "m_splitSide";
                            
            // Horizontal orientation stacks the tab control above the size list.
            this.m_splitSide.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.m_splitSide.Panel1.Controls.Add(this.m_productView.tabControl);
            this.m_splitSide.Panel2.Controls.Add(this.m_lstSizes);
            this.m_splitSide.Size = new System.Drawing.Size(this.m_productView.mainSplit.Panel2.Width, this.m_productView.mainSplit.Panel2.Height);
            // The tab control gets 70 percent of the height, e.g. 280 of 400 pixels.
            this.m_splitSide.SplitterDistance = (int)(this.m_productView.mainSplit.Panel2.Height*0.7);
            this.m_splitSide.TabIndex = 0;

            this.m_splitSide.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);

            //Set up layout for the dialog with the Size List Panel
            this.m_productView.mainSplit.Panel2.Controls.Clear();                //remove control container for the tab control
            this.m_productView.mainSplit.Panel2.Controls.Add(this.m_splitSide);

            this.m_lstSizes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lstSizes.FormattingEnabled = true;
            this.m_lstSizes.Location = new System.Drawing.Point(0, 0);
            this.m_lstSizes.Name = "m_lstSizes";

            this.m_lstSizes.TabIndex = 0;

            this.m_splitSide.Panel1.ResumeLayout(false);
            this.m_splitSide.Panel2.ResumeLayout(false);
            this.m_splitSide.ResumeLayout(false);
        }

        protected override void onFormShown(System.Object sender, System.EventArgs e)
        {
            base.onFormShown(sender, e);
            // The diagram control exists only if showDiagram was true during init.
            if (m_diagramCtrl != null)
            {
                //Pic should present size and not product unless product was selected only (no size)
                if (m_sizeList.itemCount > 0 && m_sizeList.selectedItem != null)
                    m_diagramCtrl.display((QProductBrowse.Interfaces.IProductListItem)m_sizeList.selectedItem);
                else
                    m_diagramCtrl.display(m_productItem);
            }
        }

        // Checks if product item or any of its sizes has a diagram

        private Boolean isDiagramNeeded()
        {
            Boolean retVal = false;
            // For a family with sizes only the first size is asked; otherwise the product itself
            // is asked.
            if (m_productItem.productItem.isProductFamily() && m_productItem.sizes.Count > 0)
            {
                retVal = m_productItem.sizes[0].productItem.mayHasDiagram();
            }
            else
            {
                retVal = m_productItem.productItem.mayHasDiagram();
            }
            return retVal;

        }

        private void m_lstSizes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox sender_ = sender as ListBox;
            // Ignores events that report the index already shown.
            if (sender_.SelectedIndex == m_selectedIndex)   //Selection not changed
                return;
            m_selectedIndex = sender_.SelectedIndex;  

            // The same size object drives the geometry view, the diagram and the property grid
            // wrapper below.
            IProductListItem productSize = sender_.SelectedItem as IProductListItem;
            m_geometryViewCtrl.display(productSize);
            if (m_diagramCtrl != null)
                m_diagramCtrl.display(productSize);

            //Replace selected proxy with derived size and display it to a wrapper element
            CPropertySizeListITem g = new CPropertySizeListITem(productSize);
            m_productView.propertyGrid.SelectedObject = g;
        }
    }
}
