/*
 * Defines two cube builders, RC and SSC, which extend Cube and override Create to build an
 * Analysis Services cube from a command description (comCube) into an AMO cube (amoCube). Create
 * first reports progress and calls one of two base create routines, chosen by an edition check.
 * Only when getProcessStructure() is true does it go on to tag the cube, create dimensions, add
 * fixed stored and calculated measures, add one measure pair per numeric attribute, and finally
 * add the cube role. Between phases it polls OLAPControl.CommandStatus and returns early on
 * cancellation, so a cancelled cube can be left partly built. SSC follows the same sequence as RC,
 * differing in its progress code, its annotation value and one extra stored measure.
 */
using System;
using System.IO;
using Microsoft.AnalysisServices;

namespace ABMServer.OLAP.SSAS
{
    /// <summary>
    /// Cube variant whose annotation is tagged "RC"; all of its behaviour beyond the base class is
    /// in Create.
    /// </summary>
    public class RC : Cube
    {
        public RC() : base()
        {
        }

        /// <summary>
        /// Both overloads pass their arguments straight to the base constructor: one takes an
        /// existing AMO cube, the other a command description.
        /// </summary>
        public RC(Microsoft.AnalysisServices.Cube cube, DB db)
            : base(cube, db)
        {
        }

        public RC(ABMServer.XML.CubeCommand.Cube cube, DB db)
            : base(cube, db)
        {
        }

        /// <summary>
        /// Fixed measures come before numeric-attribute measures, and the cube role is added last,
        /// after every measure.
        /// </summary>
        public override void Create()
        {
            fire_progress(this.Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_RC_CUBE);

            // IsEdition_EntORDev returns an int; 1 selects base.Create, and any other value
            // selects Create71Cube.
            if (Parent.Parent.Parent.IsEdition_EntORDev() == 1)
                base.Create(); // Create Cube using base's
            else
                base.Create71Cube(); // Create Cube using base 7.1's

            // When false, nothing below runs, so the cube gets only what the base create routine
            // built. Inside, the Find check keeps a second "cube_type" annotation from being added
            // when one is already present.
            if (getProcessStructure())
            {
                //
                // add Annotations
                // 
                if (this.amoCube.Annotations.Find("cube_type") == null)
                    this.amoCube.Annotations.Add(new Microsoft.AnalysisServices.Annotation("cube_type", "RC"));

                this.amoCube.EstimatedRows = this.comCube.EstimatedRows;//@8.0.1020

                // The status is matched as an exact string; on return the cube keeps its
                // annotation and row estimate but gets no dimensions or measures, and nothing here
                // rolls those back.
                if (OLAPControl.CommandStatus == "eCmdCancelling")
                    return;

                // abort if eCmdCancelling

                //
                // Create Dimensions
                //
                create_dimensions();

                //
                // Measures
                //
                fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUB_MEASURE_PL);
                // Cost is the only measure in this list passed true as the third argument; each
                // stored measure ending in _I gets a calculated counterpart without the suffix
                // below.
                add_measure("Cost", "Cost", true, "Currency");
                add_measure("Revenue_I", "Revenue_I", false, "Currency");
                add_measure("OutputQuantity_I", "OutputQuantity_I", false, "Standard");
                add_measure("SoldQuantity_I", "SoldQuantity_I", false, "Standard");
                add_measure("TotalDriverQuantity_I", "TotalDriverQuantity_I", false, "Standard");
                // Calculated: Revenue; OutputQuantity; SoldQuantity; TotalDriverQuantity
                add_calculated_measure("Revenue", "Currency", "[Measures].[Revenue_I]", OLAPControl.sDst.Trim());
                // These pass-through calculated measures take the trimmed OLAPControl.sDst as
                // their last argument, while the derived measures further down pass null.
                add_calculated_measure("OutputQuantity", "Standard", "[Measures].[OutputQuantity_I]", OLAPControl.sDst.Trim());
                add_calculated_measure("SoldQuantity", "Standard", "[Measures].[SoldQuantity_I]", OLAPControl.sDst.Trim());
                add_calculated_measure("TotalDriverQuantity", "Standard", "[Measures].[TotalDriverQuantity_I]", OLAPControl.sDst.Trim());
                // Calculated: Profit; UnitCost; UnitCostSold; UnitProfit; UnitProfitSold; UnitRevenue; UnitRevenueSold; DriverRate; RevenueRate; ProfitRate
                add_calculated_measure("Profit", "Currency", "[Measures].[Revenue] - [Measures].[Cost]", null);
                // IIF returns 0 when the divisor is 0 instead of dividing; for example Cost 500
                // with OutputQuantity 20 gives UnitCost 25, and OutputQuantity 0 gives 0.
                add_calculated_measure("UnitCost", "Currency", "IIF( [Measures].[OutputQuantity]=0, 0, [Measures].[Cost] / [Measures].[OutputQuantity])", null);
                add_calculated_measure("UnitCostSold", "Currency", "IIF( [Measures].[SoldQuantity]=0, 0, [Measures].[Cost] / [Measures].[SoldQuantity])", null);
                // UnitProfit and UnitProfitSold divide [Measures].[Profit], which is itself the
                // calculated Revenue minus Cost defined above.
                add_calculated_measure("UnitProfit", "Currency", "IIF( [Measures].[OutputQuantity]=0, 0, [Measures].[Profit] / [Measures].[OutputQuantity])", null);
                add_calculated_measure("UnitProfitSold", "Currency", "IIF( [Measures].[SoldQuantity]=0, 0, [Measures].[Profit] / [Measures].[SoldQuantity])", null);
                add_calculated_measure("UnitRevenue", "Currency", "IIF( [Measures].[OutputQuantity]=0, 0, [Measures].[Revenue] / [Measures].[OutputQuantity])", null);
                add_calculated_measure("UnitRevenueSold", "Currency", "IIF( [Measures].[SoldQuantity]=0, 0, [Measures].[Revenue] / [Measures].[SoldQuantity])", null);
                // The rate formulas are built by OLAPControl.UnitFormula from a measure name and
                // the raw TotalDriverQuantity_I, not from the calculated TotalDriverQuantity.
                add_calculated_measure("DriverRate", "Currency", OLAPControl.UnitFormula("Cost", "TotalDriverQuantity_I") , null);
                add_calculated_measure("RevenueRate", "Currency", OLAPControl.UnitFormula("Revenue", "TotalDriverQuantity_I"), null);
                add_calculated_measure("ProfitRate", "Currency", OLAPControl.UnitFormula("Profit", "TotalDriverQuantity_I"), null);

                // A cancel here leaves the fixed measures in place but skips the numeric
                // attributes and the cube role.
                if (OLAPControl.CommandStatus == "eCmdCancelling")
                    return;
                // abort if eCmdCancelling

                //
                // Numeric Attributes
                // 
                _parent.Log("create numeric attributes");
                // Each numeric attribute adds one stored measure and one calculated measure, both
                // formatted as Currency.
                foreach (ABMServer.XML.CubeCommand.NumericAttribute na in this.comCube.NumericAttributes)
                {
                    // Checked on every pass, so a cancel mid-loop keeps the attributes already
                    // added and skips add_cube_role.
                    if (OLAPControl.CommandStatus == "eCmdCancelling") return; // abort if eCmdCancelling

                    // For example, Id 7 and a Name "Margin" left unchanged by XlateName give
                    // identifier "Attribute7", stored measure "Margin_I" and calculated measure
                    // "Margin".
                    string naIdentifier = "Attribute" + na.Id;
                    // The caption is na.Name passed through XlateName with
                    // OLAPControl.sInvalidDimChar, and both measure names are derived from it.
                    string naCaption = OLAPControl.XlateName(na.Name, OLAPControl.sInvalidDimChar);
                    string naName = naCaption + "_I";

                    add_measure(naName, naIdentifier, false, "Currency");
                    // As with the fixed measures, the calculated measure just points at its stored
                    // _I measure and takes the trimmed sDst.
                    add_calculated_measure(naCaption, "Currency", "[Measures].[" + naName + "]", OLAPControl.sDst.Trim());
                } // #foreach numeric attributes

                // add role members@7.1.4.5
                add_cube_role();
            } // #if getProcessStructure()
        }
    } // #class RC

    /// <summary>
    /// Cube variant tagged "SSC"; its Create matches RC except for the progress code, the
    /// annotation value and an extra DriverQuantityCalculated measure.
    /// </summary>
    public class SSC : Cube
    {
        public SSC() : base()
        {
        }

        public SSC(Microsoft.AnalysisServices.Cube cube, DB db)
            : base(cube, db)
        {
        }

        public SSC(ABMServer.XML.CubeCommand.Cube cube, DB db)
            : base(cube, db)
        {
        }

        /// <summary>
        /// The phases and cancellation points are the same as in RC.Create, so a change to one
        /// usually needs the same change in the other.
        /// </summary>
        public override void Create()
        {
            fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_SSC_CUBE);

            // As in RC, the int result 1 picks base.Create, and any other value picks
            // Create71Cube.
            if (Parent.Parent.Parent.IsEdition_EntORDev() == 1)
                base.Create(); // Create Cube using base's
            else
                base.Create71Cube(); // Create Cube using base 7.1's

            // When false, the cube keeps only what the base create routine built.
            if (getProcessStructure())
            {

                //
                // add Annotations
                // 
                if (this.amoCube.Annotations.Find("cube_type") == null)
                    this.amoCube.Annotations.Add(new Microsoft.AnalysisServices.Annotation("cube_type", "SSC"));

                this.amoCube.EstimatedRows = this.comCube.EstimatedRows;//@8.0.1020

                // On return the cube keeps its annotation and row estimate but gets no dimensions
                // or measures.
                if (OLAPControl.CommandStatus == "eCmdCancelling")
                    return; // abort if eCmdCancelling

                //
                // Create Dimensions
                //
                create_dimensions();

                //
                // Measures
                //
                fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUB_MEASURE_PL);
                add_measure("Cost", "Cost", true, "Currency");
                add_measure("Revenue_I", "Revenue_I", false, "Currency");
                add_measure("OutputQuantity_I", "OutputQuantity_I", false, "Standard");
                add_measure("SoldQuantity_I", "SoldQuantity_I", false, "Standard");
                // Added only in SSC and, like Cost, passed true as the third argument; it has no
                // calculated counterpart.
                add_measure("DriverQuantityCalculated", "DriverQuantityCalculated", true, "Standard");
                add_measure("TotalDriverQuantity_I", "TotalDriverQuantity_I", false, "Standard");
                // Calcualted: Revenue; OutputQuantity; SoldQuantity; TotalDriverQuantity
                add_calculated_measure("Revenue", "Currency", "[Measures].[Revenue_I]", OLAPControl.sDst.Trim());
                add_calculated_measure("OutputQuantity", "Standard", "[Measures].[OutputQuantity_I]", OLAPControl.sDst.Trim());
                add_calculated_measure("SoldQuantity", "Standard", "[Measures].[SoldQuantity_I]", OLAPControl.sDst.Trim());
                add_calculated_measure("TotalDriverQuantity", "Standard", "[Measures].[TotalDriverQuantity_I]", OLAPControl.sDst.Trim());
                // Calcualted: Profit; UnitCost; UnitCostSold; UnitProfit; UnitProfitSold; UnitRevenue; UnitRevenueSold; DriverRate; RevenueRate; ProfitRate
                add_calculated_measure("Profit", "Currency", "[Measures].[Revenue] - [Measures].[Cost]", null);
                add_calculated_measure("UnitCost", "Currency", "IIF( [Measures].[OutputQuantity]=0, 0, [Measures].[Cost] / [Measures].[OutputQuantity])", null);
                add_calculated_measure("UnitCostSold", "Currency", "IIF( [Measures].[SoldQuantity]=0, 0, [Measures].[Cost] / [Measures].[SoldQuantity])", null);
                add_calculated_measure("UnitProfit", "Currency", "IIF( [Measures].[OutputQuantity]=0, 0, [Measures].[Profit] / [Measures].[OutputQuantity])", null);
                add_calculated_measure("UnitProfitSold", "Currency", "IIF( [Measures].[SoldQuantity]=0, 0, [Measures].[Profit] / [Measures].[SoldQuantity])", null);
                add_calculated_measure("UnitRevenue", "Currency", "IIF( [Measures].[OutputQuantity]=0, 0, [Measures].[Revenue] / [Measures].[OutputQuantity])", null);
                add_calculated_measure("UnitRevenueSold", "Currency", "IIF( [Measures].[SoldQuantity]=0, 0, [Measures].[Revenue] / [Measures].[SoldQuantity])", null);
                // The rate formulas are the same as in RC: UnitFormula over the raw
                // TotalDriverQuantity_I.
                add_calculated_measure("DriverRate", "Currency", OLAPControl.UnitFormula("Cost", "TotalDriverQuantity_I"), null);
                add_calculated_measure("RevenueRate", "Currency", OLAPControl.UnitFormula("Revenue", "TotalDriverQuantity_I"), null);
                add_calculated_measure("ProfitRate", "Currency", OLAPControl.UnitFormula("Profit", "TotalDriverQuantity_I"), null);

                // A cancel here skips the numeric-attribute measures and the cube role.
                if (OLAPControl.CommandStatus == "eCmdCancelling")
                    return; // abort if eCmdCancelling

                //
                // Numeric Attributes
                // 
                _parent.Log("create numeric attributes");
                // Same per-attribute measure pair as in RC.
                foreach (ABMServer.XML.CubeCommand.NumericAttribute na in this.comCube.NumericAttributes)
                {
                    // A cancel mid-loop keeps the attributes already added and skips
                    // add_cube_role.
                    if (OLAPControl.CommandStatus == "eCmdCancelling") return; // abort if eCmdCancelling

                    string naIdentifier = "Attribute" + na.Id;
                    string naCaption = OLAPControl.XlateName(na.Name, OLAPControl.sInvalidDimChar);
                    string naName = naCaption + "_I";

                    add_measure(naName, naIdentifier, false, "Currency");
                    add_calculated_measure(naCaption, "Currency", "[Measures].[" + naName + "]", OLAPControl.sDst.Trim());
                } // #foreach numeric attributes

                // add role members@7.1.4.5
                add_cube_role();
            } // #if getProcessStructure()
        }
    } // #class SSC

} // #namespace ABMServer.OLAP.SSAS
