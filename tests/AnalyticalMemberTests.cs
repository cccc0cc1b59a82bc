using Autodesk.DesignScript.Geometry;
using DynamoServices;
using DynamoSimulation.RSA.AnalyticalModel;
using System;
using System.Collections.Generic;
using Xunit;
using static DynamoSimulation.RSA.Tests.Graph;

namespace DynamoSimulation.RSA.Tests
{
    public class AnalyticalMemberTests
    {
        /// <summary>
        /// Goes through the bar's node numbers to RSA's nodes, so it checks what the sync wrote
        /// rather than the member's own nodes.
        /// </summary>
        private static void AssertBarInRsa(AnalyticalMember member, double startX, double startY, double startZ, double endX, double endY, double endZ)
        {
            var bar = Rsa.Bars[member.Id];
            Assert.Equal(new[] { startX, startY, startZ }, new[] { Rsa.Nodes[bar.StartNode].X, Rsa.Nodes[bar.StartNode].Y, Rsa.Nodes[bar.StartNode].Z });
            Assert.Equal(new[] { endX, endY, endZ }, new[] { Rsa.Nodes[bar.EndNode].X, Rsa.Nodes[bar.EndNode].Y, Rsa.Nodes[bar.EndNode].Z });
        }

        [Fact]
        public void ByPoints_MakesMemberThatReachesRsaAtTheSync()
        {
            var member = Call(() => AnalyticalMember.ByPoints(P(0, 0, 1), P(5, 0, 1)));

            Assert.Equal($"AnalyticalMember Id {member.Id}: from AnalyticalNode Id {member.StartNode.Id} (0, 0, 1) to AnalyticalNode Id {member.EndNode.Id} (5, 0, 1)", member.ToString());
            // Creating a member only queues it; the bar appears in RSA at the next sync.
            Assert.False(Rsa.Bars.ContainsKey(member.Id));
            Sync();
            AssertBarInRsa(member, 0, 0, 1, 5, 0, 1);
        }

        [Fact]
        public void ByLine_MakesMemberOnTheLine()
        {
            var member = Call(() => AnalyticalMember.ByLine(Line.ByStartPointEndPoint(P(0, 0, 2), P(0, 3, 2))));

            Sync();
            AssertBarInRsa(member, 0, 0, 2, 0, 3, 2);
        }

        [Fact]
        public void ByAnalyticalNodes_JoinsTheNodesOfOtherMembers()
        {
            var first = Call(() => AnalyticalMember.ByPoints(P(0, 0, 3), P(5, 0, 3)));
            var second = Call(() => AnalyticalMember.ByPoints(P(0, 4, 3), P(5, 4, 3)));

            var member = Call(() => AnalyticalMember.ByAnalyticalNodes(first.EndNode, second.EndNode));

            // The new member holds the same node objects, so its RSA bar points at the other
            // members' node numbers.
            Assert.Same(first.EndNode, member.StartNode);
            Assert.Same(second.EndNode, member.EndNode);
            Sync();
            Assert.Equal((first.EndNode.Id, second.EndNode.Id), (Rsa.Bars[member.Id].StartNode, Rsa.Bars[member.Id].EndNode));
        }

        [Fact]
        public void ByPoints_FindsAnExistingBarInEitherDirection()
        {
            var member = Call(() => AnalyticalMember.ByPoints(P(0, 0, 4), P(5, 0, 4)));

            // A repeat with the same points, and one with them swapped, both give back the member
            // already there.
            Assert.Same(member, Call(() => AnalyticalMember.ByPoints(P(0, 0, 4), P(5, 0, 4))));
            Assert.Same(member, Call(() => AnalyticalMember.ByPoints(P(5, 0, 4), P(0, 0, 4))));
        }

        [Fact]
        public void Nodes_RefuseMissingOrDegenerateInput()
        {
            var point = P(0, 0, 5);

            // Null points throw ArgumentNullException whose ParamName is the resource text, and
            // two equal points throw ArgumentException with it as the message; ByAnalyticalNodes
            // gives the same text as ByPoints for nulls.
            Assert.Equal(Properties.Resources.Error0003, Assert.Throws<ArgumentNullException>(() => Call(() => AnalyticalMember.ByPoints(null, point))).ParamName);
            Assert.Equal(Properties.Resources.Error0003, Assert.Throws<ArgumentNullException>(() => Call(() => AnalyticalMember.ByPoints(point, null))).ParamName);
            Assert.Equal(Properties.Resources.Error0004, Assert.Throws<ArgumentException>(() => Call(() => AnalyticalMember.ByPoints(point, P(0, 0, 5)))).Message);
            Assert.Equal(Properties.Resources.Error0005, Assert.Throws<ArgumentNullException>(() => Call(() => AnalyticalMember.ByLine(null))).ParamName);
            Assert.Equal(Properties.Resources.Error0006, Assert.Throws<ArgumentException>(() => Call(() => AnalyticalMember.ByLine(Line.ByStartPointEndPoint(point, point)))).Message);
            Assert.Equal(Properties.Resources.Error0003, Assert.Throws<ArgumentNullException>(() => Call(() => AnalyticalMember.ByAnalyticalNodes(null, null))).ParamName);
        }

        [Fact]
        public void Rerun_MovesTheNodeOfTheSameMember()
        {
            // Passing this TraceData to both calls makes the rerun the same node call.
            var call = new TraceData();
            var member = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 6), P(5, 0, 6)));
            int endNodeId = member.EndNode.Id;
            Sync();

            // The end node at (5, 0, 6) is used by this member alone, so the rerun moves it to (5,
            // 2, 6) and keeps its Id, as GetNodeByPoint does with a source that has no references
            // left.
            var rerun = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 6), P(5, 2, 6)));

            Assert.Same(member, rerun);
            Assert.Equal(endNodeId, rerun.EndNode.Id);
            Sync();
            AssertBarInRsa(member, 0, 0, 6, 5, 2, 6);
        }

        [Fact]
        public void Rerun_ReconnectsTheMemberAndDeletesItsOldNodeFromRsa()
        {
            var call = new TraceData();
            var member = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 7), P(5, 0, 7)));
            // Its end at (5, 2, 7) exists before the rerun, so GetNodeByPoint finds it by position
            // and the member is reconnected to it.
            var other = Call(() => AnalyticalMember.ByPoints(P(9, 0, 7), P(5, 2, 7)));
            int oldEndNodeId = member.EndNode.Id;
            Sync();

            var rerun = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 7), P(5, 2, 7)));

            Assert.Same(member, rerun);
            Assert.Same(other.EndNode, rerun.EndNode);
            Sync();
            Assert.Equal(other.EndNode.Id, Rsa.Bars[member.Id].EndNode);
            // No bar uses the old end node after the reconnect, so the sync of the modified bar
            // deletes it from RSA.
            Assert.False(Rsa.Nodes.ContainsKey(oldEndNodeId));
        }

        [Fact]
        public void Rerun_OntoAnotherBarRemovesTheUnreferencedBarFromRsa()
        {
            var call = new TraceData();
            var member = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 8), P(5, 0, 8)));
            var other = Call(() => AnalyticalMember.ByPoints(P(0, 0, 8), P(5, 2, 8)));
            Sync();

            // The other member already spans these points, so the rerun gets that member, and the
            // first bar, left without references, is removed from RSA at the next sync.
            var rerun = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 8), P(5, 2, 8)));

            Assert.Same(other, rerun);
            Sync();
            Assert.False(Rsa.Bars.ContainsKey(member.Id));
            Assert.True(Rsa.Bars.ContainsKey(other.Id));
        }

        [Fact]
        public void Rerun_OfABarUsedElsewhereMakesANewBarWithItsLabels()
        {
            var call = new TraceData();
            var member = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 9), P(5, 0, 9)));
            // A second call at the same points gets the same member, so its bar is used twice and
            // the rerun below cannot move it.
            Call(() => AnalyticalMember.ByPoints(P(0, 0, 9), P(5, 0, 9)));
            AnalyticalMember.SetSectionByName(new List<AnalyticalMember>() { member }, "IPE 200");
            AnalyticalMember.SetGammaAngle(new List<AnalyticalMember>() { member }, 45);

            var rerun = Call(call, () => AnalyticalMember.ByPoints(P(0, 0, 9), P(5, 2, 9)));

            // The rerun gets a new bar queued with the old one as source; the sync copies the
            // source's labels (3 is the section) and gamma, and the old bar stays where it was.
            Assert.NotEqual(member.Id, rerun.Id);
            Sync();
            Assert.True(Rsa.Bars.ContainsKey(member.Id));
            Assert.Equal("IPE 200", Rsa.Bars[rerun.Id].Labels[3]);
            Assert.Equal(45, Rsa.Bars[rerun.Id].Gamma);
            AssertBarInRsa(member, 0, 0, 9, 5, 0, 9);
            AssertBarInRsa(rerun, 0, 0, 9, 5, 2, 9);
        }

        [Fact]
        public void SetGammaAngle_ReachesTheRsaBars()
        {
            var members = new List<AnalyticalMember>() { Call(() => AnalyticalMember.ByPoints(P(0, 0, 10), P(5, 0, 10))), Call(() => AnalyticalMember.ByPoints(P(0, 1, 10), P(5, 1, 10))) };

            // No Sync() first: the bars are in RSA once the setter returns, and it returns the
            // list it was given.
            Assert.Equal(members, AnalyticalMember.SetGammaAngle(members, 30));
            Assert.All(members, member => Assert.Equal(30, Rsa.Bars[member.Id].Gamma));
        }

        [Fact]
        public void SetLabels_ReachTheRsaBarsByTypeCode()
        {
            var members = new List<AnalyticalMember>() { Call(() => AnalyticalMember.ByPoints(P(0, 0, 11), P(5, 0, 11))), Call(() => AnalyticalMember.ByPoints(P(0, 1, 11), P(5, 1, 11))) };

            Assert.Equal(members, AnalyticalMember.SetSectionByName(members, "IPE 200"));
            Assert.Equal(members, AnalyticalMember.SetMaterialByName(members, "S235"));
            Assert.Equal(members, AnalyticalMember.SetReleaseByName(members, "Pinned-Pinned"));
            // An empty list comes back empty.
            Assert.Empty(AnalyticalMember.SetReleaseByName(new List<AnalyticalMember>(), "Fixed"));
            // The codes are 3 for section, 8 for material and 4 for release; each bar holds
            // exactly these three labels.
            Assert.All(members, member => Assert.Equal(new Dictionary<int, string>() { { 3, "IPE 200" }, { 8, "S235" }, { 4, "Pinned-Pinned" } }, Rsa.Bars[member.Id].Labels));
        }
    }
}
