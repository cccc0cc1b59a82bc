using Autodesk.DesignScript.Geometry;
using DynamoServices;
using RSAHost;
using System;
using Xunit;

// The node registries are static, so the tests run one at a time, each at coordinates of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DynamoSimulation.RSA.Tests
{
    /// <summary>
    /// Does Dynamo's part: each node call runs with its own trace data, and the same data again
    /// makes a rerun of that call.
    /// </summary>
    internal static class Graph
    {
        internal static RSAApplication Rsa => SimPluginCore.CurrentInstance.RSAApplication;

        internal static T Call<T>(TraceData call, Func<T> node)
        {
            TraceData.Current = call;
            return node();
        }

        internal static T Call<T>(Func<T> node) => Call(new TraceData(), node);

        internal static Point P(double x, double y, double z) => Point.ByCoordinates(x, y, z);

        internal static void Sync() => SimPluginCore.CurrentInstance.SyncStructureUtils.SyncStructure();
    }
}
