// Stand-in for Dynamo's runtime: the attributes that the node library carries
// (Autodesk.DesignScript.Runtime, DynamoServices) and the trace data that Dynamo keeps for each
// node call between graph runs. No library loading: the side doing Dynamo's part (the example,
// the tests) gives each node call its own TraceData and sets it as Current while that call runs.
using System;
using System.Collections.Generic;

namespace Autodesk.DesignScript.Runtime
{
    /// <summary>
    /// Shows or hides a type or member in the Dynamo library.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class IsVisibleInDynamoLibraryAttribute : Attribute
    {
        public IsVisibleInDynamoLibraryAttribute(bool visible) { }
    }

    /// <summary>
    /// Names the outputs of a node that returns a dictionary.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MultiReturnAttribute : Attribute
    {
        public MultiReturnAttribute(params string[] keys) { }
    }
}

namespace DynamoServices
{
    /// <summary>
    /// Marks a type whose instances are kept for a node call between graph runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterForTraceAttribute : Attribute
    {
    }

    /// <summary>
    /// The data that Dynamo keeps for one node call, read and written by key while it runs.
    /// </summary>
    public class TraceData
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The trace data of the node call that runs now.
        /// </summary>
        public static TraceData Current { get; set; }

        public object Get(string key)
        {
            values.TryGetValue(key, out object value);
            return value;
        }

        public void Set(string key, object value)
        {
            values[key] = value;
        }
    }
}
