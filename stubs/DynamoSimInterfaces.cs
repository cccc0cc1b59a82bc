// Stand-in for DynamoSimInterfaces, the interfaces shared by the Dynamo simulation plugins:
// only the interfaces and the enum value that this library calls.
namespace DynamoSimInterfaces.Model.AnalyticalObjects
{
    /// <summary>
    /// An object of the analytical model; its Id is its number in the analysis program.
    /// </summary>
    public interface IAnalyticalObject
    {
        int Id { get; }
    }

    public interface IAnalyticalNode : IAnalyticalObject
    {
    }

    public interface IAnalyticalBar : IAnalyticalObject
    {
    }
}

namespace DynamoSimInterfaces.Model.Results
{
    /// <summary>
    /// One result of one object in one load case, at a relative position along the object.
    /// </summary>
    public interface IGenericResult
    {
        int ObjectId { get; }
        int CaseId { get; }
        double Value { get; }
        double Position { get; }
    }

    public enum ResultCalculationType
    {
        Members
    }
}
