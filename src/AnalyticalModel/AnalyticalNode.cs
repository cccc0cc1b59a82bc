using Autodesk.DesignScript.Geometry;
using DynamoSimInterfaces.Model.AnalyticalObjects;
using System.Collections.Generic;
using System.Linq;

namespace DynamoSimulation.RSA.AnalyticalModel
{
    /// <summary>
    /// Nodes are shared by position: every member end at the same coordinates uses the same node.
    /// </summary>
    public class AnalyticalNode : IAnalyticalNode
    {
        // Next Free ID for AnalyticalNode
        private static int NextFreeID = 1;

        // Infinite List of AnalyticalNodes
        internal static List<AnalyticalNode> NodesList = new List<AnalyticalNode>();

        /// <summary>
        /// This property get/set the corresponding Id of the node
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// This property get/set the X coordinate of the node
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// This property get/set the Y coordinate of the node
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// This property get/set the Z coordinate of the node
        /// </summary>
        public double Z { get; set; }

        // Number of member ends that use the node
        internal int NumberOfRef;

        private AnalyticalNode(Point point)
        {
            Id = NextFreeID;
            NextFreeID++;
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            NodesList.Add(this);
        }

        /// <summary>
        /// Returns the node at the point. Else, without a source, a new node; a source with no
        /// references left moves to the point and keeps its Id, and one still referenced stays
        /// where it is beside a new node.
        /// </summary>
        internal static AnalyticalNode GetNodeByPoint(Point point, AnalyticalNode source = null)
        {
            AnalyticalNode node = NodesList.FirstOrDefault(el => EqualsPosition(point, el));
            if (node != null) return node;

            if (source == null || source.NumberOfRef > 0)
            {
                node = new AnalyticalNode(point);
            }
            else
            {
                node = source;
                node.X = point.X;
                node.Y = point.Y;
                node.Z = point.Z;
            }
            SimPluginCore.CurrentInstance.SyncStructureUtils.AddObjectToSyncQueue(node, null);
            return node;
        }

        /// <summary>
        /// Exact coordinate equality, with no tolerance.
        /// </summary>
        internal static bool EqualsPosition(Point point, AnalyticalNode node)
        {
            return point.X == node.X && point.Y == node.Y && point.Z == node.Z;
        }

        /// <summary>
        /// Returns a string representation of the AnalyticalNode object.
        /// </summary>
        public override string ToString()
        {
            return string.Format(Properties.Resources.AnalyticalNodeToString, Id, X, Y, Z);
        }
    }
}
