using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using DynamoServices;
using DynamoSimInterfaces;
using DynamoSimInterfaces.Model;
using DynamoSimInterfaces.Model.AnalyticalObjects;
using DynamoSimulation.RSA.AnalyticalModel.Attributes;
using MatrixMafCore.MafCoreInterfaces;
using System;
using System.Linq;
using System.Collections.Generic;
using static DynamoSimulation.RSA.AnalyticalModel.SyncStructureUtils;
using ZeroTouch;

namespace DynamoSimulation.RSA.AnalyticalModel
{
    /// <summary>
    /// Registered for trace, so reruns of the same graph node can get back the same member
    /// instances through TraceObjectManager.
    /// </summary>
    [RegisterForTrace]
    public class AnalyticalMember : IDisposable, IAnalyticalObject, IAnalyticalBar
    {
        // Next Free ID for AnalyticalMember
        private static int _nextFreeID = 1;
        /// <summary>
        /// Ids are shared by every member in the process and only restart at 1 through Clear.
        /// </summary>
        internal static int NextFreeID
        {
            get { return _nextFreeID; }
            set { _nextFreeID = value; }
        }

        /// <summary>
        /// This property get/set the corresponding Id of the member
        /// </summary>
        public int Id { get; set; }

        
        /// <summary>
        /// This property will get/set the IAnalyticalNode of the start of the member, this is only for internal purpose
        /// IProperties.StartNode is limited to the AnalyticalNode object instance
        /// </summary>
        [IsVisibleInDynamoLibrary(false)]
        public IAnalyticalNode IStartNode { get; set; }

        /// <summary>
        /// This property will get/set the IAnalyticalNode of the end of the member, this is only for internal purpose
        /// IProperties.EndNode is limited to the AnalyticalNode object instance
        /// </summary>
        [IsVisibleInDynamoLibrary(false)]
        public IAnalyticalNode IEndNode { get; set; }

        /// <summary>
        /// This property will get/set the starting node of the member.
        /// </summary>
        public AnalyticalNode StartNode
        {
            // Returns null when the interface node is not an AnalyticalNode.
            get { return IStartNode as AnalyticalNode; }
            set { IStartNode = value; }
        }

        /// <summary>
        /// This property will get/set the ending node of the member.
        /// </summary>
        public AnalyticalNode EndNode
        {
            get { return IEndNode as AnalyticalNode; }
            set { IEndNode = value; }
        }

        // Infinite List of AnalyticalMembers
        internal static List<AnalyticalMember> BarsList = new List<AnalyticalMember>();
        private bool Disposed = false;

        /// <summary>
        /// Constructor for AnalyticalMember, use this constructor for internal use only, do not use when creating objects manually.
        /// Use the constructors provided in all the wrappers
        /// </summary>
        /// <param name="startNode">Start node of the member</param>
        /// <param name="endNode">End node of the member</param>
        internal AnalyticalMember(IAnalyticalNode startNode, IAnalyticalNode endNode)
        {
            // A new member starts with no references. Callers increment both the member and its
            // node counts themselves.
            NumberOfRef = 0;
            IStartNode = startNode;
            IEndNode = endNode;
            // Check Next member ID
            Id = NextFreeID;
            // Increase ID
            NextFreeID++;
            // Add to the Infinite List
            BarsList.Add(this);
        }

        #region constructors

        internal int NumberOfRef;

        #endregion

        #region methods
        /// <summary>
        /// Matching ignores direction: a request for A to B returns an existing B to A bar, whose
        /// StartNode is then B.
        /// </summary>
        private static AnalyticalMember GetMemberByNodes(AnalyticalNode start, AnalyticalNode end, AnalyticalMember source = null)
        {
            // The first matching bar wins, so any duplicate connectivity in BarsList is never
            // returned.
            if (BarsList.Exists(el => (el.IStartNode.Id == start.Id && el.IEndNode.Id == end.Id) || (el.IStartNode.Id == end.Id && el.IEndNode.Id == start.Id)))
            {
                return BarsList.First(el => (el.IStartNode.Id == start.Id && el.IEndNode.Id == end.Id) || (el.IStartNode.Id == end.Id && el.IEndNode.Id == start.Id)); 
            }
            else if (source == null)
            {
                AnalyticalMember newBar = new AnalyticalMember(start, end);
                // A newly created bar holds one reference on each of its nodes.
                start.NumberOfRef++;
                end.NumberOfRef++;
                SimPluginCore.CurrentInstance.SyncStructureUtils.AddObjectToSyncQueue(newBar, null);
                return newBar;
            }
            else
            {
                // With no remaining references, source is reconnected in place and keeps its Id.
                // The old node Ids go to the sync queue so the engine can update connectivity.
                if (source.NumberOfRef < 1)
                {
                    //Track old connectivity
                    int oldIStartID = source.IStartNode.Id;
                    int oldIEndID = source.IEndNode.Id;
                    //Modification of connectivity
                    source.IStartNode = start;
                    source.IEndNode = end;
                    SimPluginCore.CurrentInstance.SyncStructureUtils.ModifyObjectAddToSyncQueue(source, oldIStartID, oldIEndID);
                    return source;
                }
                else
                {
                    // Source is still used elsewhere, so it stays as it is and a new bar is queued
                    // with source as the origin.
                    AnalyticalMember newBar = new AnalyticalMember(start, end);
                    start.NumberOfRef++;
                    end.NumberOfRef++;
                    SimPluginCore.CurrentInstance.SyncStructureUtils.AddObjectToSyncQueue(newBar, source);
                    return newBar;
                }
            }
        }

        internal static List<AnalyticalMember> CreateAnalyticalObjectsFromCurveAndSync(List<Line> lines)
        {
            List<AnalyticalMember> returnedBars = new List<AnalyticalMember>();

            foreach (Line item in lines)
            {
                AnalyticalNode startNode = AnalyticalNode.GetNodeByPoint(item.StartPoint);
                AnalyticalNode endNode = AnalyticalNode.GetNodeByPoint(item.EndPoint);
                AnalyticalMember newbar = GetMemberByNodes(startNode, endNode);
                // Every returned use counts as one reference. Two identical lines share one bar
                // with a count of 2.
                newbar.NumberOfRef++;
                returnedBars.Add(newbar);
            }

            return returnedBars;
        }

        /// <summary>
        /// Creates a list of analytical bars based on the given lines and initializes it.
        /// </summary>
        /// <param name="lines">The lines from which the analytical bars will be created.</param>
        /// <returns>A list of analytical bars.</returns>
        private static List<AnalyticalMember> CreateByLines(List<Line> lines)
        {
            TraceableId tId = TraceObjectManager.Instance.GetObjectIdFromTrace();
            List<AnalyticalMember> bars = null;
            // No trace Id means a first run, so fresh members are created and registered.
            if (tId == null)
            {
                bars = CreateAnalyticalObjectsFromCurveAndSync(lines);
                TraceObjectManager.Instance.RegisterTraceableObject(bars);
            }
            else
            {
                //Inside this statement to handle multiple traces using multiple Ids of the same AnalyticalNode
                bars = TraceObjectManager.Instance.GetTracedObject(tId) as List<AnalyticalMember>;
                if (bars == null)
                {
                    bars = CreateAnalyticalObjectsFromCurveAndSync(lines);
                    TraceObjectManager.Instance.RegisterTraceableObject(tId, bars);
                }
                else
                {
                    // On a rerun, each line is matched by index to the bar at the same position in
                    // the traced list.
                    int idx = 0;
                    int masterCount = bars.Count;
                    List<AnalyticalMember> newbars = new List<AnalyticalMember>();

                    foreach (Line l in lines)
                    {
                        AnalyticalMember b = null;
                        //Evaluate if there is a member for the line to check more closely
                        if (idx < masterCount)
                        {
                            //For each line I get the respective member in the same position
                            b = bars[idx];
                            AnalyticalNode start = b.StartNode;
                            AnalyticalNode end = b.EndNode;

                            //Check if the line start point has no change in the coordinates
                            if (!AnalyticalNode.EqualsPosition(l.StartPoint, b.StartNode))
                            {
                                //If there is change and no other use holds the member, the reference of the old start node is released.
                                if (b.NumberOfRef < 2) start.NumberOfRef--;
                                //and assign start node to the possible newNode compared to the line
                                start = AnalyticalNode.GetNodeByPoint(l.StartPoint, start);
                                //Considering the new node, I increase the ref. A member used elsewhere stays, and the new bar counts its own nodes.
                                if (b.NumberOfRef < 2) start.NumberOfRef++;
                            }

                            // Same handling as the start node, applied to the end point.
                            if (!AnalyticalNode.EqualsPosition(l.EndPoint, b.EndNode))
                            {
                                if (b.NumberOfRef < 2) end.NumberOfRef--;
                                end = AnalyticalNode.GetNodeByPoint(l.EndPoint, end);
                                if (b.NumberOfRef < 2) end.NumberOfRef++;
                            }
                            //Remember to decrease the reference of the bar that's being tested
                            b.NumberOfRef--;

                            //Get the new member considering the differences
                            b = GetMemberByNodes(start, end, b);
                            b.NumberOfRef++;
                        }
                        else
                        {
                            // Lines beyond the previous count get fresh members, as on a first
                            // run.
                            AnalyticalNode startNode = AnalyticalNode.GetNodeByPoint(l.StartPoint);
                            AnalyticalNode endNode = AnalyticalNode.GetNodeByPoint(l.EndPoint);
                            b = GetMemberByNodes(startNode, endNode);
                            b.NumberOfRef++;
                        }

                        newbars.Add(b);
                        idx++;
                    }

                    //Free the unused bars
                    for (int t = idx; t < bars.Count; t++)
                    {
                        bars[t].NumberOfRef--;
                    }
                    //Clear the list and copy the correct bars
                    bars.Clear();
                    bars.AddRange(newbars);
                }
            }
            //Return the new list of bars, same object type received
            return bars;
        }

        #endregion

        #region external methods

        /// <summary>
        /// Creates an AnalyticalMember object by connecting two AnalyticalNodes.
        /// </summary>
        /// <param name="startNode">The starting node of the member.</param>
        /// <param name="endNode">The ending node of the member.</param>
        /// <returns>The created AnalyticalMember object.</returns>
        public static AnalyticalMember ByAnalyticalNodes(AnalyticalNode startNode, AnalyticalNode endNode)
        {
            // The nodes are turned back into a line to reuse the line path. Nodes are then looked
            // up again by position, not by identity.
            if (startNode == null || endNode == null) throw new ArgumentNullException(Properties.Resources.Error0003);
            List<Line> lines = new List<Line>();
            var start = Autodesk.DesignScript.Geometry.Point.ByCoordinates(startNode.X, startNode.Y, startNode.Z);
            var end = Autodesk.DesignScript.Geometry.Point.ByCoordinates(endNode.X, endNode.Y, endNode.Z);
            lines.Add(Line.ByStartPointEndPoint(start, end));
            return CreateByLines(lines)[0];
        }

        /// <summary>
        /// Creates an AnalyticalMember object from the given start and end points.
        /// </summary>
        /// <param name="startPoint">The start point of the member.</param>
        /// <param name="endPoint">The end point of the member.</param>
        /// <returns>An AnalyticalMember object created from the start and end points.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when either the start point or end point is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when the start point and end point have the same coordinates.</exception>
        public static AnalyticalMember ByPoints(Autodesk.DesignScript.Geometry.Point startPoint, Autodesk.DesignScript.Geometry.Point endPoint)
        {
            if (startPoint == null || endPoint == null) throw new ArgumentNullException(Properties.Resources.Error0003);
            // Exact coordinate equality only, with no tolerance.
            if (startPoint.X == endPoint.X && startPoint.Y == endPoint.Y && startPoint.Z == endPoint.Z) throw new ArgumentException(Properties.Resources.Error0004);
            List<Line> lines = new List<Line>();
            lines.Add(Line.ByStartPointEndPoint(startPoint, endPoint));
            return CreateByLines(lines)[0];
        }

        /// <summary>
        /// Creates a member by analytical line.
        /// </summary>
        /// <param name="line">The line used to create the member.</param>
        /// <returns>The created member.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the line is null.</exception>
        /// <exception cref="ArgumentException">Thrown when the line has zero length.</exception>
        public static AnalyticalMember ByLine(Line line)
        {
            if (line == null) throw new ArgumentNullException(Properties.Resources.Error0005);
            // Only an exact zero length is rejected.
            if (line.Length == 0) throw new ArgumentException(Properties.Resources.Error0006); //Kicking off an exception due to an generated line with no length.
            List<Line> lines = new List<Line>();
            lines.Add(line);
            return CreateByLines(lines)[0];
        }

        /// <summary>
        /// Creates an empty member.
        /// </summary>
        /// <returns>An empty member.</returns>
        [IsVisibleInDynamoLibrary(false)]
        public static AnalyticalMember Emptymember()
        {
            return null;
        }

        /// <summary>
        /// Set the Gamma angle of the analytical members.
        /// </summary>
        /// <param name="analyticalMembers">The list of analytical members.</param>
        /// <param name="number">The Gamma angle number.</param>
        /// <returns>A list of analytical members with the Gamma angle set.</returns>
        public static List<AnalyticalMember> SetGammaAngle(List<AnalyticalMember> analyticalMembers, double number)
        {
            // Members that are not IAnalyticalBar are dropped. The same instances are returned
            // after SetGammas runs.
            List<IAnalyticalBar> iMembers = analyticalMembers.OfType<IAnalyticalBar>().ToList();
            AnalyticalAttributes.SetGammas(iMembers, number);
            return iMembers.OfType<AnalyticalMember>().ToList();
        }

        /// <summary>
        /// Sets the section of the specified analytical members by name.
        /// </summary>
        /// <param name="analyticalMembers">The list of analytical members to set the section for.</param>
        /// <param name="name">The name to set the section with.</param>
        /// <returns>A list of analytical members with the section set.</returns>
        public static List<AnalyticalMember> SetSectionByName(List<AnalyticalMember> analyticalMembers, string name)
        {
            List<IAnalyticalObject> analyticalObjects = analyticalMembers.OfType<IAnalyticalObject>().ToList();
            // Label type code 3 is passed as is. The input instances are returned, filtered to
            // AnalyticalMember.
            AnalyticalAttributes.SetLabels(analyticalObjects, 3, name);
            return analyticalObjects.OfType<AnalyticalMember>().ToList();
        }

        /// <summary>
        /// Sets the material by name for the specified analytical members.
        /// </summary>
        /// <param name="analyticalMembers">The list of analytical members.</param>
        /// <param name="name">The name of the material.</param>
        /// <returns>A list of analytical members with the material set by name.</returns>
        public static List<AnalyticalMember> SetMaterialByName(List<AnalyticalMember> analyticalMembers, string name)
        {
            List<IAnalyticalObject> analyticalObjects = analyticalMembers.OfType<IAnalyticalObject>().ToList();
            // Label type code 8 is passed as is. The same return rule applies as for the section.
            AnalyticalAttributes.SetLabels(analyticalObjects, 8, name);
            return analyticalObjects.OfType<AnalyticalMember>().ToList();
        }

        /// <summary>
        /// Sets the release type by name for the specified analytical members.
        /// </summary>
        /// <param name="analyticalMembers">The list of analytical members to set the release type for.</param>
        /// <param name="name">The name of the release type.</param>
        /// <returns>A list of analytical members with the release type set by name.</returns>
        public static List<AnalyticalMember> SetReleaseByName(List<AnalyticalMember> analyticalMembers, string name)
        {
            List<IAnalyticalObject> analyticalObjects = analyticalMembers.OfType<IAnalyticalObject>().ToList();
            // Label type code 4 is passed as is. The same return rule applies as for the section.
            AnalyticalAttributes.SetLabels(analyticalObjects, 4, name);
            return analyticalObjects.OfType<AnalyticalMember>().ToList();
        }

        /// <summary>
        /// Removes unused analytical bars from the BarsList.
        /// </summary>
        internal static void FreeUnusedBars()
        {
            // Candidates are collected first because Dispose removes items from BarsList, which
            // would break a direct enumeration.
            List<AnalyticalMember> lstRemove = new List<AnalyticalMember>();

            foreach (AnalyticalMember item in BarsList)
                if (item.NumberOfRef < 1) lstRemove.Add(item);

            foreach (AnalyticalMember item in lstRemove) 
                item.Dispose();
        }

        /// <summary>
        /// Clears the bars list for all elements and resets the nextFreeID to 1.
        /// </summary>
        [IsVisibleInDynamoLibrary(false)]
        public static void Clear()
        {
            // Clear bars list for all elements
            BarsList.Clear();
            // Clear only empties the registry and restarts the Ids. It does not dispose members,
            // release node references or queue removals.
            NextFreeID = 1;
        }

        [IsVisibleInDynamoLibrary(false)]
        public void Dispose()
        {
            Dispose(true);
        }

        [IsVisibleInDynamoLibrary(false)]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The Disposed flag turns repeat calls into no-ops, so node counts are never
                // decremented twice.
                if (!Disposed)
                {
                    Disposed = true;

                    // Each node gives up the reference the bar held on it at creation.
                    StartNode.NumberOfRef--;
                    EndNode.NumberOfRef--;

                    BarsList.Remove(this);

                    // Removal is queued only after the bar has left BarsList, so lookups no longer
                    // find it.
                    SimPluginCore.CurrentInstance.SyncStructureUtils.RemoveObjectAddToSyncQueue(this);

                    TraceObjectManager.Instance.UnregisterTraceableObject(this);
                }
            }
        }

        /// <summary>
        /// Returns a string representation of the AnalyticalMember object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            var output = Properties.Resources.AnalyticalMemberToString;
            output = string.Format(output, Id, IStartNode.ToString(), IEndNode.ToString());
            return output;
        }
        #endregion
    }
}
