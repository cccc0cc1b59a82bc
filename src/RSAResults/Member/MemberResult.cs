using DynamoSimInterfaces.Model.Results;
using Autodesk.DesignScript.Runtime;

namespace DynamoSimulation.RSA.RSAResults.Member
{
    /// <summary>
    /// Hidden from the node library. Instances are built only through the internal constructor,
    /// which MemberStresses uses to copy calculation results.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public class MemberResult : IGenericResult
    {
        [IsVisibleInDynamoLibrary(false)]
        public int ObjectId { get; set; }

        /// <summary>
        /// This property get/set the corresponding BarId
        /// </summary>
        public int BarId
        {
            // BarId is an alias of ObjectId, so setting either one changes both.
            get { return ObjectId; }
            set { ObjectId = value; }
        }

        /// <summary>
        /// This property will show the corresponding CaseId
        /// </summary>
        public int CaseId { get; set; }

        /// <summary>
        /// This property will show the corresponding Value
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// This property will show the corresponding Position
        /// </summary>
        public double Position { get; set; }
        internal MemberResult() { }

        /// <summary>
        /// Overrides the default string representation of the object.
        /// </summary>
        /// <returns>
        /// Returns a formatted string containing the ObjectId, CaseId, Value, and Position of the MemberResult.
        /// </returns>
        public override string ToString()
        {
            string output = Properties.Resources.MemberResultToString;
            // Arguments go in the order ObjectId, CaseId, Value, Position. The resource format
            // string must use placeholders {0} to {3} to match.
            output = string.Format(output, ObjectId, CaseId, Value, Position);
            return output;
        }
    }
}
