/*
 * Keeps a tree of simulation blocks in one list, with parent and child links stored as list
 * indices. Removing a node leaves its slot in place and records the index in RemovedNodeIDs, which
 * the searches skip and the next Add reuses, so every stored index stays valid. The search methods
 * measure from a block's connection point to the closed border of another block's pattern-filled
 * area in world coordinates and keep the nearest candidate. Add calls FindClosestTreeNode when no
 * parent is given and hands parentless valid blocks to SetTreeRoot, which uses Rewire to detach
 * them and adjust their connection point.
 */
using BelviLix.AutoDesign.Domain.UFH.Extensions;
using BelviLix.AutoDesign.Domain.UFH.Models;
using BelviLix.AutoDesign.Engine.Interact.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.AutoDesign.Domain.UFH
{
    public class OptimalTree
    {
        /// <summary>
        /// Indexed by position; a removed node's slot keeps its old block until Add overwrites it.
        /// </summary>
        private List<SimulationBlock> Nodes { get; set; } = new List<SimulationBlock>();
        /// <summary>
        /// Free slots in removal order; Add reuses the first one, and every search skips these
        /// indices.
        /// </summary>
        private List<int> RemovedNodeIDs { get; set; } = new List<int>();
        /// <summary>
        /// A value of -1 means there is no root; Remove and Clear reset it to that.
        /// </summary>
        public int rootNodeIdx { get; set; } = -1;

        /// <summary>
        /// Returns the chosen node index (-1 if none); whether a candidate was accepted, with the
        /// point on nNode's own border nearest the chosen border point; and whether any considered
        /// node had a border, with the point on the chosen node's border. Unlike
        /// FindClosestTreeNode, disabled or invalid nodes are not filtered out. Instead, candidates
        /// whose border point is blocked by rooms or obstacles are rejected.
        /// </summary>
        public (int, (bool, Vector3), (bool, Vector3)) FindClosestUnblockedTreeNode(
            SimulationBlock nNode, List<Space> rooms, List<(int, List<Vector3>)> obstacles)
        {
            var outClosestParentIndex = -1;
            var found = false;
            var outClosestPtOnParent = new Vector3();

            var foundInMesh = false;
            var outClosestPtOnMesh = new Vector3();

            var nNodePt = nNode.ConnectionPointPosition;
            double pDist = float.MaxValue;
            //Iterate to the list of nodes
            for (int i = 0; i < Nodes.Count; i++)
            {
                //Consider node only if it is not in the ToBeRemoved list
                if (RemovedNodeIDs.Contains(i))
                    continue;

                // Consider current node
                var cNode = Nodes[i];

                // Checking if node is different from the new node
                if (cNode.ObjectID == nNode.ObjectID)
                    continue;

                //Projecting the new node to the border, calculate distance and comparing to see if it's the closest
                var segList = new PolyLine3(cNode.PatternFilledAreaAsWorldCoords(), true);
                Vector3 pBorder = segList.ClosestPoint(nNodePt);
                if (segList.Edges.Any())
                {
                    // Set as soon as any border exists, even if every candidate is then rejected;
                    // in that case outClosestPtOnMesh stays the zero vector.
                    foundInMesh = true;
                    double distBorder = pBorder.DistanceTo(nNodePt);
                    var isInBlockedArea = false;
                    // A border point within 0.01 of the connection point is taken as touching, so
                    // the blocking test is skipped.
                    if (distBorder > 0.01f)
                    {
                        isInBlockedArea = nNode.IsConnectionPointBlocked(pBorder, rooms, obstacles);
                    }
                    if (!isInBlockedArea && distBorder < pDist)
                    {
                        var borderPolyline = new PolyLine3(nNode.PatternFilledAreaAsWorldCoords(), true);
                        pDist = distBorder;
                        outClosestParentIndex = i;
                        outClosestPtOnMesh = pBorder;
                        // Projects back onto the new node's own border, giving the point on nNode
                        // that matches the chosen border point.
                        outClosestPtOnParent = borderPolyline.ClosestPoint(pBorder);
                        found = true;
                    }
                }
            }

            return (outClosestParentIndex, (found, outClosestPtOnParent), (foundInMesh, outClosestPtOnMesh));
        }

        /// <summary>
        /// Searches all pairs of a live remaining node and a live node already connected to the
        /// tree. It returns the remaining index, the parent index, whether any pair was found and
        /// the nearest point on the parent's border. For example, if remaining node 4 lies 2 units
        /// from node 0's border and remaining node 6 lies 1 unit from node 1's border, the result
        /// is (6, 1, true, that point on node 1).
        /// </summary>
        public (int, int, bool, Vector3) GetClosestNodeFromList(List<int> remainingNodesIDx)
        {
            var outClosestRemainingIndex = -1;
            var outClosestParentIndex = -1;
            var found = false;
            var outClosestPtOnParent = new Vector3();
            double minDist = float.MaxValue;
            for (int j = 0; j < remainingNodesIDx.Count; j++)
            {
                // checking if remaining node component has not been removed
                if (RemovedNodeIDs.Contains(remainingNodesIDx[j]))
                    continue;

                var remNode = Nodes[remainingNodesIDx[j]];
                for (int i = 0; i < Nodes.Count; i++)
                {
                    //Consider node only if it is not in the ToBeRemoved list
                    if (RemovedNodeIDs.Contains(i))
                        continue;

                    //Consider only already connected nodes
                    if (!Nodes[i].IsConnectedToTree)
                        continue;
                    var cNode = Nodes[i];
                    var borderPolyline = new PolyLine3(cNode.PatternFilledAreaAsWorldCoords(), true);
                    Vector3 pBorder = borderPolyline.ClosestPoint(remNode.ConnectionPointPosition);
                    double distBorder = pBorder.DistanceTo(remNode.ConnectionPointPosition);
                    if (distBorder < minDist)
                    {
                        minDist = distBorder;
                        outClosestPtOnParent = pBorder;
                        outClosestParentIndex = i;
                        outClosestRemainingIndex = remainingNodesIDx[j];
                        found = true;
                    }
                }
            }
            return (outClosestRemainingIndex,
                    outClosestParentIndex,
                    found,
                    outClosestPtOnParent);
        }

        /// <summary>
        /// Considers only live, enabled nodes with a valid boundary other than nNode itself, and
        /// applies no blocking test; returns -1 when none qualifies.
        /// </summary>
        public int FindClosestTreeNode(SimulationBlock nNode)
        {
            var outClosestParentIndex = -1;
            double pDist = float.MaxValue;
            var nNodePt = nNode.ConnectionPointPosition;
            //Iterate to the list of nodes
            for (int i = 0; i < Nodes.Count; i++)
            {
                //Consider node only if it is not in the ToBeRemoved list
                if (RemovedNodeIDs.Contains(i))
                    continue;

                // Consider current node
                var cNode = Nodes[i];

                // Checking if node is different from the new node
                if (nNode.ObjectID == cNode.ObjectID)
                    continue;

                // Dont consider nodes that are disabled or not valid
                if (!cNode.FlagEnable || !cNode.FlagValidBoundary)
                    continue;

                //Projecting the new node to the border, calculate distance and comparing to see if it's the closest
                var borderPolyline = new PolyLine3(cNode.PatternFilledAreaAsWorldCoords(), true);
                Vector3 pBorder = borderPolyline.ClosestPoint(nNodePt);
                double distBorder = pBorder.DistanceTo(nNodePt);
                if (distBorder < pDist)
                {
                    pDist = distBorder;
                    outClosestParentIndex = i;
                }
            }
            return outClosestParentIndex;
        }

        /// <summary>
        /// The slot stays in Nodes and the removed node keeps its own child list. Only the links
        /// that point to it are cleared, so its children become parentless.
        /// </summary>
        public void Remove(int nodeId)
        {
            // get node to be removed
            var nodeToBeRemoved = Nodes[nodeId];

            // remove connection from childs to this node
            foreach (var childId in nodeToBeRemoved.ChildrenNodeIndices)
            {
                // connections are not destroyed to children node, since this node will
                // be deleted and new childs will be invalid
                Nodes[childId].ParentNodeIndex = -1;
            }

            // remove connection from parent to this child
            if (nodeToBeRemoved.ParentNodeIndex > -1)
                Nodes[nodeToBeRemoved.ParentNodeIndex].ChildrenNodeIndices.Remove(nodeId);

            // add the node to removedNode ids
            RemovedNodeIDs.Add(nodeId);
            if (rootNodeIdx == nodeId)
                rootNodeIdx = -1;
        }

        /// <summary>
        /// Passing int.MinValue (the default) picks the parent with FindClosestTreeNode, while
        /// passing -1 explicitly adds the node with no parent. Returns the slot used.
        /// </summary>
        public int Add(SimulationBlock nNode, int closestParentIndex = int.MinValue, float disTolerance = 1000)
        {
            if (closestParentIndex == int.MinValue)
                closestParentIndex = FindClosestTreeNode(nNode);

            // take an index to place the new value
            int newPosition = Nodes.Count;
            // Reuses the oldest free slot: with five nodes and RemovedNodeIDs [3, 1], the new node
            // goes to slot 3 and the list becomes [1].
            if (RemovedNodeIDs.Count > 0)
            {
                newPosition = RemovedNodeIDs[0];
                RemovedNodeIDs.RemoveAt(0);
            }

            if (closestParentIndex > -1)
            {
                nNode.ParentNodeIndex = closestParentIndex;
                // The parent records the slot index, not the block, so this can happen before the
                // node is stored.
                if (!Nodes[closestParentIndex].ChildrenNodeIndices.Contains(newPosition))
                    Nodes[closestParentIndex].ChildrenNodeIndices.Add(newPosition);
            }

            if (newPosition < Nodes.Count)
            {
                Nodes[newPosition] = nNode;
            }
            else
            {
                // Here newPosition equals Nodes.Count, so Insert appends.
                Nodes.Insert(newPosition, nNode);
            }

            // check if init point should be updated
            if (closestParentIndex < 0)
            {
                // A parentless node becomes the root only when it is enabled and has a valid
                // boundary, and it then replaces any earlier root index.
                if (nNode.FlagValidBoundary && nNode.FlagEnable)
                {
                    SetTreeRoot(newPosition, nNode.ConnectionPointPosition, disTolerance, -1);
                }
            }

            return newPosition;
        }

        /// <summary>
        /// Moves node cNode under nParent, or makes it parentless when nParent is negative, and
        /// stores connectionPoint as its ConnectToPoint; a negative cNode does nothing.
        /// </summary>
        public void Rewire(int cNode, int nParent, Vector3 connectionPoint, float disTolerance, int controlledObjID)
        {
            if (cNode < 0)
                return;

            //Removing child from current parent
            if (Nodes[cNode].ParentNodeIndex >= 0)
                if (Nodes[Nodes[cNode].ParentNodeIndex].ChildrenNodeIndices.Contains(cNode))
                    Nodes[Nodes[cNode].ParentNodeIndex].ChildrenNodeIndices.Remove(cNode);

            //Removing parent from child if exist
            if (Nodes[cNode].ChildrenNodeIndices.Contains(nParent))
            {
                // If the new parent is currently a child of cNode, that link is broken first so
                // the two nodes do not end up as each other's parent.
                Nodes[cNode].ChildrenNodeIndices.Remove(nParent);
                Nodes[nParent].ParentNodeIndex = -1;
            }

            // manually set node
            Nodes[cNode].ParentNodeIndex = nParent;
            if (nParent >= 0)
            {
                // Setting the new child of the parent
                if (!Nodes[nParent].ChildrenNodeIndices.Contains(cNode))
                    Nodes[nParent].ChildrenNodeIndices.Add(cNode);
            }

            //Feasability check for tolerance,
            Nodes[cNode].ConnectionPoint.ConnectToPoint = connectionPoint;
            // The position check runs only when controlledObjID differs from the connection
            // point's ObjectID.
            if (controlledObjID != Nodes[cNode].ConnectionPoint.ObjectID)
            {
                var borderPolyline = new PolyLine3(Nodes[cNode].PatternFilledAreaAsWorldCoords(), true);
                Vector3 borderPt = borderPolyline.ClosestPoint(connectionPoint);
                // When the node's connection point lies farther than disTolerance from the border
                // point nearest connectionPoint, the connection point moves to connectionPoint
                // itself, not to that border point.
                if (Nodes[cNode].ConnectionPointPosition.DistanceTo(borderPt) > disTolerance)
                {
                    Nodes[cNode].ConnectionPointPosition = connectionPoint;
                    Nodes[cNode].ConnectionPoint.TargetPoint = Nodes[cNode].ConnectionPointPosition;
                }
            }
        }

        /// <summary>
        /// Makes nNodeIdx the root: Rewire detaches it from any parent, then it is recorded in
        /// rootNodeIdx and marked connected; -1 does nothing. The previous root keeps its own links
        /// and flags.
        /// </summary>
        public void SetTreeRoot(int nNodeIdx, Vector3 entryPoint, float disTolerance, int controlledObjID)
        {
            if (nNodeIdx == -1)
                return;

            // Rewire only removes the node from the child list of its recorded parent, so this
            // step also drops it from the old root's child list.
            if (rootNodeIdx > -1)
                if (Nodes[rootNodeIdx].ChildrenNodeIndices.Contains(nNodeIdx))
                    Nodes[rootNodeIdx].ChildrenNodeIndices.Remove(nNodeIdx);

            Rewire(nNodeIdx, -1, entryPoint, disTolerance, controlledObjID);

            rootNodeIdx = nNodeIdx;

            if (controlledObjID != Nodes[nNodeIdx].ConnectionPoint.ObjectID)
            {
                Nodes[nNodeIdx].ConnectionPoint.ConnectToPoint = entryPoint;

                var border = Nodes[nNodeIdx].PatternFilledAreaAsWorldCoords();
                var borderPolyline = new PolyLine3(border, true);
                Vector3 pBorder = borderPolyline.ClosestPoint(entryPoint);
                // Unlike Rewire, a connection point beyond disTolerance snaps to the border point
                // nearest entryPoint. With the default tolerance of 1000 from Add, only a gap
                // above 1000 moves it.
                if (Nodes[nNodeIdx].ConnectionPointPosition.DistanceTo(pBorder) > disTolerance)
                {
                    Nodes[nNodeIdx].ConnectionPointPosition = pBorder;
                    Nodes[nNodeIdx].ConnectionPoint.TargetPoint = Nodes[nNodeIdx].ConnectionPointPosition;
                }
            }

            Nodes[nNodeIdx].IsConnectedToTree = true;
        }

        /// <summary>
        /// RemovedNodeIDs must match in order, because that order decides which slot the next Add
        /// reuses; nodes are compared slot by slot, including removed slots.
        /// </summary>
        public bool Equals(OptimalTree otherTree)
        {
            if (this.rootNodeIdx != otherTree.rootNodeIdx)
            {
                return false;
            }

            if (this.RemovedNodeIDs.Count != otherTree.RemovedNodeIDs.Count)
            {
                return false;
            }

            for (int i = 0; i < otherTree.RemovedNodeIDs.Count; i++)
            {
                if (this.RemovedNodeIDs[i] != otherTree.RemovedNodeIDs[i])
                {
                    return false;
                }
            }

            if (this.Nodes.Count != otherTree.Nodes.Count)
            {
                return false;
            }

            for (int i = 0; i < otherTree.Nodes.Count; i++)
            {
                if (!this.Nodes[i].Equals(otherTree.Nodes[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes this tree match other while reusing existing blocks: extra blocks are dropped and
        /// missing ones are created. Every block is added as a child of parentObject before its
        /// contents are copied.
        /// </summary>
        public void Copy(ISimulatable parentObject, OptimalTree other)
        {
            this.rootNodeIdx = other.rootNodeIdx;

            // ToList gives this tree its own list, so later removals here do not alter other.
            this.RemovedNodeIDs = other.RemovedNodeIDs.ToList();

            //Trimming elements from the refrence to match final size as other.
            if (other.Nodes.Count < this.Nodes.Count)
            {
                this.Nodes = this.Nodes.Take(other.Nodes.Count).ToList();
            }

            int maxCount = System.Math.Max(this.Nodes.Count, other.Nodes.Count);
            for (int i = 0; i < maxCount; i++)
            {
                bool hasToCreateEqualNode = true;

                if (i < other.Nodes.Count)
                {
                    hasToCreateEqualNode = false;
                    SimulationBlock thisBlock;
                    if (i < this.Nodes.Count)
                    {
                        thisBlock = this.Nodes[i];
                    }
                    else
                    {
                        thisBlock = new SimulationBlock();
                        this.Nodes.Add(thisBlock);
                    }
                    parentObject.AddChild(thisBlock);
                    bool isCopingDone = false;
                    // Copy is called again until the block reports that copying is done.
                    while (!isCopingDone)
                    {
                        isCopingDone = this.Nodes[i].Copy(other.Nodes[i]);
                    }
                }

                if (hasToCreateEqualNode)
                {
                    this.Nodes[i].FlagEnable = false;
                    this.Nodes[i].FlagValidBoundary = true;
                }
            }
        }

        /// <summary>
        /// The count includes removed slots.
        /// </summary>
        public int GetNodeCount()
        {
            return Nodes.Count;
        }

        /// <summary>
        /// Returns null for a removed slot or for an index outside the list; otherwise returns the
        /// stored block.
        /// </summary>
        public SimulationBlock GetNodeFrom(int nodeId)
        {
            if (RemovedNodeIDs.Contains(nodeId))
                return null;
            if (nodeId < 0 || nodeId >= Nodes.Count)
                return null;
            return Nodes[nodeId];
        }

        /// <summary>
        /// Returns the internal list itself, removed slots included; GetNodeFrom tells live slots
        /// apart.
        /// </summary>
        public IEnumerable<SimulationBlock> GetAllNodes()
        {
            return Nodes;
        }

        public void Clear()
        {
            Nodes.Clear();
            RemovedNodeIDs.Clear();
            rootNodeIdx = -1;
        }
    }
}
