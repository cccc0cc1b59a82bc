using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Runtime;
using DynamoSimInterfaces.Model.Results;
using DynamoSimulation.RSA.AnalyticalModel;

namespace DynamoSimulation.RSA.RSAResults.Member
{
    /// <summary>
    /// Class that provides various methods to obtain the results of the RSA.
    /// </summary>
    public class MemberStresses
    {
        /// <summary>
        /// Private constructor, because the class only exposes static calls.
        /// </summary>
        private MemberStresses() { }

        /// <summary>
        /// Retrieves a list of MemberResult objects containing the minimum values for the specified attribute name.
        /// </summary>
        /// <param name="name">The name of the attribute to retrieve minimum values for.</param>
        /// <param name="members">The list of AnalyticalMember objects from which to retrieve the attribute values.</param>
        /// <param name="loadCasesIds">The list of load case IDs to consider when retrieving the attribute values.</param>
        /// <returns>A list of MemberResult objects representing the minimum values for the specified attribute name.</returns>
        internal static List<MemberResult> GetMinValues(string name, List<AnalyticalMember> members, List<int> loadCasesIds)
        {
            // Members are passed as objects to suit the shared CalculationResults API. Each
            // generic result is copied field by field into a MemberResult, so callers get the
            // concrete type.
            return CalculationResults.GetMinValues(ResultCalculationType.Members, name,
                members.OfType<object>().ToList(), loadCasesIds)
                .Select(item => new MemberResult()
                {
                    ObjectId = item.ObjectId,
                    CaseId = item.CaseId,
                    Position = item.Position,
                    Value = item.Value
                }).ToList();
        }

        /// <summary>
        /// Retrieves a list of MemberResult objects representing the maximum values of the specified attribute for the given analytical members.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="members">The list of analytical members.</param>
        /// <param name="loadCasesIds">The list of load case IDs.</param>
        /// <returns>A list of MemberResult objects representing the maximum values of the specified attribute.</returns>
        internal static List<MemberResult> GetMaxValues(string name, List<AnalyticalMember> members, List<int> loadCasesIds)
        {
            // Same mapping as GetMinValues. Keep the two in step when a field is added.
            return CalculationResults.GetMaxValues(ResultCalculationType.Members, name,
                                                    members.OfType<object>().ToList(), loadCasesIds)
                .Select(item => new MemberResult()
                {
                    ObjectId = item.ObjectId,
                    CaseId = item.CaseId,
                    Position = item.Position,
                    Value = item.Value
                }).ToList();
        }

        /// <summary>
        /// Retrieves the maximum value for a specified member and load case.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <param name="member">The analytical member object.</param>
        /// <param name="loadCaseId">The load case ID (default is 1).</param>
        /// <returns>The maximum value for the specified member and load case.</returns>
        public static double GetMaxValue(string name, AnalyticalMember member, int loadCaseId = 1)
        {
            // Wraps the single member and load case in one-element lists so the list-based
            // calculation call can be reused.
            return CalculationResults.GetMaxValue(ResultCalculationType.Members, name, new List<object>()
            { member }, new List<int>() { loadCaseId });
        }

        /// <summary>
        /// Retrieves the minimum value of a specified attribute for a given analytical member.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="analyticalMember">The analytical member.</param>
        /// <param name="loadCaseId">The load case ID (optional).</param>
        /// <returns>The minimum value of the specified attribute.</returns>
        public static double GetMinValue(string name, AnalyticalMember analyticalMember, int loadCaseId = 1)
        {
            return CalculationResults.GetMinValue(ResultCalculationType.Members, name, new List<object>()
            { analyticalMember }, new List<int>() { loadCaseId });
        }

        /// <summary>
        /// Retrieves the maximum values of a specified attribute for a list of analytical members and load cases.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="analyticalMembers">The list of analytical members.</param>
        /// <param name="loadCasesIds">The list of load case IDs.</param>
        /// <returns>A list of lists containing the maximum values for each analytical member.</returns>
        public static List<List<double>> GetMaxValuesList(string name, List<AnalyticalMember> analyticalMembers, List<int> loadCasesIds)
        {
            // One request covers every member and case. The results are then regrouped per member
            // below.
            List<IGenericResult> results = CalculationResults.GetMaxValues(ResultCalculationType.Members, name,
                                                    analyticalMembers.OfType<object>().ToList(), loadCasesIds);
            List<List<double>> resultsList = new List<List<double>>();
            // The outer list follows the order of analyticalMembers. A member with no results
            // still gets an empty inner list, so indices stay aligned with the input. A member
            // listed twice gets two identical rows.
            foreach (int id in analyticalMembers.Select(item => item.Id))
            {
                List<double> values = new List<double>();
                // Inner values are sorted by CaseId ascending, not by the order of loadCasesIds.
                // For example, cases [3, 1] yield the value for case 1 first, then case 3.
                foreach (var resultItem in results.Where(item => item.ObjectId == id).OrderBy(item => item.CaseId))
                {
                    values.Add(resultItem.Value);
                }
                resultsList.Add(values);
            }
            return resultsList;
        }

        /// <summary>
        /// Retrieves a list of minimum values for each analytical member and load case.
        /// </summary>
        /// <param name="name">The name of the value to retrieve.</param>
        /// <param name="analyticalMembers">The list of analytical members.</param>
        /// <param name="loadCasesIds">The list of load case IDs.</param>
        /// <returns>A list of lists containing the minimum values for each analytical member and load case.</returns>
        public static List<List<double>> GetMinValuesList(string name, List<AnalyticalMember> analyticalMembers, List<int> loadCasesIds)
        {
            // Mirrors GetMaxValuesList with minimum values. The same ordering and empty-row rules
            // apply.
            List<IGenericResult> results = CalculationResults.GetMinValues(ResultCalculationType.Members, name,
                                                     analyticalMembers.OfType<object>().ToList(), loadCasesIds);
            List<List<double>> resultsList = new List<List<double>>();
            foreach (int id in analyticalMembers.Select(item => item.Id))
            {
                List<double> values = new List<double>();
                foreach (var resultItem in results.Where(item => item.ObjectId == id).OrderBy(item => item.CaseId))
                {
                    values.Add(resultItem.Value);
                }
                resultsList.Add(values);
            }
            return resultsList;
        }

        /// <summary>
        /// Retrieves the extreme values and positions by lists.
        /// </summary>
        /// <param name="name">The name of the value to retrieve.</param>
        /// <param name="analyticalMembers">A list of analytical members.</param>
        /// <param name="loadCasesIds">A list of load case IDs.</param>
        /// <returns>A dictionary containing the extreme values and positions of the specified value.</returns>
        [MultiReturn("Max Value", "Max Position", "Max Member Id", "Max Case Id", "Min Value", "Min Position", "Min Member Id", "Min Case Id")]
        public static Dictionary<string, object> GetExtremeValuesAndPositionsByLists(string name, List<object> analyticalMembers, List<int> loadCasesIds)
        {
            // Takes List<object> so any mix of input passes straight to the shared calculation.
            return CalculationResults.GetExtremeValuesAndPositionsByLists(ResultCalculationType.Members, name, analyticalMembers, loadCasesIds);
        }

        /// <summary>
        /// Retrieves the extreme values and positions for a specified member and load case.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <param name="analyticalMember">The analytical member.</param>
        /// <param name="loadCaseId">The ID of the load case (default is 1).</param>
        /// <returns>A dictionary containing the extreme values and positions.</returns>
        [MultiReturn("Max Value", "Max Position", "Min Value", "Min Position")]
        public static Dictionary<string, object> GetExtremeValuesAndPositions(string name, AnalyticalMember analyticalMember, int loadCaseId = 1)
        {
            return CalculationResults.GetExtremeValuesAndPositions(ResultCalculationType.Members, name, analyticalMember, loadCaseId);
        }

        /// <summary>
        /// Retrieves the value at a specified position for a given analytical member and load case.
        /// </summary>
        /// <param name="name">The name of the value to retrieve.</param>
        /// <param name="analyticalMember">The analytical member.</param>
        /// <param name="loadCaseId">The ID of the load case (default is 1).</param>
        /// <param name="position">The position at which to retrieve the value (default is 0.5).</param>
        /// <returns>The value at the specified position.</returns>
        public static double GetValueAt(string name, AnalyticalMember analyticalMember, int loadCaseId = 1, double position = 0.5)
        {
            // Indexing by name throws KeyNotFoundException if the returned dictionary has no entry
            // under that exact name.
            return CalculationResults.GetValuesAt(ResultCalculationType.Members, name, analyticalMember, loadCaseId, position)[name];
        }

        /// <summary>
        /// Retrieves the values at a specific position for a given analytical member and load case.
        /// </summary>
        /// <param name="analyticalMember">The analytical member.</param>
        /// <param name="loadCaseId">The load case ID (default is 1).</param>
        /// <param name="position">The position at which to retrieve the values (default is 0.5).</param>
        /// <returns>A dictionary containing the values at the specified position, including FXSX, Smax, SmaxMY, SmaxMZ, Smin, SminMY, SminMZ, Torsion, ShearY, and ShearZ.</returns>
        [MultiReturn("FXSX", "Smax", "SmaxMY", "SmaxMZ", "Smin", "SminMY", "SminMZ", "Torsion", "ShearY", "ShearZ")]
        public static Dictionary<string, object> GetValuesAt(AnalyticalMember analyticalMember, int loadCaseId = 1, double position = 0.5)
        {
            // "FXSX" is only the requested name. All ten keys are then read from the returned
            // dictionary, and any missing key throws KeyNotFoundException.
            var results = CalculationResults.GetValuesAt(ResultCalculationType.Members, "FXSX", analyticalMember, loadCaseId, position);
            Dictionary<string, object> finalReturnResults = new Dictionary<string, object>()
            {
                { "FXSX", results["FXSX"] },
                { "Smax", results["Smax"] },
                { "SmaxMY", results["SmaxMY"] },
                { "SmaxMZ", results["SmaxMZ"] },
                { "Smin", results["Smin"] },
                { "SminMY", results["SminMY"] },
                { "SminMZ", results["SminMZ"] },
                { "Torsion", results["Torsion"] },
                { "ShearY", results["ShearY"] },
                { "ShearZ", results["ShearZ"] }
            };
            return finalReturnResults;
        }
    }
}
