// Stand-in for AMO's model objects (assembly Microsoft.AnalysisServices): databases, cubes, dimensions, data
// source views, roles, permissions, bindings and the rest, with only the members ABMServer and its
// SSAS control use. They keep what is set on them; Update, Drop and Process are in MajorObject.
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    public class Database : MajorObject
    {
        public Database()
        {
            Annotations = new ModelCollection<Annotation>(this);
            Cubes = new ModelCollection<Cube>(this);
            Dimensions = new ModelCollection<Dimension>(this);
            DataSourceViews = new ModelCollection<DataSourceView>(this);
            DataSources = new ModelCollection<DataSource>(this);
            Roles = new ModelCollection<Role>(this);
            DatabasePermissions = new ModelCollection<DatabasePermission>(this);
        }

        public string Description { get; set; }

        public ModelCollection<Annotation> Annotations { get; private set; }

        public ModelCollection<Cube> Cubes { get; private set; }

        public ModelCollection<Dimension> Dimensions { get; private set; }

        public ModelCollection<DataSourceView> DataSourceViews { get; private set; }

        public ModelCollection<DataSource> DataSources { get; private set; }

        public ModelCollection<Role> Roles { get; private set; }

        public ModelCollection<DatabasePermission> DatabasePermissions { get; private set; }
    }

    /// <summary>
    /// DataSource is a concrete class here that any code can create; in AMO it is abstract, and a
    /// relational source is made as a RelationalDataSource.
    /// </summary>
    public class DataSource : MajorObject
    {
        public DataSource()
        {
            DataSourcePermissions = new ModelCollection<DataSourcePermission>(this);
        }

        public string ConnectionString { get; set; }

        public ModelCollection<DataSourcePermission> DataSourcePermissions { get; private set; }
    }

    public class DataSourceView : MajorObject
    {
        public string DataSourceID { get; set; }

        /// <summary>
        /// The tables, columns and relations of the view.
        /// </summary>
        public DataSet Schema { get; set; }
    }

    public class Cube : MajorObject
    {
        public Cube()
        {
            Annotations = new ModelCollection<Annotation>(this);
            Dimensions = new ModelCollection<CubeDimension>(this);
            MeasureGroups = new ModelCollection<MeasureGroup>(this);
            CubePermissions = new ModelCollection<CubePermission>(this);
            MdxScripts = new ModelCollection<MdxScript>(this);
        }

        public string Description { get; set; }

        public bool Visible { get; set; }

        public long EstimatedRows { get; set; }

        public Binding Source { get; set; }

        /// <summary>
        /// The database's view that Source binds the cube to.
        /// </summary>
        public DataSourceView DataSourceView
        {
            get { return ViewOf(Source); }
        }

        /// <summary>
        /// The database's data source of that view.
        /// </summary>
        public DataSource DataSource
        {
            get
            {
                DataSourceView view = DataSourceView;
                return view == null ? null : OwningDatabase.DataSources.Find(view.DataSourceID);
            }
        }

        public ModelCollection<Annotation> Annotations { get; private set; }

        public ModelCollection<CubeDimension> Dimensions { get; private set; }

        public ModelCollection<MeasureGroup> MeasureGroups { get; private set; }

        public ModelCollection<CubePermission> CubePermissions { get; private set; }

        public ModelCollection<MdxScript> MdxScripts { get; private set; }

        internal override DataSourceView OwnView()
        {
            return DataSourceView;
        }
    }

    /// <summary>
    /// A database dimension used by a cube, added by the dimension's ID.
    /// </summary>
    public class CubeDimension : ModelComponent
    {
        public HierarchyUniqueNameStyle HierarchyUniqueNameStyle { get; set; }

        public Dimension Dimension
        {
            // This looks the dimension up by the cube dimension's own ID. AMO uses its
            // DimensionID, which may differ from ID, so here a cube dimension must carry the
            // database dimension's ID.
            get { return OwningDatabase.Dimensions.Find(ID); }
        }
    }

    public class MeasureGroup : MajorObject
    {
        public MeasureGroup()
        {
            Partitions = new PartitionCollection(this);
            Dimensions = new ModelCollection<RegularMeasureGroupDimension>(this);
            Measures = new ModelCollection<Measure>(this);
            AggregationDesigns = new ModelCollection<AggregationDesign>(this);
        }

        public long EstimatedRows { get; set; }

        public PartitionCollection Partitions { get; private set; }

        /// <summary>
        /// The cube dimensions of the group, added by the cube dimension's ID.
        /// </summary>
        public ModelCollection<RegularMeasureGroupDimension> Dimensions { get; private set; }

        public ModelCollection<Measure> Measures { get; private set; }

        public ModelCollection<AggregationDesign> AggregationDesigns { get; private set; }
    }

    public class RegularMeasureGroupDimension : ModelComponent
    {
        public RegularMeasureGroupDimension()
        {
            Attributes = new ModelCollection<MeasureGroupAttribute>(this);
        }

        /// <summary>
        /// The dimension's attributes the group joins on, added by the attribute's ID.
        /// </summary>
        public ModelCollection<MeasureGroupAttribute> Attributes { get; private set; }
    }

    public class MeasureGroupAttribute : ModelComponent
    {
        public MeasureGroupAttribute()
        {
            KeyColumns = new ModelCollection<DataItem>(this);
        }

        public MeasureGroupAttributeType Type { get; set; }

        public ModelCollection<DataItem> KeyColumns { get; private set; }
    }

    public class Measure : ModelComponent
    {
        public DataItem Source { get; set; }

        public string FormatString { get; set; }

        public bool Visible { get; set; }
    }

    public class Partition : MajorObject
    {
        public Binding Source { get; set; }

        public ProcessingMode ProcessingMode { get; set; }

        public StorageMode StorageMode { get; set; }

        public string Description { get; set; }

        public string AggregationDesignID { get; set; }

        /// <summary>
        /// A table binding needs its table in the view it names, a query binding its data source.
        /// </summary>
        internal override void CheckSource(DataSourceView view)
        {
            DsvTableBinding table = Source as DsvTableBinding;
            QueryBinding query = Source as QueryBinding;
            Database database = OwningDatabase;
            if (table != null)
                view = database.DataSourceViews.Find(table.DataSourceViewID);
            if (table != null && (view == null || view.Schema == null || !view.Schema.Tables.Contains(table.TableID)))
                throw new AmoException("The table '" + table.TableID + "' of partition '" + Name + "' is not in the data source view '" + table.DataSourceViewID + "'.");
            if (query != null && database.DataSources.Find(query.DataSourceID) == null)
                throw new AmoException("The data source '" + query.DataSourceID + "' of partition '" + Name + "' is not in the database.");
        }
    }

    /// <summary>
    /// Designs aggregations for its measure group step by step: each step adds one aggregation over one of
    /// the group's granularity attributes, the optimization reached being the share of them covered.
    /// </summary>
    public class AggregationDesign : MajorObject
    {
        bool designing;
        int designed;

        public long EstimatedRows { get; set; }

        public void InitializeDesign()
        {
            designing = true;
            designed = 0;
        }

        /// <param name="optimization">Percent of the attributes covered; 100 when finished.</param>
        /// <param name="storage">Rows the designed aggregations may hold: EstimatedRows for each.</param>
        public void DesignAggregations(out double optimization, out double storage, out long aggregationCount, out bool finished)
        {
            if (!designing)
                throw new InvalidOperationException("InitializeDesign must be called before DesignAggregations.");
            // No real design is done here, unlike AMO: each call covers one more attribute of the
            // group's dimensions. With 4 attributes and EstimatedRows 1000, the second call gives
            // 50 percent, storage 2000 and 2 aggregations, and the fourth call finishes at 100.
            // With no attributes the total is 1, so the first call finishes.
            int attributes = ((MeasureGroup)parent).Dimensions.Sum(dimension => dimension.Attributes.Count);
            int total = Math.Max(attributes, 1);
            designed = Math.Min(designed + 1, total);
            optimization = 100.0 * designed / total;
            storage = (double)EstimatedRows * designed;
            aggregationCount = designed;
            finished = designed == total;
        }

        public void FinalizeDesign()
        {
            if (!designing)
                throw new InvalidOperationException("InitializeDesign must be called before FinalizeDesign.");
            designing = false;
        }
    }

    public class MdxScript : ModelComponent
    {
        public MdxScript(string name, string id)
        {
            Name = name;
            ID = id;
            Commands = new ModelCollection<Command>(this);
        }

        public ModelCollection<Command> Commands { get; private set; }
    }

    public class Command : ModelComponent
    {
        public Command()
        {
        }

        public Command(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class Dimension : MajorObject
    {
        public Dimension()
        {
            Annotations = new ModelCollection<Annotation>(this);
            Attributes = new ModelCollection<DimensionAttribute>(this);
            Hierarchies = new ModelCollection<Hierarchy>(this);
        }

        public DimensionType Type { get; set; }

        public string AttributeAllMemberName { get; set; }

        public UnknownMemberBehavior UnknownMember { get; set; }

        public ErrorConfiguration ErrorConfiguration { get; set; }

        public Binding Source { get; set; }

        public ModelCollection<Annotation> Annotations { get; private set; }

        public ModelCollection<DimensionAttribute> Attributes { get; private set; }

        public ModelCollection<Hierarchy> Hierarchies { get; private set; }

        /// <summary>
        /// The attribute whose Usage is Key, or null.
        /// </summary>
        public DimensionAttribute KeyAttribute
        {
            get { return Attributes.FirstOrDefault(attribute => attribute.Usage == AttributeUsage.Key); }
        }

        internal override DataSourceView OwnView()
        {
            return ViewOf(Source);
        }
    }

    public class DimensionAttribute : ModelComponent
    {
        public DimensionAttribute()
        {
            KeyColumns = new ModelCollection<DataItem>(this);
            AttributeRelationships = new ModelCollection<AttributeRelationship>(this);
        }

        public AttributeUsage Usage { get; set; }

        public AttributeType Type { get; set; }

        public OrderBy OrderBy { get; set; }

        public string OrderByAttributeID { get; set; }

        public ModelCollection<DataItem> KeyColumns { get; private set; }

        public DataItem NameColumn { get; set; }

        public ModelCollection<AttributeRelationship> AttributeRelationships { get; private set; }

        public long EstimatedCount { get; set; }

        public string DefaultMember { get; set; }

        public bool AttributeHierarchyVisible { get; set; }

        public bool AttributeHierarchyEnabled { get; set; }

        public MembersWithData MembersWithData { get; set; }

        public bool MemberNamesUnique { get; set; }

        public RootIfValue RootMemberIf { get; set; }

        public string NamingTemplate { get; set; }

        public string MembersWithDataCaption { get; set; }

        public bool IsAggregatable { get; set; }
    }

    /// <summary>
    /// A link to another attribute of the dimension, found by that attribute's ID.
    /// </summary>
    public class AttributeRelationship : ModelComponent
    {
        public AttributeRelationship(string attributeId)
        {
            ID = attributeId;
        }

        public bool Visible { get; set; }

        public RelationshipType RelationshipType { get; set; }
    }

    public class Hierarchy : ModelComponent
    {
        public Hierarchy()
        {
            Levels = new ModelCollection<Level>(this);
        }

        public string AllMemberName { get; set; }

        public bool AllowDuplicateNames { get; set; }

        public ModelCollection<Level> Levels { get; private set; }
    }

    public class Level : ModelComponent
    {
        public string SourceAttributeID { get; set; }
    }

    public class ErrorConfiguration : ModelComponent
    {
        public ErrorOption NullKeyNotAllowed { get; set; }

        public ErrorOption KeyDuplicate { get; set; }
    }

    /// <summary>
    /// A named note on an object, found by its name; Value is a text node holding the value.
    /// </summary>
    public class Annotation : ModelComponent
    {
        public Annotation(string name, string value)
        {
            Name = ID = name;
            Value = new XmlDocument().CreateTextNode(value);
        }

        public XmlNode Value { get; private set; }
    }

    public class Role : MajorObject
    {
        /// <summary>
        /// The parameterless constructor is private here, so a role can only be made with a name
        /// and an ID; AMO's Role also has public constructors that take neither.
        /// </summary>
        Role()
        {
            Members = new ModelCollection<RoleMember>(this);
        }

        public Role(string name, string id)
            : this()
        {
            Name = name;
            ID = id;
        }

        /// <summary>
        /// The accounts in the role; the server rejects an empty account name when the role is updated.
        /// </summary>
        public ModelCollection<RoleMember> Members { get; private set; }
    }

    public class RoleMember : ModelComponent
    {
        public RoleMember(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// What a role may do with the object holding the permission.
    /// </summary>
    public abstract class Permission : ModelComponent
    {
        /// <summary>
        /// RoleID is an internal read-only field here, set only by the constructor; in AMO it is a
        /// public property that can be set.
        /// </summary>
        internal readonly string RoleID;

        internal Permission(string roleId, string name, string id)
        {
            RoleID = roleId;
            Name = name;
            ID = id;
        }

        public bool Process { get; set; }

        public ReadAccess Read { get; set; }

        public ReadDefinitionAccess ReadDefinition { get; set; }
    }

    public class DatabasePermission : Permission
    {
        public DatabasePermission(string roleId, string name, string id)
            : base(roleId, name, id)
        {
        }
    }

    public class DataSourcePermission : Permission
    {
        public DataSourcePermission(string roleId, string name, string id)
            : base(roleId, name, id)
        {
        }
    }

    public class CubePermission : Permission
    {
        public CubePermission(string roleId, string name, string id)
            : base(roleId, name, id)
        {
        }

        public WriteAccess Write { get; set; }

        public ReadSourceDataAccess ReadSourceData { get; set; }
    }

    /// <summary>
    /// Where an object reads its data from.
    /// </summary>
    public abstract class Binding
    {
        internal Binding()
        {
        }
    }

    public class DataSourceViewBinding : Binding
    {
        internal readonly string DataSourceViewID;

        public DataSourceViewBinding(string dataSourceViewId)
        {
            DataSourceViewID = dataSourceViewId;
        }
    }

    public class DsvTableBinding : Binding
    {
        /// <summary>
        /// The view and table IDs are internal fields fixed by the constructor here; AMO's
        /// DsvTableBinding exposes them as public settable properties.
        /// </summary>
        internal readonly string DataSourceViewID;
        internal readonly string TableID;

        public DsvTableBinding(string dataSourceViewId, string tableId)
        {
            DataSourceViewID = dataSourceViewId;
            TableID = tableId;
        }
    }

    public class QueryBinding : Binding
    {
        internal readonly string DataSourceID;
        internal readonly string QueryDefinition;

        public QueryBinding(string dataSourceId, string queryDefinition)
        {
            DataSourceID = dataSourceId;
            QueryDefinition = queryDefinition;
        }
    }

    /// <summary>
    /// A column of a data source view table that an object reads, with the type it is read as.
    /// </summary>
    public class DataItem : ModelComponent
    {
        /// <summary>
        /// Table and column are internal fields here, fixed at construction; AMO's DataItem holds
        /// them in a ColumnBinding under its Source property instead.
        /// </summary>
        internal readonly string TableID;
        internal readonly string ColumnID;

        public DataItem(string tableId, string columnId, OleDbType dataType)
        {
            TableID = tableId;
            ColumnID = columnId;
            DataType = dataType;
        }

        public OleDbType DataType { get; set; }

        internal override void CheckSource(DataSourceView view)
        {
            DataTable table = view == null || view.Schema == null || TableID == null ? null : view.Schema.Tables[TableID];
            if (table == null || ColumnID == null || !table.Columns.Contains(ColumnID))
                throw new AmoException("The column '" + TableID + "." + ColumnID + "' is not in the data source view"
                    + (view == null ? "." : " '" + view.Name + "'."));
        }
    }
}
