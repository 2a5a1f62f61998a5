/*
 * Files database root nodes under top-level category header nodes instead of adding them straight
 * to the tree. The category comes from each node's database file name, and there are three kinds:
 * generic, standard and manufacturer. Adding a node finds the matching header or creates it on
 * demand, then either merges the node into a same-named child or appends it with its first child
 * loaded as a placeholder. Nodes without a category fall back to the flat behaviour of the base
 * class. Sorting first drops headers that ended up with no children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Forms;
using MagiQpdSrv;
using QProductBrowse.Interfaces;
using QProductBrowse.Common;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using RenriRix;


namespace QProductBrowse.QProductBrowserForm
{
    internal class CCategorizedProductTreeControl : CProductTreeControl
    {
        #region constructors
        public CCategorizedProductTreeControl(TreeView tv) : base(tv)
        {
        }
        #endregion

        #region public methods
        public override void addNode(IProductBrowseItem bi)
        {
            CProductTreeNode ptn = bi as CProductTreeNode;
            if (ptn == null)
            {
                return;
            }

            // Undef means the node has no database file name, so there is no header to file it
            // under and the base class adds it at top level.
            if (ptn.category == NodeCategory.Undef)
            {
                base.addNode(bi);
                return;
            }

            TreeNode tn = FinCategoryNodeFor(ptn);

            if (tn != null)
            {
                // A same-named child already under the header absorbs the new node's children;
                // otherwise the node is given its first child as a draft placeholder and appended.
                if (CProductTreeNode.findAndCombineNode(tn.Nodes, ptn))
                {
                }
                else
                {
                    createNextBrowseNode(ptn, true);
                    tn.Nodes.Add(ptn);
                }
            }
        }

        public override bool replaceNode(IProductBrowseItem bi)
        {
            // Only database roots sit directly under category headers, so anything else is not
            // replaced here.
            if (!bi.isDbRoot) return false;

            CProductTreeNode ptn = bi as CProductTreeNode;
            if (ptn == null) return false;

            TreeNode tn = FinCategoryNodeFor(ptn);

            if (tn != null)
            {
                foreach (TreeNode tn2 in tn.Nodes)
                {
                    if (tn2.Name == ptn.Name)
                    {
                        // Inserting at the old index keeps the header's child order unchanged.
                        int index = tn.Nodes.IndexOf(tn2);
                        if (index != -1)
                        {
                            tn.Nodes.Remove(tn2);
                            tn.Nodes.Insert(index, ptn);
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        public override void sort()
        {

            // Headers are created on demand and may stay empty, so top-level nodes without
            // children are removed before sorting to hide categories that received no items.
            var removalList = m_tv?.Nodes.Cast<TreeNode>().Where(node => node?.Nodes?.Count == 0).ToList();
            if (removalList != null)
            {
                foreach (var tn in removalList)
                {
                    m_tv.Nodes.Remove(tn);
                }
            }
            m_tv.Sort();
        }
        public override void reset()
        {
            base.reset();
        }
        #endregion

        #region private methods
        private TreeNode FinCategoryNodeFor(CProductTreeNode ptn)
        {
            // Headers are recognised by the NodeCategory value that createCategoryNode stores in
            // Tag. When a real category has no header yet, one is created and appended at top
            // level; for Undef no header is ever created.
            var nodes = m_tv.Nodes.Cast<TreeNode>().Where(node => node.Tag.Equals(ptn.category));

            if (nodes == null || (!nodes.Any() && ptn.category != NodeCategory.Undef))
            {
                CProductTreeNode catNode = CProductTreeNode.createCategoryNode(ptn.category);
                m_tv.Nodes.Add(catNode);
                return catNode; 
            }
            else
            {
                return nodes.FirstOrDefault();
            }
        }
        private void initCategoryNodes()
        {
            m_tv.Nodes.Add(CProductTreeNode.createCategoryNode(NodeCategory.Generic));
            m_tv.Nodes.Add(CProductTreeNode.createCategoryNode(NodeCategory.Manufacturer));
            m_tv.Nodes.Add(CProductTreeNode.createCategoryNode(NodeCategory.Standard));
        }
        #endregion
    }

}
