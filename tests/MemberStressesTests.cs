/*
 * Seeds point stresses for one member into the RSA application's stress store before each test,
 * then checks the stress queries against them: extremes of a case, per-member lists of extremes,
 * extremes with their positions over several members and cases, and values at positions between
 * the stored points. xUnit builds a new instance for each fact, so the fields and the constructor
 * run again every time.
 */
using DynamoSimulation.RSA.AnalyticalModel;
using DynamoSimulation.RSA.RSAResults.Member;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static DynamoSimulation.RSA.Tests.Graph;

namespace DynamoSimulation.RSA.Tests
{
    public class MemberStressesTests
    {
        private static readonly string[] Components = { "FXSX", "Smax", "SmaxMY", "SmaxMZ", "Smin", "SminMY", "SminMZ", "Torsion", "ShearY", "ShearZ" };
        /// <summary>
        /// Each member is made under fresh trace data, so it is a new node rather than a rerun.
        /// Both members are 5 long at height 20.
        /// </summary>
        private readonly AnalyticalMember m1 = Call(() => AnalyticalMember.ByPoints(P(0, 0, 20), P(5, 0, 20)));
        private readonly AnalyticalMember m2 = Call(() => AnalyticalMember.ByPoints(P(0, 1, 20), P(5, 1, 20)));

        /// <summary>
        /// As RSA's calculation would give: member 1 holds Smax 10, 30, 20 in case 1 and 5, 8, 40
        /// in case 2 at positions 0, 0.5 and 1, each other component Smax plus its index; member 2
        /// holds none.
        /// </summary>
        public MemberStressesTests()
        {
            double[] positions = { 0, 0.5, 1 };
            for (int i = 0; i < 3; i++)
            {
                // The value is the base plus the component index minus 1, so Smax (index 1) equals
                // the base, and FXSX at position 0.5 holds 29.
                Rsa.Stresses.SetPoint(m1.Id, 1, positions[i], Components.Select((name, index) => (name, index)).ToDictionary(item => item.name, item => new[] { 10.0, 30, 20 }[i] + item.index - 1));
                Rsa.Stresses.SetPoint(m1.Id, 2, positions[i], new Dictionary<string, double>() { { "Smax", new[] { 5.0, 8, 40 }[i] } });
            }
        }

        [Fact]
        public void GetMaxValueAndGetMinValue_GiveTheExtremesOfTheCase()
        {
            Assert.Equal(30, MemberStresses.GetMaxValue("Smax", m1, 1));
            Assert.Equal(10, MemberStresses.GetMinValue("Smax", m1, 1));
        }

        [Fact]
        public void ValuesLists_GiveARowPerMemberSortedByCase()
        {
            var members = new List<AnalyticalMember>() { m1, m2 };

            // The cases are passed as 2, 1, yet m1's row holds case 1 first (30), then case 2
            // (40). m2 has no points, so its row is empty.
            Assert.Equal(new List<List<double>>() { new List<double>() { 30, 40 }, new List<double>() }, MemberStresses.GetMaxValuesList("Smax", members, new List<int>() { 2, 1 }));
            Assert.Equal(new List<List<double>>() { new List<double>() { 10, 5 }, new List<double>() }, MemberStresses.GetMinValuesList("Smax", members, new List<int>() { 2, 1 }));
        }

        [Fact]
        public void GetExtremeValuesAndPositions_GivesValuesWithPositions()
        {
            var outputs = MemberStresses.GetExtremeValuesAndPositions("Smax", m1, 1);

            Assert.Equal(new Dictionary<string, object>() { { "Max Value", 30.0 }, { "Max Position", 0.5 }, { "Min Value", 10.0 }, { "Min Position", 0.0 } }, outputs);
        }

        [Fact]
        public void GetExtremeValuesAndPositionsByLists_GivesTheExtremesOverMembersAndCases()
        {
            var outputs = MemberStresses.GetExtremeValuesAndPositionsByLists("Smax", new List<object>() { m1, m2 }, new List<int>() { 1, 2 });

            // Case 2's 40 at position 1 beats case 1's 30. Case 2's 5 at position 0 is below case
            // 1's 10.
            Assert.Equal(new Dictionary<string, object>()
            {
                { "Max Value", 40.0 }, { "Max Position", 1.0 }, { "Max Member Id", m1.Id }, { "Max Case Id", 2 },
                { "Min Value", 5.0 }, { "Min Position", 0.0 }, { "Min Member Id", m1.Id }, { "Min Case Id", 2 }
            }, outputs);
        }

        [Fact]
        public void GetValueAtAndGetValuesAt_InterpolateBetweenPoints()
        {
            // Position 0.25 is halfway between 10 at 0 and 30 at 0.5, which gives 20.
            Assert.Equal(20, MemberStresses.GetValueAt("Smax", m1, 1, 0.25));

            var outputs = MemberStresses.GetValuesAt(m1, 1, 0.75);

            Assert.Equal(Components, outputs.Keys);
            // At 0.75, Smax is midway between 30 and 20, giving 25. Every other component shifts
            // that by its index minus 1.
            Assert.All(Components.Select((name, index) => (name, index)), item => Assert.Equal(25.0 + item.index - 1, outputs[item.name]));
        }
    }
}
