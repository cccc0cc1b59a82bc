using DynamoSimInterfaces.Model.AnalyticalObjects;
using System.Collections.Generic;

namespace DynamoSimulation.RSA.AnalyticalModel.Attributes
{
    /// <summary>
    /// Writes the attributes of analytical objects to their RSA bars, whose numbers are the
    /// objects' Ids.
    /// </summary>
    internal static class AnalyticalAttributes
    {
        /// <summary>
        /// Sets the gamma angle of each bar, after a sync so that queued members exist in RSA.
        /// </summary>
        /// <returns>The bars that were given.</returns>
        internal static List<IAnalyticalBar> SetGammas(List<IAnalyticalBar> bars, double gamma)
        {
            SimPluginCore.CurrentInstance.SyncStructureUtils.SyncStructure();
            foreach (IAnalyticalBar bar in bars)
                SimPluginCore.CurrentInstance.RSAApplication.Bars[bar.Id].Gamma = gamma;
            return bars;
        }

        /// <summary>
        /// Sets the label of the given type code (3 section, 8 material, 4 release) on the bar of
        /// each object, after a sync so that queued members exist in RSA.
        /// </summary>
        /// <returns>The objects that were given.</returns>
        internal static List<IAnalyticalObject> SetLabels(List<IAnalyticalObject> analyticalObjects, int labelType, string name)
        {
            SimPluginCore.CurrentInstance.SyncStructureUtils.SyncStructure();
            foreach (IAnalyticalObject analyticalObject in analyticalObjects)
                SimPluginCore.CurrentInstance.RSAApplication.Bars[analyticalObject.Id].Labels[labelType] = name;
            return analyticalObjects;
        }
    }
}
