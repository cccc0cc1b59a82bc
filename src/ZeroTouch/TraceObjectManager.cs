using DynamoServices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZeroTouch
{
    /// <summary>
    /// The key that a node call's trace data keeps between graph runs. Serializable, as Dynamo's
    /// trace data must be.
    /// </summary>
    [Serializable]
    public class TraceableId
    {
        /// <summary>
        /// This property get the number under which the objects are kept
        /// </summary>
        public int IntID { get; private set; }

        public TraceableId(int id)
        {
            IntID = id;
        }
    }

    /// <summary>
    /// Keeps the objects of each node call under a TraceableId, so a rerun of the same call gets
    /// them back.
    /// </summary>
    public class TraceObjectManager
    {
        // Key of the TraceableId in a node call's trace data
        private const string TraceKey = "DynamoSimulation.RSA.TraceableId";

        private int nextFreeID = 1;
        private readonly Dictionary<int, object> tracedObjects = new Dictionary<int, object>();

        /// <summary>
        /// The one manager of the process.
        /// </summary>
        public static TraceObjectManager Instance { get; } = new TraceObjectManager();

        private TraceObjectManager() { }

        /// <summary>
        /// Reads the TraceableId from the trace data of the node call that runs now.
        /// </summary>
        /// <returns>The id, or null on the call's first run.</returns>
        public TraceableId GetObjectIdFromTrace()
        {
            return TraceData.Current?.Get(TraceKey) as TraceableId;
        }

        /// <summary>
        /// Keeps the object under a new id and writes that id into the node call's trace data.
        /// </summary>
        public TraceableId RegisterTraceableObject(object obj)
        {
            TraceableId id = new TraceableId(nextFreeID++);
            RegisterTraceableObject(id, obj);
            TraceData.Current?.Set(TraceKey, id);
            return id;
        }

        /// <summary>
        /// Keeps the object under the given id.
        /// </summary>
        public void RegisterTraceableObject(TraceableId id, object obj)
        {
            tracedObjects[id.IntID] = obj;
        }

        /// <summary>
        /// Returns the object kept under the id, or null.
        /// </summary>
        public object GetTracedObject(TraceableId id)
        {
            tracedObjects.TryGetValue(id.IntID, out object obj);
            return obj;
        }

        /// <summary>
        /// Forgets every id under which the object is kept.
        /// </summary>
        public void UnregisterTraceableObject(object obj)
        {
            foreach (int key in tracedObjects.Where(item => item.Value == obj).Select(item => item.Key).ToList())
                tracedObjects.Remove(key);
        }
    }
}
