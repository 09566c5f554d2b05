/*
 * Module identifiers: eModMax equals eModProfitability (4), so eModAll is 5 and eModUnknown is -1.
 */
namespace ABMServer.OLAP.SSAS
{
	enum EModule
	{
		eModExternalUnit,
		eModResource,
		eModActivity,
		eModCostObject,
		eModProfitability,
		eModMax = eModProfitability,
		eModAll,
		eModUnknown = -1
	};
}
