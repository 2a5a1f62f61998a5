/*
 * A tree node that carries a product search item and also serves as the browse item for the
 * product tree. Its Name is the item id, and the second semicolon-separated part of that id is
 * taken as the database file name. That file name decides the node's category and its root
 * tooltip. Nodes without a search item are virtual, such as category headers whose Tag holds their
 * NodeCategory. Children are kept unique by Name: a duplicate is either dropped or has its
 * children merged, recursively, into the existing node.
 */
using System;
using System.Windows.Forms;

using MagiQpdSrv;
using QProductBrowse.Common;

using QProductBrowse.Interfaces;


namespace QProductBrowse.QProductBrowserForm
{
    internal class CProductTreeNode : TreeNode, IProductBrowseItem, IProductItem
    {
        #region data
        CProductSearchItem m_psItem;
        CProductProcessInfo m_processInfo;
        /// <summary>
        /// Empty unless the item id has at least two semicolon-separated parts.
        /// </summary>
        string m_dbFileName;
        #endregion

        #region constructors
        public CProductTreeNode(string txt) : base(txt)
        {
            m_processInfo = new CProductProcessInfo(this, CProcessInfo.empty);
            m_psItem = null;
            m_dbFileName = string.Empty;
            Name = string.Empty;
            isDbRoot = false;
        }
        /// <summary>
        /// Runs the text constructor first, so the description becomes the node text. For example,
        /// an id "A;B;C" gives the database file name "B", which is shown as a tooltip only when
        /// the node is a database root.
        /// </summary>
        public CProductTreeNode(CProductSearchItem psItem, bool isDbRoot) : this(psItem.desc)
        {
            Name = psItem.id;
            m_psItem = psItem;
            draft = false;
            m_processInfo = new CProductProcessInfo(this, CProcessInfo.empty);
            this.isDbRoot = isDbRoot;
            string[] idn = psItem.id.Split(';');
            if (idn.Length >= 2)
            {
                m_dbFileName = idn[1];
                if (isDbRoot)
                {
                    ToolTipText = m_dbFileName;
                }
            }
        }
        #endregion

        #region properties
        #region IProductBrowseItem
        public CProductSearchItem productItem { get { return m_psItem; }}
        public CProductProcessInfo processInfo { get { return m_processInfo; } }
        public bool draft { get; set; }
        /// <summary>
        /// Category headers are built with the text constructor only, so they have no search item.
        /// </summary>
        public bool isVirtualNode { get { return m_psItem == null; } }
        public bool isDbRoot { get; private set; }
        /// <summary>
        /// Derived from the prefix of the database file name, compared case-insensitively. No file
        /// name gives Undef, the generic and standard prefixes give their own categories, and any
        /// other name gives Manufacturer.
        /// </summary>
        public NodeCategory category 
        {
            get
            {
                if (string.IsNullOrEmpty(m_dbFileName)) return NodeCategory.Undef;
                if (m_dbFileName.StartsWith("mc_generic_", StringComparison.InvariantCultureIgnoreCase)) return NodeCategory.Generic;
                if (m_dbFileName.StartsWith("mc_standard_", StringComparison.InvariantCultureIgnoreCase)) return NodeCategory.Standard;
                return NodeCategory.Manufacturer;
            }
        }
        

        #endregion
        #endregion

        #region static methods
        /// <summary>
        /// Merges ptn into the first node of tnc with the same Name and returns true. Returns false
        /// when nothing matches or either argument is null, leaving the caller to add the node.
        /// </summary>
        public static bool findAndCombineNode(TreeNodeCollection tnc, CProductTreeNode ptn)
        { 
            if (tnc == null) return false;
            if (ptn == null) return false;
            foreach (TreeNode tn in tnc)
            {
                if (tn.Name == ptn.Name)
                {
                    CProductTreeNode tn1 = tn as CProductTreeNode;
                    tn1.combineNode(ptn);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The category is stored in Tag, which is how CCategorizedProductTreeControl finds the
        /// header again. Undef is rejected by categoryNodeText.
        /// </summary>
        public static CProductTreeNode createCategoryNode(NodeCategory cat)
        {
            string txt = categoryNodeText(cat);
            return new CProductTreeNode(txt) { Tag = cat };
        }
        /// <summary>
        /// The text is the category label followed by the series label for the primary part class;
        /// for example, a pipe part class gives the generic label plus the pipe series label. When
        /// no part class matches, the series text is empty.
        /// </summary>
        private static string categoryNodeText(NodeCategory cat)
        { 
            string seriesTxt = string.Empty;
			var pc = CQproductBrowser.primaryPcId;
		    if (CCommonUtils.isPipepartPartClass(pc))   seriesTxt = Properties.Resources.Txt_Pipe_Series;
		    else if (CCommonUtils.isDuctpartPartClass(pc))  seriesTxt = Properties.Resources.Txt_Duct_Series;
		    else if (CCommonUtils.isCableTraypartPartClass(pc))  seriesTxt = Properties.Resources.Txt_CT_Series;
		    else if (CCommonUtils.isConduitpartPartClass(pc))  seriesTxt = Properties.Resources.Txt_conduit_Series;

            switch (cat)
            {
                case NodeCategory.Generic:
                    return string.Format("{0} {1}", Properties.Resources.Txt_Generic, seriesTxt);
                case NodeCategory.Standard:
                    return string.Format("{0} {1}", Properties.Resources.Txt_Standard, seriesTxt);
                case NodeCategory.Manufacturer:
                    return string.Format("{0} {1}", Properties.Resources.Txt_Manufacturer, seriesTxt);
                default:
                    throw new InvalidOperationException("Node category not supported");
            }
        }
        #endregion

        #region public methods for implementing ICP_BrowseItem
        /// <summary>
        /// A childless subNode is added only when no child already has its Name, and is dropped
        /// otherwise. A subNode with children is merged into a same-named child through
        /// combineNode, so its subtree joins the existing one instead of being duplicated.
        /// </summary>
        public void addSubNode(IProductBrowseItem subNode)
        {
            CProductTreeNode ptn = subNode as CProductTreeNode;
            if (ptn.Nodes.Count == 0)
            {
                bool alreadyHasNode = false;
                foreach (TreeNode n in Nodes)
                {
                    if (n.Name == ptn.Name)
                    {
                        alreadyHasNode = true;
                    }
                }
                if (!alreadyHasNode)
                {
                    Nodes.Add(ptn);
                }
            }
            else
            {
                bool addedToNode = false;
                foreach (TreeNode tn in Nodes)
                {
                    if (tn.Name == ptn.Name)
                    {
                        CProductTreeNode ctn = tn as CProductTreeNode;
                        ctn.combineNode(ptn);
                        addedToNode = true;
                        break;
                    }
                }
                if (!addedToNode)
                {
                    Nodes.Add(ptn);
                }
            }
        }

        /// <summary>
        /// Adds each child of node through addSubNode, so merging recurses down matching names;
        /// node itself is not added.
        /// </summary>
        public void combineNode(IProductBrowseItem node)
        {
            CProductTreeNode newNode = node as CProductTreeNode;

            foreach (TreeNode n in newNode.Nodes)
            {
                CProductTreeNode ptn = n as CProductTreeNode;
                addSubNode(ptn);
            }
        }
        /// <summary>
        /// Deep copy: each child gets a new node, so the copy can be added to another tree. Name
        /// and the database file name are copied as well.
        /// </summary>
        public void copyFrom(IProductItem pi)
        {
            CProductTreeNode ptn = pi as CProductTreeNode;
            if (ptn == null) return;

            // The process info is not copied; this node keeps the one its constructor created for
            // it.
            m_psItem = ptn.m_psItem;
            Name = ptn.Name;
            m_dbFileName = ptn.m_dbFileName;
            draft = ptn.draft;
            isDbRoot = ptn.isDbRoot;

            foreach (TreeNode n in ptn.Nodes)
            {
                CProductTreeNode ptn2 = new CProductTreeNode(n.Text);
                ptn2.copyFrom(n as IProductBrowseItem);
                Nodes.Add(ptn2);
            }
        }

        /// <summary>
        /// Depth-first pre-order search of loaded descendants by Name; this node itself is not
        /// compared.
        /// </summary>
        public CProductTreeNode find(string name)
        {
            foreach (TreeNode tn in Nodes)
            {
                CProductTreeNode ctn = tn as CProductTreeNode;
                if (tn.Name == name) return ctn;
                CProductTreeNode fnd = ctn.find(name);
                if (fnd != null) return fnd;
            }
            return null;
        }

        /// <summary>
        /// Used by createNextBrowseNode to drop a draft placeholder; an index outside the child
        /// range throws ArgumentException.
        /// </summary>
        public void removeNodeAt(int index)
        {
            if (index < 0 || index >= Nodes.Count)
                throw new ArgumentException("Index out of range");
            Nodes.RemoveAt(index);
        }
        public int subNodeCount()
        {
            return Nodes.Count;
        }
        /// <summary>
        /// Keeps the tooltip in step with the flag: roots show their database file name and other
        /// nodes show none.
        /// </summary>
        public void setIsDbRoot(bool status)
        {
            isDbRoot = status;
            ToolTipText = status ? m_dbFileName : string.Empty;
        }
        #endregion

    }
}
