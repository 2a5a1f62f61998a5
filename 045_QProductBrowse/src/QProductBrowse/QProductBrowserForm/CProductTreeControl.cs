/*
 * Wraps a WinForms TreeView as a product browse control whose nodes load their children lazily
 * from the calling thread's product searcher. A node is added as a draft holding only its first
 * loadable child as a placeholder. Expanding or selecting a draft node replaces that placeholder
 * with the full child list, and each new child again gets one placeholder.
 * createPreviousBrowseNode works the other way, building the ancestry from a node up to its
 * database root and attaching siblings along the way. Top-level nodes with the same Name are
 * merged rather than duplicated.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MagiQpdSrv;
using QProductBrowse.Common;
using QProductBrowse.Interfaces;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using RenriRix;
namespace QProductBrowse.QProductBrowserForm
{
    internal class CProductTreeControl : IBrowseControl
    {
        #region constants
        #endregion

        #region data
        /// <summary>
        /// The tree shown to the user; subclasses add and remove its top-level nodes directly.
        /// </summary>
        protected TreeView m_tv = null;
        #endregion

        #region constructors
        /// <summary>
        /// The handlers are attached once here, so every node expanded or selected in this tree
        /// goes through the lazy loading below. Tooltips are enabled so database roots can show
        /// their file name.
        /// </summary>
        public CProductTreeControl(TreeView tv)
        {
            m_tv = tv;
            m_tv.AfterExpand += m_tv_AfterExpand;
            m_tv.AfterSelect += m_tv_AfterSelect;
            m_tv.ShowNodeToolTips = true;
        }
        #endregion

        #region properties
        public IProductBrowseItem selectedItem { get { return m_tv.SelectedNode as IProductBrowseItem; } }
        public bool enabled {
            get {   return m_tv.Enabled; }
            set { m_tv.Enabled = value; }
        }
        #endregion

        #region events
        public event TreeViewEventHandler itemSelected;
        #endregion

        #region public methods
        public virtual void addNode(IProductBrowseItem bi)
        { 
            CProductTreeNode ptn = bi as CProductTreeNode;
            // A same-named top-level node absorbs the new node's children; otherwise the node gets
            // its first child as a placeholder and is appended.
            if (CProductTreeNode.findAndCombineNode(m_tv.Nodes, ptn)) 
            {
            }
            else 
            { 
                createNextBrowseNode(ptn, true);
                m_tv.Nodes.Add(ptn);
            }
        }
        public virtual void copyFrom(IBrowseControl ctrl)
        {
            // Only another CProductTreeControl can be copied from. Each top-level node is
            // deep-copied, so the source tree keeps its own nodes.
            CProductTreeControl itc = ctrl as CProductTreeControl;
            if (itc == null) return;
            foreach (TreeNode n in itc.m_tv.Nodes)
            {
                CProductTreeNode ptn = new CProductTreeNode(n.Text);
                ptn.copyFrom(n as IProductBrowseItem);
                m_tv.Nodes.Add(ptn);
            }
        }
        /// <summary>
        /// Depth-first search by Name that checks each top-level node before descending into it and
        /// returns the first match, or null. Only nodes already loaded into the tree are searched.
        /// </summary>
        public CProductTreeNode find(string name)
        {
            CProductTreeNode ctn;
            foreach (TreeNode tn in m_tv.Nodes)
            {
                ctn = tn as CProductTreeNode;
                if (tn.Name == name) return ctn;
                CProductTreeNode fnd = ctn.find(name);
                if (fnd != null) return fnd;
            }
            return null;
        }
        public virtual bool replaceNode(IProductBrowseItem bi)
        {
            CProductTreeNode ptn = bi as CProductTreeNode;

            if (ptn == null) return false;

            // Only top-level nodes are matched. The replacement goes in at the old node's index,
            // so tree order does not change.
            foreach (TreeNode tn in m_tv.Nodes)
            {
                if (tn.Name == ptn.Name)
                {
                    int index = m_tv.Nodes.IndexOf(tn);
                    m_tv.Nodes.Remove(tn);
                    m_tv.Nodes.Insert(index, ptn);
                    return true;
                }
            }
            return false;
        }

        public virtual void reset()
        {
            m_tv.Nodes.Clear();
        }
        public virtual void sort()
        {

            m_tv.Sort();
        }
        public virtual void showNode(string name)
        { 
            // Collapsing first hides previously expanded branches. Expand and the SelectedNode
            // assignment raise AfterExpand and AfterSelect, which load a draft node's children and
            // notify itemSelected.
            m_tv.CollapseAll();
            var tn = find(name);
            if (tn != null)
            { 
                tn.Expand();
                m_tv.SelectedNode = tn;
            }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Loads the children of baseNode from the current thread's product searcher. With draft
        /// true it stops after adding the first child that is neither a product family nor a size,
        /// and leaves baseNode marked draft. With draft false it adds all such children and gives
        /// each one its own placeholder. The return value is whether the searcher reported any
        /// children, even if none were added.
        /// </summary>
        public static bool createNextBrowseNode(IProductBrowseItem baseNode, bool draft)
        {
            var children = new CProductSearchItem[0];
            var pi = baseNode.productItem;
            var ps = CThreadManager.instance.productSearcherByThread(Thread.CurrentThread);
            ps.getSubNodesOf(ref pi, ref children);

            for (int i = 0; i < children.Length; i++)
            {
                // When a draft node is expanded, its single existing child is the placeholder from
                // the draft pass, so it is removed before the full list goes in. For example, a
                // draft node with 1 placeholder and 4 qualifying children ends up with those 4.
                if (baseNode.draft && baseNode.subNodeCount() == 1 && i == 0)
                {
                    baseNode.removeNodeAt(0);
                }
                if (!children[i].isProductFamily() && !children[i].isProductSize())
                {
                    // The new item arrives through the factory callback. addSubNode skips a
                    // childless node whose Name is already present, so a child cannot be added
                    // twice.
                    CQproductBrowser.prItemFactory.createProductBrowseItem(CQproductBrowser.primaryPcId, children[i], subNode =>
                    {
                        subNode.draft = true;
                        baseNode.addSubNode(subNode);
                        if (!draft)
                            createNextBrowseNode(subNode, true);
                    });
                    if (draft)
                    {
                        baseNode.draft = draft;
                        return true;
                    }
                }
            }
            baseNode.draft = draft;
            return children.Length != 0;
        }
        /// <summary>
        /// Rebuilds the path from siblingNode up to its database root. Each step asks the searcher
        /// for the owner and siblings and wraps the owner in a browse item. It then hangs
        /// siblingNode and its siblings under the owner, the siblings as draft nodes with a
        /// placeholder, and repeats from the owner. Returns the topmost node, or null when the
        /// searcher reports no owner.
        /// </summary>
        public static IProductBrowseItem createPreviousBrowseNode(IProductBrowseItem siblingNode, bool includeSiblings)
        {
            IProductBrowseItem outpbi;
            var origPi = siblingNode.productItem;
            var ownerPi = new CProductSearchItem();

            var siblingPis = new CProductSearchItem[0];
            var ps = CThreadManager.instance.productSearcherByThread(Thread.CurrentThread);
            if (ps.getOwnerAndSiblingNodesOf(ref origPi, ref ownerPi, ref siblingPis))
            {
                outpbi = null;
                CQproductBrowser.prItemFactory.createProductBrowseItem(CQproductBrowser.primaryPcId, ownerPi, parentNode =>
                {
                    // An owner that is a db root but not a database item ends the climb at
                    // siblingNode itself, which is marked as root so its tooltip shows the
                    // database file name.
                    if (parentNode.isDbRoot && !parentNode.productItem.isDatabase())
                    {
                        // reached topmost element
                        CProductTreeNode ctn = siblingNode as CProductTreeNode;
                        ctn.setIsDbRoot(true);
                        outpbi = siblingNode;
                    }
                    else
                    {
                        outpbi = parentNode;
                        if (includeSiblings)
                        {
                            parentNode.addSubNode(siblingNode);
                            foreach (CProductSearchItem psi in siblingPis)
                            {
                                if (siblingNode.productItem.id != psi.id)
                                {

                                    CQproductBrowser.prItemFactory.createProductBrowseItem(CQproductBrowser.primaryPcId, psi, sNode =>
                                    {
                                        parentNode.addSubNode(sNode);
                                        sNode.draft = true;
                                        createNextBrowseNode(sNode, true);
                                    });
                                }
                            }
                        }
                    }
                });
                // outpbi is read after the factory call, so it holds a node only if the callback
                // ran before createProductBrowseItem returned.
                if (!outpbi.isDbRoot)
                {
                    return createPreviousBrowseNode(outpbi, true);
                }
                else
                {
                    return outpbi;
                }
            }
            return null;
        }

        #endregion

        #region private methods
        void m_tv_AfterExpand(object sender, TreeViewEventArgs e)
        {
            CProductTreeNode ptn = e.Node as CProductTreeNode;
            if (ptn == null) return;
            // The first expansion of a draft node replaces its placeholder with all of its
            // children.
            if (ptn.draft)
            {
                createNextBrowseNode(ptn, false);
                m_tv.ResumeLayout(true);
            }
        }
        void m_tv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            
            CProductTreeNode ptn = e.Node as CProductTreeNode;
            // Selection also completes a draft node's children before listeners are told, so
            // selectedItem is fully loaded when itemSelected fires.
            if (ptn != null && ptn.draft)
            {
                createNextBrowseNode(ptn, false);
            }
            if (itemSelected != null)
            {
                itemSelected(this, e);
            }
        }
        #endregion
    }

}
