using DynamoSimInterfaces.Model.AnalyticalObjects;
using DynamoSimInterfaces.Model.Results;
using DynamoSimulation.RSA.RSAResults.Member;
using System.Collections.Generic;
using System.Linq;

namespace DynamoSimulation.RSA.RSAResults
{
    /// <summary>
    /// Reads RSA's calculation results. For ResultCalculationType.Members, each object's Id is its
    /// bar number.
    /// </summary>
    internal static class CalculationResults
    {
        /// <summary>
        /// For each object and load case, the minimum of the named component over the points that
        /// RSA holds, with its position; an object or case without results gives no item.
        /// </summary>
        internal static List<IGenericResult> GetMinValues(ResultCalculationType type, string name, List<object> objects, List<int> loadCasesIds)
        {
            return GetExtremes(name, objects, loadCasesIds, false);
        }

        /// <summary>
        /// For each object and load case, the maximum of the named component, as GetMinValues.
        /// </summary>
        internal static List<IGenericResult> GetMaxValues(ResultCalculationType type, string name, List<object> objects, List<int> loadCasesIds)
        {
            return GetExtremes(name, objects, loadCasesIds, true);
        }

        /// <summary>
        /// The smallest of the minimums over the objects and load cases.
        /// </summary>
        internal static double GetMinValue(ResultCalculationType type, string name, List<object> objects, List<int> loadCasesIds)
        {
            return GetMinValues(type, name, objects, loadCasesIds).Min(item => item.Value);
        }

        /// <summary>
        /// The largest of the maximums over the objects and load cases.
        /// </summary>
        internal static double GetMaxValue(ResultCalculationType type, string name, List<object> objects, List<int> loadCasesIds)
        {
            return GetMaxValues(type, name, objects, loadCasesIds).Max(item => item.Value);
        }

        /// <summary>
        /// The maximum and the minimum over all the objects and load cases, each with its
        /// position, object and case.
        /// </summary>
        internal static Dictionary<string, object> GetExtremeValuesAndPositionsByLists(ResultCalculationType type, string name, List<object> objects, List<int> loadCasesIds)
        {
            IGenericResult max = GetMaxValues(type, name, objects, loadCasesIds).MaxBy(item => item.Value);
            IGenericResult min = GetMinValues(type, name, objects, loadCasesIds).MinBy(item => item.Value);
            return new Dictionary<string, object>()
            {
                { "Max Value", max.Value },
                { "Max Position", max.Position },
                { "Max Member Id", max.ObjectId },
                { "Max Case Id", max.CaseId },
                { "Min Value", min.Value },
                { "Min Position", min.Position },
                { "Min Member Id", min.ObjectId },
                { "Min Case Id", min.CaseId }
            };
        }

        /// <summary>
        /// The maximum and the minimum of one object in one load case, each with its position.
        /// </summary>
        internal static Dictionary<string, object> GetExtremeValuesAndPositions(ResultCalculationType type, string name, object analyticalObject, int loadCaseId)
        {
            var results = GetExtremeValuesAndPositionsByLists(type, name, new List<object>() { analyticalObject }, new List<int>() { loadCaseId });
            return new Dictionary<string, object>()
            {
                { "Max Value", results["Max Value"] },
                { "Max Position", results["Max Position"] },
                { "Min Value", results["Min Value"] },
                { "Min Position", results["Min Position"] }
            };
        }

        /// <summary>
        /// Every component of one object in one load case at the position; empty when it has no
        /// results. The name does not narrow what is returned.
        /// </summary>
        internal static Dictionary<string, double> GetValuesAt(ResultCalculationType type, string name, object analyticalObject, int loadCaseId, double position)
        {
            SimPluginCore.CurrentInstance.SyncStructureUtils.SyncStructure();
            return SimPluginCore.CurrentInstance.RSAApplication.Stresses.GetComponentsAt(((IAnalyticalObject)analyticalObject).Id, loadCaseId, position);
        }

        private static List<IGenericResult> GetExtremes(string name, List<object> objects, List<int> loadCasesIds, bool max)
        {
            SimPluginCore.CurrentInstance.SyncStructureUtils.SyncStructure();
            List<IGenericResult> results = new List<IGenericResult>();
            foreach (IAnalyticalObject analyticalObject in objects.OfType<IAnalyticalObject>())
            {
                foreach (int loadCaseId in loadCasesIds)
                {
                    var points = SimPluginCore.CurrentInstance.RSAApplication.Stresses.GetPoints(analyticalObject.Id, loadCaseId);
                    if (points.Count == 0) continue;
                    // The first point wins a tie, so the position closest to the start is given.
                    var extreme = max ? points.MaxBy(item => item.Value[name]) : points.MinBy(item => item.Value[name]);
                    results.Add(new MemberResult()
                    {
                        ObjectId = analyticalObject.Id,
                        CaseId = loadCaseId,
                        Position = extreme.Key,
                        Value = extreme.Value[name]
                    });
                }
            }
            return results;
        }
    }
}
