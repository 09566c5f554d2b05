/*
 * Plain holder of a period id, scenario id and action string; no behaviour.
 */
using Microsoft.AnalysisServices;
using SAS.Shared;

namespace ABMServer.OLAP.SSAS
{
    public class CubePartition
    {
        public int periodId;
        public int ScenarioId;
        public string action;

        public CubePartition()
        {
        }
    }
}
