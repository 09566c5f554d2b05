using System;
using System.Collections;

using System.Collections.Generic;


using Microsoft.AnalysisServices;
using SAS.Shared;
using System.Runtime.InteropServices;
using ABMServer.OLAP.Helpers;
using ABMServer.OLAP.SSAS.Interfaces;
using amo = Microsoft.AnalysisServices;
using Context = ABMServer.XML.CubeCommand.Context;

namespace ABMServer.OLAP.SSAS
{
    /// <summary>
    /// OLAP Cube class
    /// <remarks>This class maps to the XML.CubeCommand.Cube class and contains the cube creation data</remarks>
    /// </summary>
    public class Cube
    {

        #region Fields

        /// <summary>
        /// Name of the cube
        /// </summary>
        private string _name;

        /// <summary>
        /// The cube represented by AMO
        /// </summary>
        private Microsoft.AnalysisServices.Cube _amoCube;

        /// <summary>
        /// The cube on disk (/ABM.???/...)
        /// </summary>
        private ABMServer.XML.CubeCommand.Cube _comCube;

        /// <summary>
        /// The database this cube is found within
        /// </summary>
        protected DB _parent;

        /// <summary>
        /// The measure group within _amoCube
        /// </summary>
        private MeasureGroup _measure_group;

        /// <summary>
        /// The data source view within the AMO database that is _parent.amoDB, 
        /// on which we base the cube.
        /// </summary>
        private DataSourceView _cube_dsv;
        #endregion

        #region Events

        /// <summary>
        /// Wrapper around re-fired events from children, namely dimensions
        /// </summary>
        public event EventHandler<ReportProgressArgs> OnReportProgress;

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public Cube() { }

        /// <summary>
        /// Constructor from an existing AMO cube
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="db"></param>
        public Cube(Microsoft.AnalysisServices.Cube cube, DB db)
        {
            this._parent = db;
            this._comCube = null;
            this._amoCube = cube;                  // assign cube from AMO
            this._cube_dsv = null;
            this._name = this._amoCube.Name;        // modeling name
            _created_dimensions = 0;
            _created_measures = 0;
            _created_calculated_measures = 0;
            _created_optimizations = 0;
        }

        /// <summary>
        /// standard constructor
        /// </summary>
        /// <param name="cube">The ABM model found in the XML for this cube</param>
        /// <param name="db">The SSAS DB wrapper for this cube</param>
        public Cube(ABMServer.XML.CubeCommand.Cube cube, DB db)
        {
            this._parent = db;
            this._comCube = cube;
            this._amoCube = null;
            this._cube_dsv = _parent.amoDB.DataSourceViews.Find("ABMDSV" + cube.Name);
            this._name = cube.InternalCubeName;        // modeling name
            _created_optimizations = 0;
            _created_dimensions = 0;
            _created_measures = 0;
            _created_calculated_measures = 0;

            /* NB: even if there are no measures, we make assume there are one or more (value of 1).
             * This is so that we can properly show progress.
             */
            _total_measures = this._comCube.NumericAttributes.Count;
            // Guarantees a non-zero divisor for the measure share in CalculateCubePercentage, so a
            // cube with no numeric attributes still reports progress instead of dividing by zero.
            if (_total_measures <= 0)
                _total_measures += 1;

            // Each numeric attribute counts as one calculated measure on top of the fixed
            // _number_calculated_measures; with 4 numeric attributes the total is 14. A subclass
            // that changes the count in its constructor totals them again there.
            _total_calculated_measures = _number_calculated_measures + this._comCube.NumericAttributes.Count;

            this._total_dimensions = 0;
            foreach (ABMServer.XML.CubeCommand.Stage s in this._comCube.Stages)
                _total_dimensions += s.Dimensions.Count;

            //---------------------------
            // To keep optimizations in-line with the overall progress, you need to know the
            // max percentage of the optimizations. This value is specified in the xml.
            _total_optimizations = Convert.ToInt32(_comCube.AggregationPercentage);
        }

		#region Properties
        /// <summary>
        /// Property wrapper for cube name
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
        /// <summary>
        /// Property wrapper for cube object
        /// </summary>
        public Microsoft.AnalysisServices.Cube amoCube
        {
            get
            {
                return _amoCube;
            }
            set
            {
                _amoCube = value;
            }
        }
        /// <summary>
        /// Property wrapper for our XML model of the cube
        /// <remarks>There are two spellings of the name for unknown reasons/s</remarks>
        /// </summary>
        public ABMServer.XML.CubeCommand.Cube comCube
        {
            get
            {
                return this._comCube;
            }
            set
            {
                this._comCube = value;
            }
        }

        /// <summary>
        /// Property wrapper for our XML model of the cube
        /// </summary>
        public ABMServer.XML.CubeCommand.Cube com_cube
        {
            get
            {
                return this._comCube;
            }
        }
        /// <summary>
        /// Property wrapper for our database
        /// </summary>
        public DB Parent
        {
          get
          {
            return this._parent;
          }
        }

        /// <summary>
        /// Property wrapper for data source view associated with cube
        /// </summary>
        public Microsoft.AnalysisServices.DataSourceView CubeDSV
        {
            get{ return _cube_dsv;}
        }
        #endregion

        /// <summary>
        /// Property wrapper for Measure Group associated with cube
        /// </summary>
        public MeasureGroup measureGroup
        {
            get
            {
                return this._measure_group;
            }
            set
            {
                this._measure_group = value;
            }
        }

        private bool bProcessStructure;
        public bool getProcessStructure()
        {
            return this.bProcessStructure;
        }

        private bool bPartitionUpdate;
        public bool getPartitionUpdate()
        {
            return this.bPartitionUpdate;
        }

        private List<CubePartition> partitionList = new List<CubePartition>();
        public List<CubePartition> GetPartitions()
        {
            return this.partitionList;
        }

        /* Completed cubes don't get their status changed to reinforce the fact that they don't need updating.
         * So, when we force an update of all cubes, we need to reset status.
         * This is a problem when an update is intercepted halfway through....
         */
        private void ResetAllPartitionStatuses()
        {
            foreach (XML.CubeCommand.Context cubeContext in this.com_cube.Contexts)
                Parent.SetCubeContextStatus(this._comCube.ItemId, cubeContext.PeriodId, cubeContext.ScenarioId, ECubeStatus.eNotInCube, null);
        }
        /// <summary>
        /// Chooses between a full and an incremental rebuild. A full rebuild drops the existing AMO
        /// cube and its "ABMDSV"+name data source view and resets every context status; an
        /// incremental one leaves them in place for Create to reuse.
        /// </summary>
        private void CheckCanBuildIncrementally()
        {
            // An incremental status of 0 at the command level forces a full rebuild of every cube,
            // whatever the cube's own status is.
            int eIncrementalStatus = Parent.Parent.Parent.Command.IncrementalStatus;
            // this is a full process on the DB. so we need to reprocess and
            // mark the overall structure status as changed
            if (eIncrementalStatus == 0)
            {
                this.bProcessStructure = true;

                this._amoCube = Parent.amoDB.Cubes.Find(this._name);
                if (this._amoCube != null)
                {
                    this._parent.Log("removing existing cube: " + this._name);
                    Parent.amoDB.Cubes.Remove(this._amoCube);
                    Parent.abmCubes.Remove(this._name);
                }
                Microsoft.AnalysisServices.DataSourceView dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
                if (dsv != null)
                    Parent.amoDB.DataSourceViews.Remove(dsv);

                //this causes a bug where if the cube is clean (and can not be rebuilt) but
                //the structure is still dirty. this means that the cube stays dirty forever, but the user
                //can not process the structure because it requires ALL cubes online. so dirty must be reset.
                //don't think this affects anything bad.
                ResetAllPartitionStatuses();
            }
            else
            {
                this._amoCube = Parent.amoDB.Cubes.Find(this._name);
                if (this._amoCube != null)
                {
                    // With a cube already on the server, the cube's own status takes over from the
                    // command's. Only 1 is checked against the partitions; any other non-zero
                    // value keeps the cube as it is.
                    eIncrementalStatus = this._comCube.IncrementalStatus;
                    // the ABM command knows the status, but lets double check with the DB

                    if (eIncrementalStatus == 1)
                    {
                        String strMeasureGroupName = this.com_cube.Name;
                        this._measure_group = this._amoCube.MeasureGroups.Find(strMeasureGroupName);
                        if (this._measure_group != null)
                        {
                            List<Context> contextList = this.com_cube.Contexts;
                            foreach (Context context in contextList)
                            {
                                // Partition names are cube name + period id + scenario id run
                                // together, and AddPartition and Create build them the same way;
                                // changing the format here alone would make every partition look
                                // missing.
                                String partition_name = this._comCube.Name + context.PeriodId + context.ScenarioId;
                                Partition p = this._measure_group.Partitions.Find(partition_name);
                                if (p != null)
                                {
                                    // this partition exists
                                    if (context.Status == 1)
                                    {
                                        eIncrementalStatus = 0;
                                        break;
                                    }
                                    continue;
                                }
                                else
                                {
                                    // this partition does not exist.....
                                    if (context.Status == 2)
                                    {
                                        eIncrementalStatus = 0;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // there is an amo cube, but there is no measure group, go for a full build now.
                            eIncrementalStatus = 0;
                        }
                    }

                    if (eIncrementalStatus == 0)
                    {
                        this.bProcessStructure = true;

                        this._parent.Log("removing existing cube: " + this._name);
                        Parent.amoDB.Cubes.Remove(this._amoCube);
                        Parent.abmCubes.Remove(this._name);
                        Microsoft.AnalysisServices.DataSourceView dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
                        if (dsv != null)
                            Parent.amoDB.DataSourceViews.Remove(dsv);

                        //this causes a bug where if the cube is clean (and can not be rebuilt) but
                        //the structure is still dirty. this means that the cube stays dirty forever, but the user
                        //can not process the structure because it requires ALL cubes online. so dirty must be reset.
                        //don't think this affects anything bad.
                        ResetAllPartitionStatuses();
                    }
                }
            }
        }

        /// <summary>
        /// Create an OLAP AMO cube based on our internal XML format
        /// </summary>
        public virtual void Create71Cube()
        {
            this.bProcessStructure = true;
            this._amoCube = Parent.amoDB.Cubes.Find(this._name);
            if (this._amoCube != null)
            {
                this._parent.Log("removing existing cube: " + this._name);
                Parent.amoDB.Cubes.Remove(this._amoCube);
                Parent.abmCubes.Remove(this._name);
            }
            Microsoft.AnalysisServices.DataSourceView dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
            if (dsv != null)
                Parent.amoDB.DataSourceViews.Remove(dsv);

            // Set up the data source view on the cube db.
            this._parent.SetupDataView(this);

            this._cube_dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);

            // Add the cube to the db
            this._amoCube = Parent.amoDB.Cubes.AddNew(this._name, this._name);
            // Set the cube security mbinding to the read only dsv on the client db
            this._amoCube.Visible = true;
            this._amoCube.Source = new DataSourceViewBinding("ABMDSV" + this._name);
            this._amoCube.Name = this._name;
            this._amoCube.Description = this._name;

            // Do measure groups
            String strMeasureGroupName = this.com_cube.Name;
            this._measure_group = this._amoCube.MeasureGroups.Find(strMeasureGroupName);
            if (this._measure_group == null)
                this._measure_group = this._amoCube.MeasureGroups.Add(strMeasureGroupName, strMeasureGroupName);

            string tview;
            // Oracle keeps unquoted names in upper case, so the view name is upper-cased to match.
            if (this._parent.Parent.Parent.dbType == "eDbOracle")
            {
                tview = _comCube.PublicView.ToUpper();
            }
            else
            {
                tview = _comCube.PublicView;
            }

            // This older build path uses a single partition named after the cube and bound
            // straight to the view, with no period or scenario split.
            Microsoft.AnalysisServices.Partition p = this._measure_group.Partitions.Add(this._comCube.Name, this._comCube.Name);
            p.Source = new DsvTableBinding(this._amoCube.DataSourceView.ID, tview);
            p.ProcessingMode = Microsoft.AnalysisServices.ProcessingMode.Regular;
            p.StorageMode = Microsoft.AnalysisServices.StorageMode.Molap;
        }

        /// <summary>
        /// Create an OLAP AMO cube based on our internal XML format
        /// </summary>
        public virtual void Create()
        {
            // Must run first: it may drop the cube, so the Find below then takes the branch that
            // builds it anew and adds every partition.
            this.CheckCanBuildIncrementally();

            this._amoCube = Parent.amoDB.Cubes.Find(this._name);
            if (this._amoCube != null)
            {

                String strMeasureGroupName = this.com_cube.Name;
                this._measure_group = this._amoCube.MeasureGroups.Find(strMeasureGroupName);
                if (this._measure_group != null)
                {
                    Microsoft.AnalysisServices.DataSourceView dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
                    if (dsv == null)
                        this._parent.SetupDataView(this);
                    this._cube_dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);

                    // keep track of which partitions already exist to remove unnecessary ones
                    CubePartition cubePartition;
                    // Begins as the names of every existing partition; each name a context still
                    // needs is taken out, and whatever is left over is deleted after the loop.
                    ArrayList partitionNamesList = new ArrayList();
                    PartitionCollection curPartitionCollection = this._measure_group.Partitions;                                        
                    for (int i = curPartitionCollection.Count - 1; i >= 0; i--)
                    {
                        partitionNamesList.Add(curPartitionCollection[i].Name);
                    }

                    List<Context> contexts = this.com_cube.Contexts;
                    foreach (Context c in contexts)
                    {
                        cubePartition = new CubePartition();
                        cubePartition.periodId = c.PeriodId;
                        cubePartition.ScenarioId = c.ScenarioId;
                            
                        //this is a partition name fragment. this could be a hash too
                        String part = this._comCube.Name + c.PeriodId + c.ScenarioId;
                        Partition p = this._measure_group.Partitions.Find(part);
                        if (p == null)
                            AddPartition(c);
                        else
                            // the partition and table exist for this context, so we must be incrementally adding.
                            // so the data is already processed, so set context state to clean. we don't need to process it again.
                            Parent.SetCubeContextStatus(this._comCube.ItemId, cubePartition.periodId, cubePartition.ScenarioId, ECubeStatus.eClean, null);


                        for (int i = 0; i < partitionNamesList.Count; i++)
                        {
                            String curPartitionFragment = (String)partitionNamesList[i];

                            // this partition is still needed, so keep it out of the removal list
                            if (curPartitionFragment.CompareTo(part) == 0)
                            {
                                // Removes only the first match, which is enough because partition
                                // names within a measure group are unique.
                                partitionNamesList.Remove(curPartitionFragment);
                                break;
                            }

                        }
                        partitionList.Add(cubePartition);
                    }

                    // remove partitions previously existing ...but not anymore
                    for (int i = 0; i < partitionNamesList.Count; i++)
                    {
                        //we didnt find them to set them to dirty, so delete the old unnecessary ones....
                        String curPartitionFragment = (String)partitionNamesList[i];
                        Partition p = this._measure_group.Partitions.Find(curPartitionFragment);
                        this._measure_group.Partitions.Remove(p);
                        // Dropping a stale partition counts as a partition change, just as adding
                        // one does in AddPartition.
                        bPartitionUpdate = true;
                    }

                }
                else
                {
                    // A cube with no measure group of the expected name cannot be updated in
                    // place, so it is rebuilt from scratch along with its data source view.
                    this.bProcessStructure = true;

                    this._parent.Log("removing existing cube: " + this._name);
                    Parent.amoDB.Cubes.Remove(this._amoCube);
                    Parent.abmCubes.Remove(this._name);
                    Microsoft.AnalysisServices.DataSourceView dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
                    if (dsv != null)
                        Parent.amoDB.DataSourceViews.Remove(dsv);

                    // Reset DataSource View (fail safe), create new version
                    dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
                    if (dsv == null)
                        this._parent.SetupDataView(this);
                    this._cube_dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);

                    // Add the cube to the db
                    this._amoCube = Parent.amoDB.Cubes.AddNew(this._name, this._name);
                    // Set the cube security mbinding to the read only dsv on the client db
                    this._amoCube.Visible = true;
                    this._amoCube.Source = new DataSourceViewBinding("ABMDSV" + this._name);
                    this._amoCube.Name = this._name;
                    this._amoCube.Description = this._name;
                    // Do measure groups
                    strMeasureGroupName = this.com_cube.Name;
                    this._measure_group = this._amoCube.MeasureGroups.Add(strMeasureGroupName, strMeasureGroupName);

                    List<Context> context = this.com_cube.Contexts;
                    foreach (Context c in context)
                        AddPartition(c);
                }
            }
            else if (this._amoCube == null)
            {
                this.bProcessStructure = true;

                Microsoft.AnalysisServices.DataSourceView dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);
                if (dsv != null)
                    Parent.amoDB.DataSourceViews.Remove(dsv);

                // Reset DataSource View (fail safe)
                this._parent.SetupDataView(this);
                this._cube_dsv = Parent.amoDB.DataSourceViews.Find("ABMDSV" + this._name);

                // Add the cube to the db
                this._amoCube = Parent.amoDB.Cubes.AddNew(this._name, this._name);
                // Set the cube security mbinding to the read only dsv on the client db
                this._amoCube.Visible = true;
                this._amoCube.Source = new DataSourceViewBinding("ABMDSV" + this._name);
                this._amoCube.Name = this._name;
                this._amoCube.Description = this._name;
                // Do measure groups
                String strMeasureGroupName = this.com_cube.Name;
                this._measure_group = this._amoCube.MeasureGroups.Find(strMeasureGroupName);
                if (this._measure_group == null)
                    this._measure_group = this._amoCube.MeasureGroups.Add(strMeasureGroupName, strMeasureGroupName);

                // A brand-new cube takes its partitions from the command-level contexts, not from
                // the cube's own contexts as the other branches do.
                List<Context> context = this._parent.Parent.Parent.Command.Contexts;

                foreach (Context c in context)
                    AddPartition(c);
            }
        }

        private string dbType()
        {
            return this._parent.Parent.Parent.dbType;
        }

        private void AddPartition(Context context)
        {
            try
            {
                this.bPartitionUpdate = true;

                string tview = this._comCube.PublicView;
                string cube_type_prefix = "";
                string where_clause = "";

                // SSC and RC views have period and scenario columns prefixed with OLAPControl.sCmn
                // and an underscore; MSC and every other type use no prefix.
                if(com_cube.Type.CompareTo("SSC") == 0 || com_cube.Type.CompareTo("RC") == 0)
                    cube_type_prefix = OLAPControl.sCmn.Trim() + "_";
                else if (com_cube.Type.CompareTo("MSC") == 0)
                    cube_type_prefix = "";

                string where_keyword = " WHERE ";
                String partition_name = this._comCube.Name + context.PeriodId + context.ScenarioId;
                string pid = string.Format("{0}.{1}", CSSAS.QuotedName(tview), CSSAS.QuotedName(cube_type_prefix + "PeriodId"));
                string sid = string.Format("{0}.{1}", CSSAS.QuotedName(tview), CSSAS.QuotedName(cube_type_prefix + "ScenarioId"));

                if (this.dbType() == "eDbOracle")
                {
                    // Oracle stores unquoted identifiers in upper case, so the qualified column
                    // names are upper-cased to match. {1:0} writes the ids without decimals.
                    where_clause += where_keyword + string.Format("({0}={1:0} and {2}={3:0})", pid.ToUpper(), context.PeriodId, sid.ToUpper(), context.ScenarioId);
                }
                else
                {
                    where_clause += where_keyword + string.Format("({0}={1:0} and {2}={3:0})", pid, context.PeriodId, sid, context.ScenarioId);
                }

                string query;
                if (this.dbType() == "eDbOracle")
                {
                    
                    query = "SELECT * FROM " + tview;
                }
                else
                {
                    // Any ']' is doubled so a view name containing it cannot close the bracketed
                    // identifier early; a null view becomes an empty name.
                    query = "SELECT * FROM [dbo].[" + (tview ?? "").Replace("]", "]]") + "]";
                }
               
                Microsoft.AnalysisServices.Partition p = this._measure_group.Partitions.Add(partition_name, partition_name);
                // Each partition selects from the same view, filtered by its own period and
                // scenario, so partitions never overlap for different contexts.
                p.Source = new QueryBinding(this._amoCube.DataSource.ID, query + where_clause);
                p.ProcessingMode = Microsoft.AnalysisServices.ProcessingMode.Regular;
                p.StorageMode = Microsoft.AnalysisServices.StorageMode.Molap;
                p.Description = "P" + context.PeriodId.ToString() + "S" + context.ScenarioId.ToString();

                // A new partition has no data yet, so its context is marked data-dirty to get it
                // processed.
                Parent.SetCubeContextStatus(this._comCube.ItemId, context.PeriodId, context.ScenarioId, ECubeStatus.eDataDirty, null);
            }
            catch (Exception ex)
            {
                // A failed add is recorded against the context as not in the cube, together with
                // the exception, and is not rethrown, so the other contexts carry on.
                Parent.SetCubeContextStatus(this._comCube.ItemId, context.PeriodId, context.ScenarioId, ECubeStatus.eNotInCube, ex);
            }

        }



        /// <summary>
        /// Remove this cube from the Analysis services db provided in the constructor
        /// </summary>
        /// <returns></returns>
        public void Remove()
        {
            // Doing nothing when there is no parent or database lets Remove be called on a cube
            // that was never attached.
            if (this._parent == null || this._parent.amoDB == null)
            {
                return;
            }
            else
            {
                amo.Cube c = this._parent.amoDB.Cubes.Find(this._name);
                if (c != null)
                {
                    // Drop removes the cube from the server at once, unlike Cubes.Remove, which
                    // changes only the local collection.
                    c.Drop();
                }
            }
        }

        /// <summary>
        /// Create all dimensions (and attributes within those dimensions - see ABMServer.OLAP.SSAS.Dimension class)
        /// file as needed
        /// </summary>
        protected void create_dimensions()
        {
            fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_CREATE_DIMENSIONS);

            foreach (ABMServer.XML.CubeCommand.Stage s in this.com_cube.Stages)
            {
                // Cancellation is checked both per stage and per dimension. A dimension is counted
                // before the check, so the count can go one past the dimensions actually added.
                if ("eCmdCancelling" == OLAPControl.CommandStatus)
                    break;
                foreach (ABMServer.XML.CubeCommand.Dimension d in s.Dimensions)
                {
                    _created_dimensions++;
                    // cancelling: let's just say quit
                    if ("eCmdCancelling" == OLAPControl.CommandStatus)
                        break;
                    Dimension abm_dimension = new Dimension(s, d, this);
                    fire_progress(abm_dimension.QualifiedDimensionName(d));
                    add_dimension_to_cube(abm_dimension);
                    _dimensions.Add(abm_dimension.Name, abm_dimension);
                }
            }
        }

        /// <summary>
        /// Grant user roles to the database housing this cube
        /// </summary>
        protected void add_cube_role()
        {
            fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_GRANT_USER_RIGHTS);

            // puke a message, continue. this is not an error
            if (Parent.amoDB.Roles == null || Parent.amoDB.Roles.Count == 0)
                fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_OLAP_SSAS_CUBE_NO_USERS);

            // this really shouldn't happen, but ok
            if (this._parent.Parent.Parent.Command.ModelUsers == null || this._parent.Parent.Parent.Command.ModelUsers.Count == 0)
                fire_progress(Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_OLAP_SSAS_CUBE_NO_USERS);

            // The cube's permission is dropped and added again so its rights always match the
            // settings below.
            CubePermission p = this._amoCube.CubePermissions.FindByName(this._amoCube.Name);
            if (p != null)
                this._amoCube.CubePermissions.Remove(p);

            // Create permissions for the ABM roles.
            p = new CubePermission(this._amoCube.Name, this._amoCube.Name, this._amoCube.Name);
            p.Write = Microsoft.AnalysisServices.WriteAccess.None;
            p.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
            p.ReadDefinition = Microsoft.AnalysisServices.ReadDefinitionAccess.Allowed;
            p.ReadSourceData = ReadSourceDataAccess.Allowed;
            p.Process = true;
            this._amoCube.CubePermissions.Add(p);

            String userslist = "";
            // Users are passed as a single string separated by semicolons; an empty user list
            // produces an empty string.
            foreach (string user in this._parent.Parent.Parent.Command.ModelUsers)
            {
                if (userslist != "")
                    userslist += ";";
                userslist += user;
            }
            Parent.AddUsers(userslist, this._amoCube.Name);
        }

        /// <summary>
        /// Internal function to create a simple measure within a cube
        /// </summary>
        /// <param name="name">Name of the measure</param>
        /// <param name="source">Table that contains the data</param>
        /// <param name="visible">If the member is visible in the cube</param>
        /// <param name="format">Format the measure will be displayed in (1.3f, c2, etc)</param>
        protected void add_measure(string name, string source, bool visible, string format)
        {
          _created_measures++;
          fire_progress(name);

            // Existing measures are reused by name, so calling this again updates the source,
            // format and visibility instead of adding a duplicate.
            Measure m = this._measure_group.Measures.Find(name);
            if (m == null)
              m = this._measure_group.Measures.Add(name);
            m.Source = this._parent.Parent.Parent.CreateDataItem(this._cube_dsv, com_cube.PublicView, source);

            m.FormatString = format;
            m.Visible = visible;
        }

        /// <summary>
        /// Internal function to create a simple calculated measure within a cube
        /// </summary>
        /// <param name="name">Name of the measure</param>
        /// <param name="format">Format the measure will be displayed in (1.3f, c2, etc)</param>
        /// <param name="expression">MDX Expression for calculation</param>
        /// <param name="dimension_prefix">Dimensions whose stage does not start with this prefix are
        /// set to their All member in the calculation.</param>
        protected void add_calculated_measure(string name, string format, string expression, string dimension_prefix)
        {
            _created_calculated_measures++;
            fire_progress(name);

            // The returned text ends with a comma, so wrapping gives a tuple such as
            // ([Dim].[All],expr), which pins each dimension outside the prefix to its All member.
            string ignore_val = ignore_dim_for_account_measures(dimension_prefix);

            if (0 < ignore_val.Length)
                expression = "(" + ignore_val + expression + ")";

            amo.Command c = new Microsoft.AnalysisServices.Command();
            // The expression and format go inside single-quoted MDX literals as they are, so
            // neither may contain a single quote.
            c.Text = "CREATE MEMBER [" + this._name + "].Measures.[" + name + "] AS '" + expression + "',FORMAT_STRING = '" + format + "'";

            MdxScript script = this._amoCube.MdxScripts.Find(this._amoCube.Name);
            // The cube's MDX script is created once with CALCULATE as its first command; every
            // member added afterward is appended behind it.
            if (null == script)
            {
                script = new MdxScript(this._amoCube.Name, this._amoCube.Name);
                this._amoCube.MdxScripts.Add(script);
                script.Commands.Add(new Command("CALCULATE"));
            }
            //This step is to add into script buffer.
            script.Commands.Add(c);

            DebugLog("calculated member formula: " + c.Text);
        }

        /// <summary>
        /// Same as add_calculated_measure, but with a list of acceptable dimension prefixes
        /// </summary>
        protected void add_calculated_measureMSC(string name, string format, string expression, List<string> dimension_prefixes)
        {
            _created_calculated_measures++;
            fire_progress(name);

            string ignore_val = ignore_dim_for_account_measures(dimension_prefixes);

            if (0 < ignore_val.Length)
                expression = "(" + ignore_val + expression + ")";

            amo.Command c = new Microsoft.AnalysisServices.Command();
            c.Text = "CREATE MEMBER [" + this._name + "].Measures.[" + name + "] AS '" + expression + "',FORMAT_STRING = '" + format + "'";

            MdxScript script = this._amoCube.MdxScripts.Find(this._amoCube.Name);
            if (null == script)
            {
                script = new MdxScript(this._amoCube.Name, this._amoCube.Name);
                this._amoCube.MdxScripts.Add(script);
                script.Commands.Add(new Command("CALCULATE"));
            }
            //This step is to add into script buffer.
            script.Commands.Add(c);

            DebugLog("calculated member formula: " + c.Text);
        }

        private void add_dimension_to_cube(Dimension abm_dimension)
        {
            // Some unexpected crash was happening if Measure was build when there are no measure
            // Need to add debug print to know what dimension is breaking here.
            if (abm_dimension.amoDimension == null)
            {
                // A dimension with no AMO object is skipped quietly; it is still counted and still
                // added to _dimensions by create_dimensions.
                return;
            }

            CubeDimension d = this._amoCube.Dimensions.Add(abm_dimension.amoDimension.ID);
            d.HierarchyUniqueNameStyle = Microsoft.AnalysisServices.HierarchyUniqueNameStyle.ExcludeDimensionName;

            // Set up things at the measure group level.
            RegularMeasureGroupDimension rd = this._measure_group.Dimensions.Add(d.ID);
            // If the key attribute is already on the measure-group dimension, the granularity and
            // key-column setup is assumed done and skipped.
            MeasureGroupAttribute granularity_attribute = rd.Attributes.Find(abm_dimension.amoDimension.KeyAttribute.ID);
            if (granularity_attribute != null)
                return;

            granularity_attribute = rd.Attributes.Add(abm_dimension.amoDimension.KeyAttribute.ID);
            granularity_attribute.Type = MeasureGroupAttributeType.Granularity;
            
            string tview = com_cube.PublicView;
            string fact_col = abm_dimension.comDimension.FactTableField;
            
            if (this._parent.Parent.Parent.dbType == "eDbOracle")
            {
                fact_col = fact_col.ToUpper();
                tview = tview.ToUpper();
            }

            // The granularity attribute joins to the fact view through the dimension's fact-table
            // field, upper-cased on Oracle as with other identifiers.
            granularity_attribute.KeyColumns.Add(Parent.Parent.Parent.CreateDataItem(this.CubeDSV, tview, fact_col));
        }

        /// <summary>
        /// Generates a string containing all dimnesion names within this cube with ".ALL" replaced (this is
        /// used exclusively by add_calculated_measures, so see that function for an explanation of this.
        /// </summary>
        /// <param name="dimension_prefix">The "name" of the dimension - see OLAP/Scripting/Parser for definition of "name"</param>
        /// <remarks>This is just a helper function that shouldn't be public</remarks>
        private string ignore_dim_for_account_measures(string dimension_prefix)
        {
            DebugLog("ignore_dim_for_account_measures- one prefix");
            DebugLog("\tdim prefix: " + dimension_prefix);

            string ignore_val = "";

            // if we can't find a prefix, we're done
            if (null == dimension_prefix || "" == dimension_prefix )
            {
                DebugLog("\tnothing to return: empty prefix");
                return "";
            }

            // examine each dimension associated with this cube
            foreach (Dimension d in this._dimensions.Values)
            {
                DebugLog("\tdim to test: " + d.Name);

                // never do anything to period or scenario dimensions
                if (d.PlainName == OLAPControl.sDimPeriod || d.PlainName == OLAPControl.sDimScenario)
                {
                    DebugLog("\tnothing to return: dimension is period or scenario");
                    continue;
                }
                else
                    // if the dimension has the same prefix as what is specified, the 
                    // dimension is available for a calculated measure, so do nothing
                    if (d.comStage.Name.StartsWith(dimension_prefix))
                    {
                    DebugLog("\tnothing to do: prefix starts with our dimension");
                    continue;
                }

                // this is the name for the dimension / account that gets fed into a compound .ALL string
                string dimension_name = d.amoDimension.Name;

                if (_parent.Parent.Parent.dbType == "eDbOracle")
                {
                    dimension_name = dimension_name.ToUpper();
                }
                // compund string consiting of all dim.
                ignore_val += "[" + dimension_name + "].[All]" + ",";
            }
            DebugLog("\tignore_val: |" + ignore_val + "|");
            return ignore_val;
        }

        /// <summary>
        /// Similar to above, but in cases where there are multiple prefixes passed in.
        /// </summary>
        /// <param name="dimension_prefixes">List of acceptible dimension prefixes</param>
        /// <remarks>This is just a helper function that shouldn't be public</remarks>
        private string ignore_dim_for_account_measures(List<string> dimension_prefixes)
        {
            DebugLog("ignore_dim_for_account_measures- multiple prefixes");
            // The list is walked before its null check, so a null list would throw here.
            foreach (string s in dimension_prefixes)
            {
                DebugLog("\tdim prefix: " + s);
            }

            string ignore_val = "";

            // if we can't find a prefix, we're done
            if (null == dimension_prefixes || dimension_prefixes.Count == 0)
            {
                DebugLog("\tnothing to return: empty prefix");
                return "";
            }
            // examine each dimension associated with this cube
            foreach (Dimension d in this._dimensions.Values)
            {
                DebugLog("\tdim to test: " + d.Name);

                // never do anything to period or scenario dimensions
                if (d.PlainName == OLAPControl.sDimPeriod || d.PlainName == OLAPControl.sDimScenario)
                {
                    DebugLog("\tnothing to return: dimension is period or scenario");
                    continue;
                }
                else
                {
                    // this is just a test param
                    bool continue_to_next_prefix = false;

                    foreach (string dimension_prefix in dimension_prefixes)
                    {
                        // if the dimension has the same prefix as what is specified, the 
                        // dimension is available for a calculated measure, so do nothing
                        if (d.comStage.Name.StartsWith(dimension_prefix))
                        {
                            DebugLog("\tnothing to do: prefix starts with our dimension");
                            continue_to_next_prefix = true;
                            break;
                        }
                    }

                    if (continue_to_next_prefix)
                        continue;
                }
                // this is the name for the dimension / account that gets fed into a compound .ALL string
                string dimension_name = d.amoDimension.Name;
                if (_parent.Parent.Parent.dbType == "eDbOracle")
                {
                    dimension_name = dimension_name.ToUpper();
                }

                // compund string consiting of all dim.
                ignore_val += "[" + dimension_name + "].[All]" + ",";
            }
            DebugLog("\tignore_val: |" + ignore_val + "|");
            return ignore_val;
        }

        /// <summary>
        /// Create aggregations as needed for each cube by at the measure group level.
        /// </summary>
        ///<seealso cref="MeasureGroup"/>
        public void create_aggregations()
        {
            if (this._comCube.doNotDesignAggregations)
            {
                DebugLog("skipping aggregations design");
                return;
            }

            DebugLog("create aggregations, percentage is " + this._comCube.AggregationPercentage);

            // Any existing design of this name is replaced so the new design starts from scratch.
            AggregationDesign agg_design = this._measure_group.AggregationDesigns.Find(_comCube.Name);
            if (agg_design != null)
                this._measure_group.AggregationDesigns.Remove(agg_design);
            agg_design = this._measure_group.AggregationDesigns.Add(_comCube.Name, _comCube.Name);

            agg_design.EstimatedRows = this._amoCube.EstimatedRows;

            try
            {
                this._parent.Log("Designing Aggregations for " + _comCube.Name);
                agg_design.InitializeDesign();
                int last_design_value = -1;
                double  agg_design_value = 0;//"Measurement of the performance gain reflected by the aggregations that have been designed so far, expressed as a percentage."
                double agg_storage_value = 0;
                long complete = 0;
                bool finished = false;

                // Stops when the design target is met or when AMO reports there is nothing more to
                // design.
                while (!finished && agg_design_value < _comCube.AggregationPercentage)
                {
                    agg_design.DesignAggregations(out agg_design_value, out agg_storage_value, out complete, out finished);
                    _created_optimizations = Convert.ToInt32(agg_design_value);
                    if (_created_optimizations != last_design_value)
                    {
                        // The displayed value is capped at the requested percentage so the
                        // optimization share never goes above one.
                        if (agg_design_value > _comCube.AggregationPercentage)
                            _created_optimizations = Convert.ToInt32(_comCube.AggregationPercentage);
                        last_design_value = _created_optimizations;
                        fire_progress(string.Format("{0} ({1:n}%)", Parent.Parent.Parent.Operation.createCubesArgs.I_CUBE_CONTROL_DESIGNING_AGGREGATIONS, _created_optimizations));
                    }

                    // When cancelled, the method returns before FinalizeDesign and Update, leaving
                    // the design unsaved and the partitions unassigned.
                    if ("eCmdCancelling" == OLAPControl.CommandStatus)
                    {
                        _parent.Log("...cancelling");
                        return;
                    }
                }
                agg_design.FinalizeDesign();

                if ("eCmdCancelling" == OLAPControl.CommandStatus)
                {
                    _parent.Log("...cancelling");
                    return;
                }

                agg_design.Update();

                if ("eCmdCancelling" == OLAPControl.CommandStatus)
                {
                    _parent.Log("...cancelling");
                    return;
                }

                // The design takes effect only when each partition points to it and is updated;
                // the measure group is updated afterward.
                foreach (Partition p in this._measure_group.Partitions)
                {
                    p.AggregationDesignID = agg_design.ID;
                    p.Update();
                }

                this._measure_group.Update();


            }
            catch (Exception e)
            {
                this._parent.Log("create aggergation exceptions (swallowed):");
                Parent.Parent.Parent.ABMOperation.dump_exceptions(e);
            }
        }

        /// <summary>
        /// Wrapper around event raisign
        /// </summary>
        internal void fire_progress(string message)
        {
            // The field is copied before the null check and the call, so a concurrent
            // unsubscribe between the two cannot cause a NullReferenceException.
            EventHandler<ReportProgressArgs> handler = this.OnReportProgress;
            if (handler != null)
                handler(this, new ReportProgressArgs(CalculateCubePercentage(), message));
        }

        #region UI Progress Methods

        /// <summary>
        /// Weighted progress of the cube creation (measures, calculated measures, dimensions, optimizations)
        /// </summary>
        public int CalculateCubePercentage()
        {

            // mapping the percentage values to doubles.
            double mp = (1.0 * _created_measures) / (1.0 * _total_measures);                 // measures
            double mc = (1.0 * _created_calculated_measures) / (1.0 * _total_calculated_measures);  // calculated measures
            double md = (1.0 * _created_dimensions) / (1.0 * _total_dimensions);           // dimensions
            double mo = (1.0 * _created_optimizations) / (1.0 * _total_optimizations);        // optimizations

            // The weights add up to 30 (measures 5, calculated measures 5, dimensions 10,
            // optimizations 10), so the value returned is a share of 30, not of 100. With every
            // part finished the result is 30; with half the dimensions done and nothing else it is
            // 5.
            double result = (mp * 5) + (mc * 5) + (md * 10) + (mo * 10);

            // A 0/0 share (for example no dimensions created out of a total of 0) yields NaN,
            // which Convert.ToInt32 would reject, so it is taken as no progress.
            if (double.IsNaN(result))
                result = 0;

            int percentage_complete = 0;
            // A zero total with a non-zero count gives infinity, which Convert.ToInt32 rejects
            // with an OverflowException; that is logged here and the method returns 0.
            try
            {
                percentage_complete = Convert.ToInt32(result);
            }
            catch (Exception e)
            { LogHelper.Dump_exceptions(e); }
            return percentage_complete;
        }

        private int _created_optimizations = 0;
        private int _created_dimensions = 0;
        private int _created_measures;
        private int _created_calculated_measures;
        private int _total_measures;
        protected int _total_calculated_measures;
        private int _total_dimensions;
        private int _total_optimizations;
        protected Dictionary<string, Dimension> _dimensions = new Dictionary<string, Dimension>();  ///> Dimensions within this cube (names are unique per DB instance)
        protected int _number_calculated_measures = 10;      ///> Caclulated measures contained within this cube (names of calculated measures can be any value)
        #endregion

        #endregion

        #region private methods
        private void DebugLog(String message)
        {
            this.Parent.Parent.Parent.ABMOperation.Log(message);
        }
        #endregion

    }

}
