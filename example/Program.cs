// The start: does Dynamo's part for a small graph, and no more. Each node call keeps its own trace
// data between graph runs; the graph runs twice, the second time with one point moved. RSA's
// calculation is played by putting stresses into the RSA stand-in.
using Autodesk.DesignScript.Geometry;
using DynamoServices;
using DynamoSimulation.RSA;
using DynamoSimulation.RSA.AnalyticalModel;
using DynamoSimulation.RSA.RSAResults.Member;

// Each node call has its own TraceData that outlives a run; both RunGraph runs pass the same three
// objects, so on the rerun each call reads back the id its first run wrote.
TraceData byPointsCall = new TraceData(), byLineCall = new TraceData(), byNodesCall = new TraceData();
// The same RSAApplication.Running instance that the plugin syncs into, so reading it shows what
// reached RSA.
var rsa = SimPluginCore.CurrentInstance.RSAApplication;

// Sets the call's trace data as TraceData.Current while the node runs, as Dynamo does; without it
// a node would read and write the ids of whichever call ran last.
T Call<T>(TraceData call, Func<T> node)
{
    TraceData.Current = call;
    return node();
}

List<AnalyticalMember> RunGraph(double beamEndY)
{
    var beam = Call(byPointsCall, () => AnalyticalMember.ByPoints(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(5, beamEndY, 0)));
    var column = Call(byLineCall, () => AnalyticalMember.ByLine(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(0, 0, 3))));
    // The brace joins the column's top at (0, 0, 3) to the beam's end, which is (5, 0, 0) on the
    // first run and (5, 2, 0) on the rerun.
    var brace = Call(byNodesCall, () => AnalyticalMember.ByAnalyticalNodes(column.EndNode, beam.EndNode));
    var members = new List<AnalyticalMember>() { beam, column, brace };
    AnalyticalMember.SetSectionByName(members, "IPE 200");
    AnalyticalMember.SetMaterialByName(members, "S235");
    AnalyticalMember.SetReleaseByName(members, "Pinned-Pinned");
    AnalyticalMember.SetGammaAngle(members, 30);

    // The setters above leave the bars in RSA, so the indexer finds each member's bar by its Id.
    foreach (var member in members)
    {
        var bar = rsa.Bars[member.Id];
        Console.WriteLine($"{member}\n  in RSA: nodes {bar.StartNode}-{bar.EndNode}, gamma {bar.Gamma}, labels {string.Join(", ", bar.Labels.Select(item => $"{item.Key}={item.Value}"))}");
    }
    Console.WriteLine($"RSA nodes: {string.Join("; ", rsa.Nodes.Select(item => $"{item.Key} ({item.Value.X}, {item.Value.Y}, {item.Value.Z})"))}");
    return members;
}

Console.WriteLine("First run:");
RunGraph(0);
Console.WriteLine("\nRerun with the beam's end moved to (5, 2, 0):");
var members = RunGraph(2);

// As RSA's calculation would: each component along each bar, in load cases 1 and 2.
string[] components = { "FXSX", "Smax", "SmaxMY", "SmaxMZ", "Smin", "SminMY", "SminMZ", "Torsion", "ShearY", "ShearZ" };
// Each value is loadCase * Id * (10 + 5i) * 4p(1 - p) - i for component index i: -i at both ends
// and loadCase * Id * (10 + 5i) - i at 0.5. For Smax (i = 1) of a member with Id 1 in case 2 that
// gives -1, 29, -1.
foreach (var member in members)
    foreach (int loadCase in new[] { 1, 2 })
        foreach (double position in new[] { 0, 0.5, 1 })
            rsa.Stresses.SetPoint(member.Id, loadCase, position, components.Select((name, i) => (name, i)).ToDictionary(item => item.name, item => loadCase * member.Id * (10 + 5 * item.i) * 4 * position * (1 - position) - item.i));

string Show(Dictionary<string, object> outputs) => string.Join(", ", outputs.Select(item => $"{item.Key}: {item.Value}"));
string ShowLists(List<List<double>> rows) => string.Join(" | ", rows.Select(row => $"[{string.Join(", ", row)}]"));
// members[0] is the beam, as RunGraph lists it first.
var beamMember = members[0];
var cases = new List<int>() { 1, 2 };
Console.WriteLine("\nMember stresses:");
Console.WriteLine($"GetMaxValue(Smax, {beamMember.Id}, 1) = {MemberStresses.GetMaxValue("Smax", beamMember, 1)}");
Console.WriteLine($"GetMinValue(Smax, {beamMember.Id}, 1) = {MemberStresses.GetMinValue("Smax", beamMember, 1)}");
Console.WriteLine($"GetMaxValuesList(Smax, all, [1, 2]) = {ShowLists(MemberStresses.GetMaxValuesList("Smax", members, cases))}");
Console.WriteLine($"GetMinValuesList(Smax, all, [1, 2]) = {ShowLists(MemberStresses.GetMinValuesList("Smax", members, cases))}");
Console.WriteLine($"GetExtremeValuesAndPositions(Smax, {beamMember.Id}, 1) = {Show(MemberStresses.GetExtremeValuesAndPositions("Smax", beamMember, 1))}");
Console.WriteLine($"GetExtremeValuesAndPositionsByLists(Smax, all, [1, 2]) = {Show(MemberStresses.GetExtremeValuesAndPositionsByLists("Smax", members.Cast<object>().ToList(), cases))}");
// The stresses hold points only at 0, 0.5 and 1 and BarStresses interpolates linearly between
// them, so at 0.25 Smax is halfway from -1 to Id * 15 - 1, that is Id * 7.5 - 1.
Console.WriteLine($"GetValueAt(Smax, {beamMember.Id}, 1, 0.25) = {MemberStresses.GetValueAt("Smax", beamMember, 1, 0.25)}");
Console.WriteLine($"GetValuesAt({beamMember.Id}, 1, 0.5) = {Show(MemberStresses.GetValuesAt(beamMember, 1, 0.5))}");
