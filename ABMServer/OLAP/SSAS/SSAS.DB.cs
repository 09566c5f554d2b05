/*
 * Manages one Analysis Services database through AMO for a cube command. It creates or loads the
 * database with its data source, roles and permissions, builds cube wrappers and runs the staged
 * deploy-and-process pipeline, and also removes and renames cubes and edits role members. The
 * constructor that takes a command calls create_underlying_database, which runs
 * update_underlying_database; UpdateUnderlyingDatabase swaps in a new command the same way.
 * CreateCubes and Create71Cubes build wrappers, deploy, build aggregations, process dimensions,
 * then process cubes, and they poll OLAPControl.CommandStatus to stop early. Per-context outcomes
 * go into cubeStatuses through SetCubeContextStatus, and wrapper progress flows through
 * c_OnReportProgress into _percentage and OnReportProgress.
 */
using Microsoft.AnalysisServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.XPath;
using SAS.Shared;
using ABMServer.XML.CubeCommand;
using ABMServer.XML.SolutionLookup;
using ABMServer.Common.Algorithms;

namespace ABMServer.OLAP.SSAS
{
    public class DB
    {
        private const string OE_CRYPTO_KEY = "CRYPTO_KEY_PLACEHOLDER";

        /// <summary>
        /// Highest progress percentage seen so far. c_OnReportProgress only ever raises it, the
        /// processing phases add their range to it, and the deploy message starts one point above
        /// it.
        /// </summary>
        private int _percentage = 0;
        private Server _parent = null;
        /// <summary>
        /// AMO database object. update_underlying_database re-reads it from the server, so the
        /// reference can change after construction.
        /// </summary>
        private Database _amoDB = null;
        /// <summary>
        /// Cube wrappers keyed by InternalCubeName, created on first access through abmCubes.
        /// </summary>
        private Dictionary<string, Cube> _cubes = null;
        /// <summary>
        /// Command that drives creation. It is null after the Database constructor, so in that case
        /// UpdateUnderlyingDatabase must run before CreateCubes, Create71Cubes or SetupDataView,
        /// which all read it.
        /// </summary>
        private ABMServer.XML.CubeCommand.CubeCommand _cube_command = null;
        private string _name;
        public event EventHandler<ReportProgressArgs> OnReportProgress;
        /// <summary>
        /// Status and exception per cube, period and scenario. SetCubeContextStatus fills it, and
        /// HasException reads it back so later phases can skip cubes that already failed.
        /// </summary>
        Helpers.CubeContextStatuses cubeStatuses = new Helpers.CubeContextStatuses();

        /// <summary>
        /// Takes the database name from the command's InternalName, then finds or creates that
        /// database on the server, so construction already talks to the server.
        /// </summary>
        public DB(ABMServer.XML.CubeCommand.CubeCommand cube_command, Server server)
        {
            this._parent = server;
            this._cube_command = cube_command;
            this._name = cube_command.InternalName;
            this.create_underlying_database();
        }

        /// <summary>
        /// Wraps a database that is already loaded. No command is set and nothing is sent to the
        /// server.
        /// </summary>
        public DB(Database database, Server server)
        {
            this._parent = server;
            this._cube_command = null;
            this._amoDB = database;
            this._name = this._amoDB.Name;
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public Database amoDB
        {
            get { return this._amoDB; }
        }

        public Server Parent
        {
            get { return this._parent; }
        }

        public Dictionary<string, Cube> abmCubes
        {
            get
            {
                if (this._cubes == null)
                {
                    this._cubes = new Dictionary<string, Cube>();
                }
                return this._cubes;
            }
        }

        public void SetupDataView(Cube cube)
        {
            this.setup_dataview(cube);
        }

        /// <summary>
        /// Replaces the command and applies it again to the server database: it re-reads the
        /// database, then sets up the data source, roles and permissions.
        /// </summary>
        public void UpdateUnderlyingDatabase(ABMServer.XML.CubeCommand.CubeCommand cube_command)
        {
            this._cube_command = cube_command;
            this.update_underlying_database();
        }

        /// <summary>
        /// Takes a semicolon-separated list such as "A;B". Each entry is looked up with Cubes.Find,
        /// and entries that are not found are logged and skipped.
        /// </summary>
        public void DeleteCubes(string in_cubes)
        {
            bool need_update = false;
            ArrayList cubes = new ArrayList(in_cubes.Split(';'));
            foreach (string c in cubes)
            {
                Microsoft.AnalysisServices.Cube cube = this.amoDB.Cubes.Find(c);
                if (cube == null)
                {
                    this.Log("cube not found: " + c);
                    continue;
                }
                this.Log("drop cube: " + c);
                need_update = true;
                List<Microsoft.AnalysisServices.Dimension> userDimensions = new List<Microsoft.AnalysisServices.Dimension>();
                bool isMSCCube = false;
                // For cubes annotated with cube_type MSC, dimensions annotated as user are
                // collected before the cube is dropped, because they are read from the cube's own
                // dimension list. They are dropped right after their cube.
                Annotation cubeAnnotation = cube.Annotations.Find("cube_type");
                if (cubeAnnotation != null && cubeAnnotation.Value.Value == "MSC")
                {
                    isMSCCube = true;
                }
                if (isMSCCube)
                {
                    foreach (CubeDimension cubeDimension in cube.Dimensions)
                    {
                        Microsoft.AnalysisServices.Dimension dimension = cubeDimension.Dimension;
                        Annotation dimensionAnnotation = dimension.Annotations.Find("dimension_type");
                        if (dimensionAnnotation != null && dimensionAnnotation.Value.Value == "user")
                        {
                            userDimensions.Add(dimension);
                        }
                    }
                }

                // Drops the cube on the server while ignoring failures, then removes it from the
                // local collection with cleanup.
                this.amoDB.Cubes[c].Drop(DropOptions.IgnoreFailures);
                this.amoDB.Cubes.Remove(c, true);

                foreach (Microsoft.AnalysisServices.Dimension dimension in userDimensions)
                {
                    this.Log("drop dimension: " + dimension.Name);
                    dimension.Drop(DropOptions.IgnoreFailures);
                }
            }
            // A single database Update at the end, and only when at least one listed cube was
            // found.
            if (need_update)
            {
                this.amoDB.Update();
            }
        }

        /// <summary>
        /// Drops everything in dependency order: cubes, then dimensions, then data source views,
        /// then data sources. IDs are copied into a list first, so each drop loop walks a fixed
        /// snapshot and not the collection it changes. Any exception is logged and rethrown.
        /// </summary>
        public void DeleteAllCubes()
        {
            try
            {
                ArrayList ids = new ArrayList();
                foreach (Microsoft.AnalysisServices.Cube cube in this.amoDB.Cubes)
                {
                    ids.Add(cube.ID);
                }
                foreach (string id in ids)
                {
                    this.amoDB.Cubes[id].Drop(DropOptions.IgnoreFailures);
                }
                ids.Clear();
                foreach (Microsoft.AnalysisServices.Dimension dimension in this.amoDB.Dimensions)
                {
                    ids.Add(dimension.ID);
                }
                foreach (string id in ids)
                {
                    this.amoDB.Dimensions[id].Drop(DropOptions.IgnoreFailures);
                }
                ids.Clear();
                foreach (DataSourceView dsv in this.amoDB.DataSourceViews)
                {
                    ids.Add(dsv.ID);
                }
                foreach (string id in ids)
                {
                    this.amoDB.DataSourceViews[id].Drop(DropOptions.IgnoreFailures);
                }
                ids.Clear();
                foreach (DataSource ds in this.amoDB.DataSources)
                {
                    ids.Add(ds.ID);
                }
                foreach (string id in ids)
                {
                    this.amoDB.DataSources[id].Drop(DropOptions.IgnoreFailures);
                }
                ids.Clear();
                this.amoDB.Update();
            }
            catch (Exception e)
            {
                this.Log("DeleteAllCubes err: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Runs in phases: build and Create the wrappers, deploy the database when needed, build
        /// aggregations, process dimensions, then process each context's partition. A failure in
        /// any phase marks the cube's contexts eNotInCube, and later phases skip that cube through
        /// HasException. A cancel request seen between phases returns at once; inside a loop it
        /// breaks the loop or returns.
        /// </summary>
        public void CreateCubes()
        {
            int percent_range = 0;
            int percent_boost = 0;
            int i = 0;
            int item_count = 0;
            List<Cube> to_process = new List<Cube>();
            bool skip_processing = false;
            foreach (ABMServer.XML.CubeCommand.Cube cmd_cube in this._cube_command.Cubes)
            {
                if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                // Only command cubes whose Output is "cube", in any letter case, are built. An
                // existing wrapper with the same InternalCubeName is removed first, so the new
                // wrapper replaces it.
                if ("cube" == cmd_cube.Output.ToLower())
                {
                    Cube cube;
                    if (this.abmCubes.TryGetValue(cmd_cube.InternalCubeName, out cube))
                    {
                        cube.Remove();
                        this.abmCubes.Remove(cmd_cube.InternalCubeName);
                    }
                    cube = this.create_cube_object(cmd_cube);
                    // Wrapper progress passes through c_OnReportProgress, which scales adjusted
                    // percentages by the number of command cubes.
                    cube.OnReportProgress += new EventHandler<ReportProgressArgs>(this.c_OnReportProgress);
                    this.abmCubes[cmd_cube.InternalCubeName] = cube;
                    try
                    {
                        cube.Create();
                        to_process.Add(cube);
                    }
                    catch (Exception ex)
                    {
                        // A failed Create leaves the wrapper in abmCubes but out of to_process.
                        // Every context of the whole command is then marked eNotInCube for that
                        // cube.
                        foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                        {
                            SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                        }
                    }
                    // One cube with doNotProcessCube set turns off dimension and cube processing
                    // for every cube in this run. Deploy and aggregations still happen.
                    if (cmd_cube.doNotProcessCube)
                    {
                        skip_processing = true;
                    }
                }
            }
            // A cancel request after the build loop stops before anything is deployed.
            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }

            this.Log("deploy changes to database");
            this.c_OnReportProgress(null, new ReportProgressArgs(this._percentage + 1,
                string.Format("{0} {1}", _parent.Parent.Operation.createCubesArgs.I_ALGO_SAVE_DATA, this.Name), false));
            // Deploys only if some cube without a recorded error needs its structure processed or
            // a partition updated. The first such cube ends the search.
            bool need_update = false;
            foreach (Cube cube in to_process)
            {
                if (!cubeStatuses.HasException(cube.comCube.ItemId, 0, 0))
                {
                    if (cube.getProcessStructure() || cube.getPartitionUpdate())
                    {
                        need_update = true;
                        break;
                    }
                }
            }
            if (need_update)
            {
                // ExpandFull sends the full object tree, and AlterDependents also alters the
                // objects that depend on the changed ones.
                this._amoDB.Update(UpdateOptions.ExpandFull | UpdateOptions.AlterDependents);
            }
            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }
            foreach (Cube cube in to_process)
            {
                try
                {
                    if (cubeStatuses.HasException(cube.comCube.ItemId, 0, 0))
                    {
                        continue;
                    }
                    if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                    // Aggregations are rebuilt only for cubes whose structure is being processed.
                    if (cube.getProcessStructure())
                    {
                        cube.create_aggregations();
                    }
                }
                catch (Exception ex)
                {
                    foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                    {
                        SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                    }
                }
            }
            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }
            {
                List<CubeDimension> processed_dimensions = new List<CubeDimension>();

                //calculate dimension processing percentages
                percent_range = 60;
                // The dimension phase maps onto 30 to 90 percent. Each CalcPercentage call
                // advances one item out of the total dimension count across all cubes; for
                // example, three dimensions report 50, 70 and 90.
                percent_boost = 30;
                i = 0;
                item_count = 0;
                foreach (Cube cube in to_process)
                {
                    item_count += cube.amoCube.Dimensions.Count;
                }
                foreach (Cube cube in to_process)
                {
                    if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                    if (skip_processing)
                    {
                        this.DebugLog("skipping processing dimensions for cube: " + cube.com_cube.Name);
                        continue;
                    }
                    foreach (CubeDimension cube_dimension in cube.amoCube.Dimensions)
                    {
                        try
                        {
                            if (cubeStatuses.HasException(cube.comCube.ItemId, 0, 0))
                            {
                                continue;
                            }
                            if (processed_dimensions.Contains(cube_dimension))
                            {
                                this.DebugLog("skipping already processed dimension: " + cube_dimension.Name);
                                continue;
                            }
                            this.c_OnReportProgress(null, new ReportProgressArgs(
                                CalcPercentage(percent_boost, percent_range, ref i, item_count),
                                string.Format("{0} {1}", _parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_PROCESSING_DIMENSION, cube_dimension.Name)));
                            // Each dimension is fully reprocessed. A failure marks the owning
                            // cube's contexts and moves on to the next dimension.
                            cube_dimension.Dimension.Process(ProcessType.ProcessFull);
                            // A cancel request after a dimension finishes ends the whole method.
                            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }
                        }
                        catch (Exception ex)
                        {
                            foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                            {
                                SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                            }
                        }
                    }
                }

                //calculate cube processing percentages
                this._percentage += percent_range;
                // The cube phase maps onto 90 to 100 percent, with one step per context. With 4
                // contexts, the first step is 90 + Convert.ToInt32(2.5) = 92, because
                // Convert.ToInt32 rounds halves to even.
                percent_range = 10;
                percent_boost = 90;
                i = 0;
                item_count = 0;
                // Cube progress is reported once per context, not once per cube.
                foreach (Cube cube in to_process)
                {
                    item_count += cube.com_cube.Contexts.Count;
                }
                foreach (Cube cube in to_process)
                {
                    if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                    try
                    {
                        if (skip_processing)
                        {
                            this.DebugLog("skipping processing cube: " + cube.com_cube.Name);
                            continue;
                        }
                        foreach (ABMServer.XML.CubeCommand.Context context in cube.com_cube.Contexts)
                        {
                            try
                            {
                                if (cubeStatuses.HasException(cube.comCube.ItemId, context.PeriodId, context.ScenarioId))
                                {
                                    continue;
                                }
                                // The partition name is the cube name, period ID and scenario ID
                                // run together; cube Cost with period 3 and scenario 12 gives
                                // Cost312.
                                string partition_name = cube.Name + context.PeriodId + context.ScenarioId;
                                var partition = cube.measureGroup.Partitions.Find(partition_name);
                                if (partition != null)
                                {
                                    // A partition is reprocessed when the structure changed or the
                                    // context is not Clean; otherwise it is left as is.
                                    if (cube.getProcessStructure() || context.Status != ABMServer.XML.CubeCommand.Context.ContextStatus.Clean)
                                    {
                                        this.c_OnReportProgress(null, new ReportProgressArgs(
                                            CalcPercentage(percent_boost, percent_range, ref i, item_count),
                                            string.Format("{0} {1}", _parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_PROCESSING_CUBE, cube.Name),
                                            false));
                                        this.DebugLog("processing cube: " + cube.Name);

                                        partition.Process(ProcessType.ProcessFull);
                                    }
                                }
                                // The context is marked eClean even when no partition of that name
                                // exists or no processing was needed.
                                SetCubeContextStatus(cube.comCube.ItemId, context.PeriodId, context.ScenarioId,
                                    Helpers.ECubeStatus.eClean, null);
                            }
                            catch (Exception ex)
                            {
                                SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId,
                                    Helpers.ECubeStatus.eNotInCube, ex);
                            }
                        }
                        // After its partitions, the whole cube gets ProcessDefault and is sent
                        // with a cube Update and then a database Update. A failure here marks
                        // every command context for this cube eNotInCube, including those just
                        // marked clean.
                        cube.amoCube.Process(ProcessType.ProcessDefault);

                        cube.amoCube.Update();
                        this._amoDB.Update();
                    }
                    catch (Exception ex)
                    {
                        foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                        {
                            SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same phase layout as CreateCubes, with these differences: the database is always
        /// deployed, every created cube gets aggregations, dimensions use ProcessUpdate and are not
        /// skipped for cubes with errors, and each cube is processed whole with ProcessFull and not
        /// per partition.
        /// </summary>
        public void Create71Cubes()
        {
            int percent_range = 0;
            int percent_boost = 0;
            int i = 0;
            int item_count = 0;
            List<Cube> to_process = new List<Cube>();
            bool skip_processing = false;
            foreach (ABMServer.XML.CubeCommand.Cube cmd_cube in this._cube_command.Cubes)
            {
                if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                if ("cube" == cmd_cube.Output.ToLower())
                {
                    Cube cube;
                    if (this.abmCubes.TryGetValue(cmd_cube.InternalCubeName, out cube))
                    {
                        cube.Remove();
                        this.abmCubes.Remove(cmd_cube.InternalCubeName);
                    }
                    cube = this.create_cube_object(cmd_cube);
                    cube.OnReportProgress += new EventHandler<ReportProgressArgs>(this.c_OnReportProgress);
                    this.abmCubes[cmd_cube.InternalCubeName] = cube;
                    try
                    {
                        cube.Create();
                        to_process.Add(cube);
                    }
                    catch (Exception ex)
                    {
                        foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                        {
                            SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                        }
                    }
                    if (cmd_cube.doNotProcessCube)
                    {
                        skip_processing = true;
                    }
                }
            }
            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }

            this.Log("deploy changes to database");
            this.c_OnReportProgress(null, new ReportProgressArgs(this._percentage + 1,
                string.Format("{0} {1}", _parent.Parent.Operation.createCubesArgs.I_ALGO_SAVE_DATA, this.Name), false));
            // Unlike CreateCubes, this deploys without checking whether any cube needs structure
            // or partition changes.
            this._amoDB.Update(UpdateOptions.ExpandFull | UpdateOptions.AlterDependents);
            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }

            foreach (Cube cube in to_process)
            {
                try
                {
                    if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                    cube.create_aggregations();
                }
                catch (Exception ex)
                {
                    foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                    {
                        SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                    }
                }
            }
            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }
            {
                List<CubeDimension> processed_dimensions = new List<CubeDimension>();

                //calculate dimension processing percentages
                percent_range = 60;
                percent_boost = 30;
                i = 0;
                item_count = 0;
                foreach (Cube cube in to_process)
                {
                    item_count += cube.amoCube.Dimensions.Count;
                }
                foreach (Cube cube in to_process)
                {
                    if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                    if (skip_processing)
                    {
                        this.DebugLog("skipping processing dimensions for cube: " + cube.com_cube.Name);
                        continue;
                    }
                    foreach (CubeDimension cube_dimension in cube.amoCube.Dimensions)
                    {
                        try
                        {
                            if (processed_dimensions.Contains(cube_dimension))
                            {
                                this.DebugLog("skipping already processed dimension: " + cube_dimension.Name);
                                continue;
                            }
                            this.c_OnReportProgress(null, new ReportProgressArgs(
                                CalcPercentage(percent_boost, percent_range, ref i, item_count),
                                string.Format("{0} {1}", _parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_PROCESSING_DIMENSION, cube_dimension.Name)));
                            // Dimensions get ProcessUpdate here, where CreateCubes uses
                            // ProcessFull.
                            cube_dimension.Dimension.Process(ProcessType.ProcessUpdate);
                            if (OLAPControl.CommandStatus == "eCmdCancelling") { return; }
                        }
                        catch (Exception ex)
                        {
                            foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                            {
                                SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                            }
                        }
                    }
                }

                //calculate cube processing percentages
                this._percentage += percent_range;
                percent_range = 10;
                percent_boost = 90;
                i = 0;
                // Progress here steps once per cube, so item_count is the cube count.
                item_count = to_process.Count;
                foreach (Cube cube in to_process)
                {
                    if (OLAPControl.CommandStatus == "eCmdCancelling") { break; }
                    try
                    {
                        if (skip_processing)
                        {
                            this.DebugLog("skipping processing cube: " + cube.com_cube.Name);
                            continue;
                        }
                        try
                        {
                            this.c_OnReportProgress(null, new ReportProgressArgs(

                            CalcPercentage(percent_boost, percent_range, ref i, item_count),
                                string.Format("{0} {1}", _parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_PROCESSING_CUBE, cube.Name),
                                false));
                            this.DebugLog("processing cube: " + cube.Name);
                            cube.amoCube.Process(ProcessType.ProcessFull);

                            // Success marks every context of the cube eClean. A failure in the
                            // progress report or in processing marks them all eNotInCube.
                            foreach (ABMServer.XML.CubeCommand.Context context in cube.com_cube.Contexts)
                            {
                                SetCubeContextStatus(cube.comCube.ItemId, context.PeriodId, context.ScenarioId,
                                    Helpers.ECubeStatus.eClean, null);
                            }
                        }
                        catch (Exception ex)
                        {
                            foreach (ABMServer.XML.CubeCommand.Context context in cube.com_cube.Contexts)
                            {
                                SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId,
                                    Helpers.ECubeStatus.eNotInCube, ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        foreach (ABMServer.XML.CubeCommand.Context context in this._cube_command.Contexts)
                        {
                            SetCubeContextStatus(cube.com_cube.ItemId, context.PeriodId, context.ScenarioId, Helpers.ECubeStatus.eNotInCube, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pre-increments current_item, then returns range_start plus current_item/total_items of
        /// range, rounded by Convert.ToInt32. Example with start 30, range 60 and total 4: the
        /// first call gives 30 + 15 = 45 and the fourth gives 90. Callers only call it inside loops
        /// over the items they counted, so total_items is at least one there.
        /// </summary>
        static private int CalcPercentage(int range_start, int range, ref int current_item, int total_items)
        {
            return range_start + System.Convert.ToInt32((++current_item * 1.0 / total_items) * range);
        }

        /// <summary>
        /// Splits cube_names on ';' and adds the same users string to each cube's role. A null list
        /// does nothing.
        /// </summary>
        public void AddUsers(string users, string cube_names)
        {
            if (cube_names == null) { return; }
            ArrayList cubes = new ArrayList(cube_names.Split(';'));
            foreach (string c in cubes)
            {
                this.add_user(users, c);
            }
        }

        /// <summary>
        /// Splits cube_names on ';' and removes the listed users from each cube's role. A null list
        /// does nothing.
        /// </summary>
        public void RemoveUsers(string users, string cube_names)
        {
            if (cube_names == null) { return; }
            ArrayList cubes = new ArrayList(cube_names.Split(';'));
            foreach (string c in cubes)
            {
                this.remove_user(users, c);
            }
        }

        /// <summary>
        /// Finds the cube with Cubes.Find(orgName), changes only its Name and sends it with Update.
        /// A null newName or an unknown cube leaves everything unchanged.
        /// </summary>
        public void RenameCube(string orgName, string newName)
        {
            if (newName == null) { return; }
            Microsoft.AnalysisServices.Cube cube = this.amoDB.Cubes.Find(orgName);
            if (cube == null)
            {
                this.Log("cube not found: " + orgName);
                return;
            }
            cube.Name = newName;
            cube.Update();
        }

        /// <summary>
        /// Returns 1 only when the cube's State is Processed. It returns 0 for a null name, an
        /// unknown cube and every other state.
        /// </summary>
        public int GetCubeState(string cubeName)
        {
            if (cubeName == null) { return 0; }
            Microsoft.AnalysisServices.Cube cube = this.amoDB.Cubes.Find(cubeName);
            if (cube == null)
            {
                this.Log("cube not found: " + cubeName);
                return 0;
            }
            AnalysisState state = cube.State;
            if (AnalysisState.Processed == state)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Joins the member names of the role found for cube_name with ';', so two members give
        /// "A;B". A null or unknown name gives an empty string, and null members or null names are
        /// left out.
        /// </summary>
        public string GetUsers(string cube_name)
        {
            if (cube_name == null) { return ""; }
            Role role = this._amoDB.Roles.Find(cube_name);
            if (role == null) { return ""; }
            string users = "";
            foreach (RoleMember member in role.Members)
            {
                if (member == null) { continue; }
                if (member.Name == null) { continue; }
                if (users != "")
                {
                    users += ";";
                }
                users += member.Name;
            }
            return users;
        }

        /// <summary>
        /// Prefixes the message with the database name before passing it to DebugLog.
        /// </summary>
        public void Log(string msg)
        {
            this.DebugLog(this.Name + " - " + msg);
        }

        /// <summary>
        /// If the database is not on the server, it is added with the name as both name and ID,
        /// annotated, described and deployed at once. In either case update_underlying_database
        /// then re-reads _amoDB and sets up the data source, roles and permissions.
        /// </summary>
        private void create_underlying_database()
        {
            this.DebugLog("create amo db");
            this._amoDB = this._parent._amoServer.Databases.Find(this._name);
            if (this._amoDB == null)
            {
                this._amoDB = this._parent._amoServer.Databases.Add(this._name, this._name);
                if (this._amoDB.Annotations.Find("Creator") == null)
                    this._amoDB.Annotations.Add(new Annotation("Creator", "Oros Enterprise"));

                if (this._amoDB.Annotations.Find("Date created") == null)
                    this._amoDB.Annotations.Add(new Annotation("Date created", DateTime.Today.ToString()));

                this._amoDB.Description = this._cube_command.Name + " Costing Model";
                this.Log("deploy new database " + this._name + " to the server");
                this._amoDB.Update(UpdateOptions.ExpandFull | UpdateOptions.AlterDependents);
            }
            this.update_underlying_database();
        }

        private void update_underlying_database()
        {
            this.DebugLog("update the amo db");
            // Re-reads the database from the server so _amoDB matches what is deployed. If it is
            // missing, create_underlying_database adds it, and that call runs this method in turn.
            this._amoDB = this._parent._amoServer.Databases.Find(this._name);
            if (this._amoDB == null)
            {
                this.create_underlying_database();
            }
            // Removing the old Date modified annotation first keeps a single entry under that key.
            Annotation modified = this.amoDB.Annotations.Find("Date modified");
            if (modified != null)
            {
                this.amoDB.Annotations.Remove(modified);
            }
            this.amoDB.Annotations.Add(new Annotation("Date modified", DateTime.Today.ToString()));

            this.setup_datasource();

            // Each command cube gets a role and a database permission whose ID and name are the
            // cube name, each created only if missing. These additions are made on the local
            // objects and are not sent to the server in this method.
            foreach (ABMServer.XML.CubeCommand.Cube cubedef in this._cube_command.Cubes)
            {
                Role role = this._amoDB.Roles.Find(cubedef.Name);
                if (role == null)
                {
                    role = new Role(cubedef.Name, cubedef.Name);
                    this._amoDB.Roles.Add(role);
                }

                DatabasePermission perm = this._amoDB.DatabasePermissions.Find(cubedef.Name);
                if (perm == null)
                {
                    perm = new DatabasePermission(cubedef.Name, cubedef.Name, cubedef.Name);
                    perm.Process = true;
                    perm.Read = ReadAccess.Allowed;
                    perm.ReadDefinition = ReadDefinitionAccess.Allowed;
                    this._amoDB.DatabasePermissions.Add(perm);
                }
            }
        }

        private void setup_datasource()
        {
            this.DebugLog("setup the amo datasource in the db");
            // The data source has a fixed name and ID, and setup_dataview uses the same string as
            // the view's DataSourceID.
            DataSource datasource = this._amoDB.DataSources.Find("Oros Enterprise Database");
            if (datasource == null)
            {
                datasource = this.amoDB.DataSources.Add("Oros Enterprise Database", "Oros Enterprise Database");
            }

            foreach (ABMServer.XML.CubeCommand.Cube cubedef in this._cube_command.Cubes)
            {
                // Each cube's role gets its own permission on the data source.
                DataSourcePermission perm = datasource.DataSourcePermissions.FindByRole(cubedef.Name);
                if (perm == null)
                {
                    perm = new DataSourcePermission(cubedef.Name, cubedef.Name, cubedef.Name);
                    perm.Process = true;
                    perm.Read = ReadAccess.Allowed;
                    perm.ReadDefinition = ReadDefinitionAccess.Allowed;
                    datasource.DataSourcePermissions.Add(perm);
                }
            }

            // The connection string is assigned only when it differs from the command's
            // ModelConnectionString.
            if (datasource.ConnectionString != this._cube_command.ModelConnectionString)
            {
                datasource.ConnectionString = this._cube_command.ModelConnectionString;
            }
            this.DebugLog("done.");
        }

        /// <summary>
        /// Finds or adds a data source view named ABMDSV plus the cube name, bound to the fixed
        /// data source and starting with an empty DataSet schema in the current culture. The parent
        /// then adds the fact table, and each dimension of each stage adds its table under its
        /// qualified alias, plus a relation from the fact column to the dimension column.
        /// </summary>
        private void setup_dataview(Cube cube)
        {
            this.DebugLog("setup the amo dataview in the db for the specific cube");
            this.DebugLog("dsv cube : " + cube.Name);
            string dsv_name = "ABMDSV" + cube.Name;

            DataSourceView dsv = this.amoDB.DataSourceViews.Find(dsv_name);
            if (dsv == null)
            {
                dsv = this.amoDB.DataSourceViews.Add(dsv_name, dsv_name);
                dsv.DataSourceID = "Oros Enterprise Database";
                dsv.Schema = new DataSet();
                dsv.Schema.Locale = System.Globalization.CultureInfo.CurrentCulture;
            }
            _parent.Parent.AddFactTable(dsv, cube.com_cube, this._cube_command);

            foreach (ABMServer.XML.CubeCommand.Stage stage in cube.com_cube.Stages)
            {
                foreach (ABMServer.XML.CubeCommand.Dimension dim in stage.Dimensions)
                {
                    string fact_table = cube.com_cube.PublicView;
                    string fact_column = dim.FactTableField;
                    string dimension_table = dim.DimensionTable;
                    string dimension_column = dim.DimensionTableField;

                    // The alias, fact table and dimension table names pass through
                    // OLAPControl.XlateSpace before use; the fact and dimension column names are
                    // passed unchanged.
                    string qualified_dimension_table_alias = OLAPControl.XlateSpace(dim.QualifiedAlias);
                    fact_table = OLAPControl.XlateSpace(fact_table);
                    dimension_table = OLAPControl.XlateSpace(dimension_table);
                    this.DebugLog("dsv dimension: " + qualified_dimension_table_alias + " (" + dimension_table + ")");
                    _parent.Parent.AddTable(dsv, dimension_table, qualified_dimension_table_alias, dim.IsBuiltin);
                    _parent.Parent.AddRelation(dsv, fact_table, fact_column,
                        qualified_dimension_table_alias, dimension_column);
                }
            }
            this.DebugLog("done.");
        }

        /// <summary>
        /// Picks the wrapper class from the command cube's Type (MSC, SSC or RC). It then joins
        /// every ModelUsers entry with ';' and adds them all to the role named after the new
        /// wrapper.
        /// </summary>
        private Cube create_cube_object(ABMServer.XML.CubeCommand.Cube cube)
        {
            this.DebugLog("create an amo cube object: " + cube.Name);
            Cube result = null;
            switch (cube.Type)
            {
                case "MSC":
                    result = new MSC(cube, this);
                    break;
                case "SSC":
                    result = new SSC(cube, this);
                    break;
                case "RC":
                    result = new RC(cube, this);
                    break;
            }
            string users = "";
            foreach (string user in this._cube_command.ModelUsers)
            {
                if (0 < users.Length)
                {
                    users += ";";
                }
                users += user;
            }
            this.add_user(users, result.Name);
            return result;
        }

        /// <summary>
        /// Removes role members whose names match any listed user, ignoring case. Matches are
        /// collected first and removed after the loop, so Members is not changed while it is being
        /// enumerated. The role is then sent with Update, and an unknown role does nothing.
        /// </summary>
        private void remove_user(string users, string cube_name)
        {
            Role role = this._amoDB.Roles.Find(cube_name);
            if (role == null) { return; }
            ArrayList rmvmembers = new ArrayList();
            ArrayList members = new ArrayList(users.Split(';'));
            foreach (RoleMember member in role.Members)
            {
                if (member == null) { continue; }
                if (member.Name == null) { continue; }
                foreach (string user in members)
                {
                    if (user.ToLower() == member.Name.ToLower())
                    {
                        rmvmembers.Add(member);
                        break;
                    }
                }
            }
            foreach (RoleMember member in rmvmembers)
            {
                role.Members.Remove(member);
            }
            role.Update();
        }

        /// <summary>
        /// Finds the role by name or adds it, then adds only those listed users that are not
        /// already members, ignoring case. Each new member is sent with its own role Update, so a
        /// rejected user is logged, reported as an error message and removed locally without
        /// stopping the others.
        /// </summary>
        private void add_user(string users, string cube_name)
        {
            this.Log(String.Format("add_user {0} to cube role {1}", users, cube_name));
            Role role;
            if (this.amoDB.Roles.ContainsName(cube_name))
            {
                role = this._amoDB.Roles[cube_name];
            }
            else
            {
                role = this._amoDB.Roles.Add(cube_name, cube_name);
            }
            ArrayList users1 = new ArrayList(users.Split(';'));
            // Two copies of the list: users1 is walked while matches are removed from users2, so
            // the list being enumerated never changes.
            ArrayList users2 = new ArrayList(users.Split(';'));
            foreach (RoleMember member in role.Members)
            {
                if (member == null) { continue; }
                if (member.Name == null) { continue; }
                foreach (string user in users1)
                {
                    if (user.ToLower() == member.Name.ToLower())
                    {
                        users2.Remove(user);
                        break;
                    }
                }
            }
            foreach (string user in users2)
            {
                int index = 0;
                string u = user;
                try
                {
                    RoleMember member = new RoleMember(u);
                    index = role.Members.Add(member);
                    role.Update();
                }
                catch (Exception)
                {
                    string msg = String.Format(_parent.Parent.Operation.createCubesArgs.E_CUBE_BADUSER, u, cube_name);
                    this.Log(msg);
                    _parent.Parent.CubeMessageHandler.AddErrorMessageEntry(0,
                        _parent.Parent.Operation.createCubesArgs.E_CUBE_BADUSER_CATEGORY, msg);
                    role.Members.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Rescales and forwards progress. When AdjustPercentage is set, the value is divided by
        /// the number of command cubes; 50 with 4 cubes gives 12.5, which Convert.ToInt32 rounds to
        /// 12. _percentage only rises, but the value is forwarded even when it is lower. With no
        /// subscribers, nothing is recorded.
        /// </summary>
        private void c_OnReportProgress(object sender, ReportProgressArgs e)
        {
            if (this.OnReportProgress == null) { return; }
            double percent = e.Percent;
            if (e.AdjustPercentage)
            {
                percent = (percent / this._cube_command.Cubes.Count);
            }
            int per = System.Convert.ToInt32(percent);
            if (per > this._percentage)
            {
                this._percentage = per;
            }
            this.OnReportProgress(this, new ReportProgressArgs(per, e.Message));
        }
        /// <summary>
        /// All logging goes to the ABMOperation log of the parent server's parent.
        /// </summary>
        private void DebugLog(string message)
        {
            _parent.Parent.ABMOperation.Log(message);
        }
        /// <summary>
        /// Logs the change, then records it. perId and scId identify the context, and ex is stored
        /// with the status; callers pass null on success.
        /// </summary>
        public void SetCubeContextStatus(int cubeID, int perId, int scId, Helpers.ECubeStatus status, Exception ex)
        {
            DebugLog(String.Format("Set status (p:{0}s:{1}i:{2}) => {3} (message: {4})", perId, scId, cubeID, status, ex));
            cubeStatuses.SetStatus(cubeID, perId, scId, status, ex);
        }
        /// <summary>
        /// Returns the status collection filled during processing, so callers can read the
        /// per-context results.
        /// </summary>
        public Helpers.CubeContextStatuses getCubeContextStatusMap()
        {
            return cubeStatuses;
        }
    }
}
