// Stand-in for MatrixMafCore: AnalyticalMember imports MatrixMafCore.MafCoreInterfaces and uses
// none of its types, so the namespace stands here empty.
namespace MatrixMafCore.MafCoreInterfaces
{
}
