using System;
using Microsoft.AnalysisServices;

namespace ABMServer.OLAP.SSAS
{
    public class MSC : Cube
    {
        public MSC()
        {}

        public MSC(Microsoft.AnalysisServices.Cube cube, DB db)
            : base(cube, db)
        {
            // Create adds eleven calculated measures: the four stage-scoped measures, Profit, its
            // three unit variants and the three rates.
            _number_calculated_measures = 11;
        }

        public MSC(ABMServer.XML.CubeCommand.Cube cube, DB db)
            : base(cube, db)
        {
            _number_calculated_measures = 11;
            // The base constructor totalled the calculated measures before this count was set.
            _total_calculated_measures = _number_calculated_measures + cube.NumericAttributes.Count;
        }

        /// <summary>
        /// Create cube with dimensions and measures - don't populate
        /// </summary>
        public override void Create()
        {
            /*
             * Create cube
             */
            this.fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_MSC_CUBE);
            // Enterprise and developer editions use the full create path; other editions use
            // Create71Cube.
            if (Parent.Parent.Parent.IsEdition_EntORDev() == 1)
            {
                base.Create();
            }
            else
            {
                base.Create71Cube();
            }

            /*
             * Create measures
             */
            if (getProcessStructure())
            {
                if (amoCube.Annotations.Find("cube_type") == null)
                    amoCube.Annotations.Add(new Microsoft.AnalysisServices.Annotation("cube_type", "MSC"));

                this.amoCube.EstimatedRows = this.comCube.EstimatedRows;

                // Cancellation is checked between phases and before each numeric attribute, so a
                // cancelled build can leave a partly defined cube.
                if (OLAPControl.CommandStatus == "eCmdCancelling")
                    return;

                create_dimensions();

                #region create measure
                this.fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUB_MEASURE_PL);
                this.add_measure("Cost", "Cost", true, "Currency");
                this.add_measure("Revenue_I", "Revenue", false, "Currency");
                this.add_measure("OutputQty_I", "OutputQuantity", false, "Standard");
                this.add_measure("SoldQty_I", "SoldQuantity", false, "Standard");
                if (!this.com_cube.IsMSCCube)
                    this.add_measure("TotalDriverQuantity_I", "TotalDriverQuantity_I", false, "Standard");
                else
                    this.add_measure("TotalDriverQuantity_I", "TotalDriverQuantity", false, "Standard");

                // The four stage-scoped measures take their values from the last stage, so Stages
                // must not be empty.
                string lastStageName = this.comCube.Stages[this.comCube.Stages.Count - 1].Name;
                this.add_calculated_measure("Revenue", "Currency", "[Measures].[Revenue_I]", lastStageName);
                this.add_calculated_measure("OutputQuantity", "Standard", "[Measures].[OutputQty_I]", lastStageName);
                this.add_calculated_measure("SoldQuantity", "Standard", "[Measures].[SoldQty_I]", lastStageName);
                this.add_calculated_measure("TotalDriverQuantity", "Standard", "[Measures].[TotalDriverQuantity_I]", lastStageName);
                // Profit refers to the calculated Revenue, so it must be added after Revenue.
                this.add_calculated_measure("Profit", "Currency", "([Measures].[Revenue] - [Measures].[Cost])", null);
                this.add_calculated_measure("UnitCost", "Currency", OLAPControl.UnitFormula("Cost", "OutputQuantity"), null);
                this.add_calculated_measure("UnitProfit", "Currency", OLAPControl.UnitFormula("Profit", "OutputQuantity"), null);
                this.add_calculated_measure("UnitRevenue", "Currency", OLAPControl.UnitFormula("Revenue", "OutputQuantity"), null);
                // The rates divide by the raw measure TotalDriverQuantity_I, while the unit
                // measures divide by the calculated OutputQuantity.
                this.add_calculated_measure("DriverRate", "Currency", OLAPControl.UnitFormula("Cost", "TotalDriverQuantity_I"), null);
                this.add_calculated_measure("RevenueRate", "Currency", OLAPControl.UnitFormula("Revenue", "TotalDriverQuantity_I"), null);
                this.add_calculated_measure("ProfitRate", "Currency", OLAPControl.UnitFormula("Profit", "TotalDriverQuantity_I"), null);

                if (OLAPControl.CommandStatus == "eCmdCancelling")
                    return;

                // now create numeric attributes
                this._parent.Log("create numeric attributes");
                foreach (XML.CubeCommand.NumericAttribute num_attrib in this.comCube.NumericAttributes)
                {
                    if (OLAPControl.CommandStatus == "eCmdCancelling")
                        return;

                    // since we must restrict their scope to a custom dimension, 
                    //"Attribute Name" is too generic so change it to a somewhat unique name "Attribute 42"
                    string attr_name = "Attribute" + num_attrib.Id;

                    string friendlyName = OLAPControl.XlateName(num_attrib.Name, OLAPControl.sInvalidDimChar);
                    // The raw measure is hidden behind an "_I" suffix, and the calculated member
                    // that users see takes the friendly name.
                    string measureName = friendlyName + "_I";

                    this.add_measure(measureName, attr_name, false, "Currency");

                    // now add a calculated member that would be scoped across all stages/levels this attributes defining dims
                    // since each attribute must be defined at least for one dimension, these dims are scanned 
                    this.add_calculated_measureMSC(friendlyName, "Currency", "[Measures].[" + measureName + "]", num_attrib.DefiningPrefixes);
                }

                // The cube role is added last, once all measures exist.
                add_cube_role();
                #endregion 
            }
        }
    }
}
