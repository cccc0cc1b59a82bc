using DynamoSimInterfaces.Model.AnalyticalObjects;
using RSAHost;
using System.Collections.Generic;

namespace DynamoSimulation.RSA.AnalyticalModel
{
    /// <summary>
    /// Queues what the nodes change in the analytical model, in call order, and hands it to RSA
    /// at the next sync.
    /// </summary>
    public class SyncStructureUtils
    {
        private enum SyncAction { Add, Modify, Remove }

        private readonly List<(SyncAction Action, IAnalyticalObject Obj, IAnalyticalObject Source, int OldStartId, int OldEndId)> syncQueue =
            new List<(SyncAction, IAnalyticalObject, IAnalyticalObject, int, int)>();

        /// <summary>
        /// Queues a new or moved node, or a new bar; a bar with a source takes the source's
        /// labels and gamma angle.
        /// </summary>
        public void AddObjectToSyncQueue(IAnalyticalObject obj, IAnalyticalObject source)
        {
            syncQueue.Add((SyncAction.Add, obj, source, 0, 0));
        }

        /// <summary>
        /// Queues a bar that was reconnected, with the Ids of the nodes it had before.
        /// </summary>
        public void ModifyObjectAddToSyncQueue(IAnalyticalObject obj, int oldStartId, int oldEndId)
        {
            syncQueue.Add((SyncAction.Modify, obj, null, oldStartId, oldEndId));
        }

        /// <summary>
        /// Queues a bar to delete.
        /// </summary>
        public void RemoveObjectAddToSyncQueue(IAnalyticalObject obj)
        {
            syncQueue.Add((SyncAction.Remove, obj, null, 0, 0));
        }

        /// <summary>
        /// Frees the bars left with no reference, then hands the queue to RSA in call order and
        /// empties it.
        /// </summary>
        public void SyncStructure()
        {
            AnalyticalMember.FreeUnusedBars();
            RSAApplication rsa = SimPluginCore.CurrentInstance.RSAApplication;

            foreach (var item in syncQueue)
            {
                if (item.Obj is AnalyticalNode node)
                {
                    WriteNode(rsa, node);
                }
                else if (item.Action == SyncAction.Remove)
                {
                    rsa.Bars.Remove(item.Obj.Id);
                }
                else
                {
                    AnalyticalMember bar = (AnalyticalMember)item.Obj;
                    // A node deleted from RSA may be used again by a later bar, so the bar's nodes
                    // are written with it.
                    WriteNode(rsa, bar.StartNode);
                    WriteNode(rsa, bar.EndNode);
                    if (item.Action == SyncAction.Add)
                    {
                        rsa.Bars[bar.Id] = new RSABar();
                        if (item.Source != null)
                        {
                            rsa.Bars[bar.Id].Gamma = rsa.Bars[item.Source.Id].Gamma;
                            rsa.Bars[bar.Id].Labels = new Dictionary<int, string>(rsa.Bars[item.Source.Id].Labels);
                        }
                    }
                    rsa.Bars[bar.Id].StartNode = bar.StartNode.Id;
                    rsa.Bars[bar.Id].EndNode = bar.EndNode.Id;

                    // An old node that no bar uses any more is deleted.
                    if (item.Action == SyncAction.Modify)
                        foreach (int oldId in new[] { item.OldStartId, item.OldEndId })
                            if (!AnalyticalMember.BarsList.Exists(el => el.IStartNode.Id == oldId || el.IEndNode.Id == oldId))
                                rsa.Nodes.Remove(oldId);
                }
            }
            syncQueue.Clear();
        }

        private static void WriteNode(RSAApplication rsa, AnalyticalNode node)
        {
            rsa.Nodes[node.Id] = new RSANode() { X = node.X, Y = node.Y, Z = node.Z };
        }
    }
}
