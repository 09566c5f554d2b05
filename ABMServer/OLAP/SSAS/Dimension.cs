/*
 * Builds an Analysis Services (AMO) dimension for one dimension element of a cube command, inside
 * the database reached through the containing cube's parent. The constructor stores the stage, the
 * command dimension and the cube, then builds the AMO dimension at once. Non-builtin dimensions
 * become flat, level-based dimensions. Builtin ones are dispatched by stage name (common, source,
 * destination) and then by dimension name to the flat, star or parent-child builders. Each builder
 * drops any database dimension with the same Name, adds a fresh one, applies shared settings,
 * binds attributes to columns of the command dimension's qualified-alias table in the cube's data
 * source view, and adds the dimension's row count to the measure group and cube row estimates.
 * Name is composed from stage, dimension name and cube type or id, and is cached on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using Microsoft.AnalysisServices;

namespace ABMServer.OLAP.SSAS
{
    /// <summary>
    /// Wraps one command dimension together with the AMO dimension built for it; every field is set
    /// in the three-argument constructor and none is changed afterwards except the lazily cached
    /// name.
    /// </summary>
    public class Dimension
    {
        #region attributes
        /// <summary>
        /// com_stage is a reference to a stage defining a dimension (com_dimension)
        /// </summary>
        private ABMServer.XML.CubeCommand.Stage _com_stage;

        /// <summary>
        /// a reference to the com-element of the com-server that is represented in this AMO object
        /// </summary>
        private ABMServer.XML.CubeCommand.Dimension _com_dimension;

        /// <summary>
        /// a reference to the AMO cube that contains this dimension
        /// </summary>
        private Cube _parent;

        /// <summary>
        /// Dimension from the AMO object model
        /// </summary>
        private Microsoft.AnalysisServices.Dimension _amo_dimension;

        /// <summary>
        /// Dimension's name as seen by the OLAP server
        /// </summary>
        private string _name;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds nothing and leaves every reference unset; the properties that read the stage or
        /// the command dimension need the three-argument constructor.
        /// </summary>
        public Dimension() { }

        /// <summary>
        /// create a dimension object
        /// </summary>
        /// <param name="stage">the stage that contains the "dimension"</param>
        /// <param name="dimension">a com element representing a dimension supplied to the server</param>
        /// <param name="cube">the AMO cube that is going to contain this dimension</param>
        public Dimension(ABMServer.XML.CubeCommand.Stage stage, ABMServer.XML.CubeCommand.Dimension dimension, Cube cube)
        {
            // The three references must be stored before create_underlying_dimension runs, because
            // the builders read the stage and dimension names and reach the database through
            // _parent.
            _com_stage = stage;
            _com_dimension = dimension;
            _parent = cube;

            // Building happens during construction, so creating a second Dimension with the same
            // Name replaces the AMO dimension that the first one added, whenever one of the
            // builders runs.
            create_underlying_dimension();
        }

        #endregion

        #region Properties
        /// <summary>
        /// an AMO Dimension object
        /// </summary>
        public Microsoft.AnalysisServices.Dimension amoDimension
        {
            get
            {
                // Null when a builtin dimension's stage or name matched none of the cases in
                // create_one_builtin_dimension.
                return _amo_dimension;
            }
        }

        /// <summary>
        /// the "clean" name of a dimension as it comes from a com element - before appending the stage info
        /// </summary>
        public string PlainName
        {
            get
            {
                // Reads the command dimension name on every call; unlike Name, no stage or cube
                // suffix is added and nothing is cached.
                return CSSAS.CleanString(_com_dimension.Name);
            }
        }

        /// <summary>
        /// The dimension's name - as it will appear inside a cube
        /// </summary>
        public string Name
        {
            // The name is composed on the first call and kept in _name, so later changes to the
            // command dimension or its stage do not alter it.
            get
            {
                //figure out the name only on the first call
                if (_name == null)
                    get_name();

                return _name;
            }
        }

        /// <summary>
        /// used to refer to a dimension - from MDX Measures.ALIAS_NAME is a valid value
        /// </summary>
        public string Alias
        {
            get
            {
                // Joins stage name and internal name with no separator, e.g. stage "S" and
                // internal name "D7" give "SD7".
                return String.Format("{0}{1}", _com_stage.Name, _com_dimension.InternalName);
            }
        }

        /// <summary>
        /// a reference to the com-element of the com-server that is represented in this AMO object
        /// </summary>
        public ABMServer.XML.CubeCommand.Dimension comDimension
        {
            get
            {
                return _com_dimension;
            }
        }

        /// <summary>
        /// return com_stage
        /// </summary>
        public ABMServer.XML.CubeCommand.Stage comStage
        {
            get
            {
                return _com_stage;
            }
        }

        /// <summary>
        /// a reference to the AMO cube that contains this dimension
        /// </summary>
        public Cube Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// The name this Dimension class uses for the given com dimension
        /// </summary>
        /// <returns>The dimension name</returns>
        public string QualifiedDimensionName(ABMServer.XML.CubeCommand.Dimension dimension)
        {
            // Applies the same naming rules as Name to any command dimension, without caching; for
            // a non-MSC cube the suffix still comes from this object's _parent, not from the given
            // dimension's cube.
            return my_get_name(dimension);
        }

        #endregion

        #region helper methods

        /// <summary>
        /// count how many records are going to be loaded into the cube for this dimension
        /// </summary>
        private int count_rows(Dimension dimension)
        {
            // The count comes from the command element, not from a database query; the builders
            // add it to several estimated-row totals.
            return dimension.comDimension.Count;
        }

        /// <summary>
        /// create the AMO dimension
        /// </summary>
        private void create_underlying_dimension()
        {
            // Non-builtin dimensions are always flat, typed "user" (Regular) and ordered by their
            // DisplayOrder columns; builtin ones go through the stage dispatch, which can yield
            // null.
            _amo_dimension = _com_dimension.IsBuiltin ? create_one_builtin_dimension() : create_flat_dimension("user", Microsoft.AnalysisServices.OrderBy.AttributeKey, "DisplayOrder");
        }

        private Microsoft.AnalysisServices.Dimension create_one_builtin_dimension()
        {
            #region check_stage_type
            // Stage names are compared exactly; the source and destination constants have trailing
            // spaces trimmed first, so a stage name must equal the trimmed constant to match.
            if(_com_stage.Name == OLAPControl.sCmn)
            {
                return create_common_dimension();
            }
            else if(_com_stage.Name == OLAPControl.sSrc.TrimEnd(' '))
            {
                return create_src_dimension();
            }
            else if(_com_stage.Name == OLAPControl.sDst.TrimEnd(' '))
            {
                return create_dst_dimension();
            }
            #endregion

            // A builtin dimension in any other stage gets no AMO dimension, and amoDimension stays
            // null.
            return null;
        }

        private Microsoft.AnalysisServices.Dimension create_dst_dimension()
        {
            // Driver is parent-child in both source and destination; Module is a star dimension
            // whose key attribute gets a default member only here, in the destination stage.
            if(_com_dimension.Name == OLAPControl.sDimDriver)
                return create_parent_child_dimension(Microsoft.AnalysisServices.OrderBy.Name, "", OLAPControl.sDimDriver + " L*");
            else if(_com_dimension.Name == OLAPControl.sDimModule)
                return create_star_dimension(true);
            // Any other builtin name in the destination stage yields null.
            return null;
        }

        private Microsoft.AnalysisServices.Dimension create_src_dimension()
        {
            // Same dispatch as the destination stage, except that the module star dimension gets
            // no default member.
            if(_com_dimension.Name == OLAPControl.sDimDriver)
                return create_parent_child_dimension(Microsoft.AnalysisServices.OrderBy.Name, "", OLAPControl.sDimDriver + " L*");
            else if(_com_dimension.Name == OLAPControl.sDimModule)
                return create_star_dimension(false);
            return null;
        }

        private Microsoft.AnalysisServices.Dimension create_common_dimension()
        {
            // Period orders members by the StartDate columns and is typed Time; scenario orders by
            // name with no order column and is typed Scenario.
            if(_com_dimension.Name == OLAPControl.sDimPeriod)
            {
                return create_flat_dimension("period", Microsoft.AnalysisServices.OrderBy.AttributeKey, "StartDate");
            }
            else if(_com_dimension.Name == OLAPControl.sDimScenario)
            {
                return create_flat_dimension("scenario", Microsoft.AnalysisServices.OrderBy.Name, "");
            }
            // CE type and reciprocal dimensions are built only when the containing cube's command
            // type is exactly "SSC"; otherwise they fall through to null.
            if("SSC" == _parent.comCube.Type)
            {
                if(_com_dimension.Name == OLAPControl.sDimCEType)
                {
                    return create_parent_child_dimension(Microsoft.AnalysisServices.OrderBy.Name, "", OLAPControl.sDimCEType + " L*");
                }
                else if(_com_dimension.Name == OLAPControl.sDimReciprocal)
                    return create_star_dimension(false);
            }
            return null;
        }

        //Driver dimension is no longer a dim for keys only parent-child is used for both source and destination DRIVER dims
        private Microsoft.AnalysisServices.Dimension create_flat_dimension(string dimType, Microsoft.AnalysisServices.OrderBy order_by, string order_by_field)
        {

            #region create dim
            // An existing dimension with the same Name is removed so that the add below does not
            // clash; this discards all of its attributes and hierarchies, so every Find on the new
            // dimension sees only what this run added.
            Microsoft.AnalysisServices.Dimension dim = _parent.Parent.amoDB.Dimensions.Find(Name);
            if(dim != null)
                _parent.Parent.amoDB.Dimensions.Remove(dim);

            // Name serves as both the name and the ID of the new dimension.
            dim = _parent.Parent.amoDB.Dimensions.Add(Name, Name);

            // The dimension was just added, so the annotation is always added here; it records
            // which kind of flat dimension this is.
            if(dim.Annotations.Find("dimension_type") == null)
                dim.Annotations.Add(new Microsoft.AnalysisServices.Annotation("dimension_type", dimType));

            // dimType maps to the AMO type: period to Time, scenario to Scenario, anything else to
            // Regular.
            set_common_dim_attributes(dim, get_dimension_type(dimType), comDimension.AllLevelName);
            #endregion

            #region linked
            // Table name in the cube's data source view; the level attributes bind their key, name
            // and order columns to it.
            string ut_table_name = OLAPControl.XlateSpace(_com_dimension.QualifiedAlias);
            string key_name = String.Format("{0}{1} Key", OLAPControl.XlateSpace(_com_stage.Name), _com_dimension.Name);

            // Each flat dimension adds its row count once to the measure group and cube estimates,
            // even when it has no levels.
            int dim_count = count_rows(this);

            _parent.measureGroup.EstimatedRows += dim_count;
            _parent.amoCube.EstimatedRows += dim_count;

            #region levels
            // A dimension with null or empty Levels gets no attributes or hierarchy, only the
            // shared settings.
            if(_com_dimension.Levels != null && 0 < _com_dimension.Levels.Count)
            {
                #region attributes
                Microsoft.AnalysisServices.DimensionAttribute lastAttribute = null;

                // because all levels have been shifted left by one,
                // we have to start building the level hierarchy from the last level towards the first one
                // otherwise, the top-med levels do not have relationships set up properly
                List< ABMServer.XML.CubeCommand.Level> levels = new List< ABMServer.XML.CubeCommand.Level>(_com_dimension.Levels);
                // After the reversal, the last level is processed first with previousLevel null
                // and becomes the key attribute; each earlier level is then linked from the one
                // processed before it. For levels A, B, C: C is the key, C relates to B, and B
                // relates to A.
                levels.Reverse();

                foreach(  ABMServer.XML.CubeCommand.Level level in levels ) 
                {
                    Parent.Parent.Log("create attribute for " + level.Name + "  (dim all: " + comDimension.AllLevelName + ")");

                    // Stage name, dimension name and translated level name are joined with no
                    // separators; the hierarchy loop below rebuilds the same string as each
                    // level's SourceAttributeID, so the two formats must stay identical.
                    string dim_attrib_name = string.Format("{0}{1}{2}", _com_stage.Name, _com_dimension.Name, OLAPControl.XlateLevelName(level.Name));
                    // Name of this level's display-order attribute, e.g. field DisplayOrder and
                    // attribute X give DisplayOrder_X.
                    string name_column_alias = order_by_field + "_" + dim_attrib_name;
                    lastAttribute = create_level_attribute(dim, dim_attrib_name, order_by, order_by_field, name_column_alias, ut_table_name, lastAttribute, level);
                    // Every level attribute gets the same estimate, the dimension's whole row
                    // count.
                    lastAttribute.EstimatedCount = dim_count;
                }
                #endregion

                #region hierarchy
                // The hierarchy name depends on the cube kind: MSC cubes use the translated stage
                // name plus the dimension name, and other cubes use the qualified alias.
                if(_com_dimension.Cube.IsMSCCube)
                {
                    key_name = String.Format("{0}{1}", OLAPControl.XlateSpace(_com_dimension.Stage.Name), _com_dimension.Name);
                }
                else
                {
                    key_name = _com_dimension.QualifiedAlias;
                }

                Parent.Parent.Log("create hierarchy to contain levels: " + key_name);
                // On the freshly added dimension this finds nothing, so a new hierarchy is added.
                Microsoft.AnalysisServices.Hierarchy hier = dim.Hierarchies.Find(key_name);

                if(hier == null)
                {
                    hier = dim.Hierarchies.Add(key_name);
                }

                // The hierarchy's All member takes the plural name, while the dimension's
                // attribute All member name came from AllLevelName.
                hier.AllMemberName = _com_dimension.PluralName;
                
                #region levels
                // Levels are added in their original order, so the hierarchy runs from the first
                // to the last level, while the attribute relationships were built starting from
                // the last one.
                foreach(XML.CubeCommand.Level level in _com_dimension.Levels)
                {
                    Parent.Parent.Log("create level " + level.Name);
                    Microsoft.AnalysisServices.Level lvl = hier.Levels.Find(OLAPControl.XlateLevelName(level.Name));
                    if(lvl == null)
                    {
                        lvl = hier.Levels.Add(OLAPControl.XlateLevelName(level.Name));
                    }

                    string dim_attrib_name = string.Format("{0}{1}{2}", _com_stage.Name, _com_dimension.Name, OLAPControl.XlateLevelName(level.Name));
                    
                    // Binds the level to the attribute created above through the same composed
                    // string, not through the attribute object's ID.
                    lvl.SourceAttributeID = dim_attrib_name;
                }
                #endregion
                #endregion
            }
            #endregion

            #endregion

            return dim;
        }

        /// <summary>
        /// Builds a dimension with one hidden key attribute on the Id column and a single-level
        /// hierarchy over it; when set_default_member is true, the key attribute's default member
        /// is the stage's final module.
        /// </summary>
        private Microsoft.AnalysisServices.Dimension create_star_dimension(bool set_default_member)
        {
            #region create dim
            Microsoft.AnalysisServices.Dimension dim = _parent.Parent.amoDB.Dimensions.Find(Name);
            if(dim != null)
                _parent.Parent.amoDB.Dimensions.Remove(dim);
            dim = _parent.Parent.amoDB.Dimensions.Add(Name, Name);

            // Star dimensions are always Regular and, unlike flat ones, get no dimension_type
            // annotation.
            set_common_dim_attributes(dim, DimensionType.Regular, comDimension.AllLevelName);
            #endregion

            #region linked

            // The stage name is trimmed of trailing spaces and parts are separated by spaces, e.g.
            // stage "S " and dimension "D" give "S D Key".
            string st = _com_stage.Name.TrimEnd(' ');
            string key_name = String.Format("{0} {1} Key", st, _com_dimension.Name);

            // look for an existing attribute
            DimensionAttribute star_module_attrib = dim.Attributes.Find(key_name);

            if(star_module_attrib == null)
            {
                // add a new attribute, if does not exit
                star_module_attrib = dim.Attributes.Add(key_name);
            }
            else
            {
                // reuse the existing attribute, if one is found 
                star_module_attrib.KeyColumns.Clear();
                star_module_attrib.AttributeRelationships.Clear();
            }
            star_module_attrib.Usage = Microsoft.AnalysisServices.AttributeUsage.Key;
            star_module_attrib.Type = Microsoft.AnalysisServices.AttributeType.Regular;

            star_module_attrib.OrderBy = Microsoft.AnalysisServices.OrderBy.Name;

            string tbl_name = OLAPControl.XlateSpace(_com_dimension.QualifiedAlias);
            // The key is the Id column of the qualified-alias table in the cube's data source
            // view.
            star_module_attrib.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, tbl_name, "Id"));

            // A separate name column is bound only when the name field differs from Id; otherwise
            // members are named by their key.
            if("Id" != this._com_dimension.DimensionTableNameField)
            {
                star_module_attrib.NameColumn = Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, tbl_name, _com_dimension.DimensionTableNameField);
            }

            if(set_default_member == true)
            {
                // Builds an MDX key reference of the form [S D Key].&[value] from the stage's
                // final module, so the default member is the member with that key.
                star_module_attrib.DefaultMember = "[" + key_name + "].&[" + _com_stage.FinalModule + "]";
            }

            // Hidden as a hierarchy of its own; members are browsed through the qualified-alias
            // hierarchy built below.
            star_module_attrib.AttributeHierarchyVisible = false;

            // The row count sets the attribute estimate and is added once to the measure group and
            // cube totals.
            int dim_count = count_rows(this);
            star_module_attrib.EstimatedCount = dim_count;
            _parent.measureGroup.EstimatedRows += dim_count;
            _parent.amoCube.EstimatedRows += dim_count;

            // Non-leaf data is hidden and member names are declared unique, in line with the
            // hierarchy below disallowing duplicate names.
            star_module_attrib.MembersWithData = Microsoft.AnalysisServices.MembersWithData.NonLeafDataHidden;
            star_module_attrib.MemberNamesUnique = true;

            #region hierarchy

            // create a hierarchy with a single level based on the key attribute
            key_name = this._com_dimension.QualifiedAlias;

            // From here key_name holds the qualified alias rather than the key attribute name; it
            // names both the hierarchy and, after translation, its single level.
            Microsoft.AnalysisServices.Hierarchy hier = dim.Hierarchies.Find(key_name);
            if(hier == null)
            {
                hier = dim.Hierarchies.Add(key_name);
            }
            // and name it accordingly
            hier.AllMemberName = _com_dimension.AllLevelName;
            hier.AllowDuplicateNames = false;

            Microsoft.AnalysisServices.Level lvl = hier.Levels.Find(OLAPControl.XlateLevelName(key_name, false, true));
            if(lvl == null)
            {
                lvl = hier.Levels.Add(OLAPControl.XlateLevelName(key_name, false, true));
            }
            // The level points at the attribute's actual ID rather than at a rebuilt string.
            lvl.SourceAttributeID = star_module_attrib.ID;
            #endregion

            #endregion
            return dim;
        }

        /// <summary>
        /// Builds a parent-child dimension: a Parent attribute on ParentId, a hidden Key attribute
        /// on Id related to it, and, when order_by_field is set, an attribute on that column that
        /// orders the key. All callers here pass an empty order field, so that last part is skipped
        /// for them.
        /// </summary>
        private Microsoft.AnalysisServices.Dimension create_parent_child_dimension(Microsoft.AnalysisServices.OrderBy order_by, string order_by_field, string level_template)
        {
            #region create dim
            Microsoft.AnalysisServices.Dimension dim = _parent.Parent.amoDB.Dimensions.Find(Name);
            if(dim != null)
                _parent.Parent.amoDB.Dimensions.Remove(dim);
            dim = _parent.Parent.amoDB.Dimensions.Add(Name, Name);

            // Only a period dimension is typed Time; every other name gets Regular.
            Microsoft.AnalysisServices.DimensionType type = (_com_dimension.Name == OLAPControl.sDimPeriod)? DimensionType.Time: DimensionType.Regular;

            set_common_dim_attributes(dim, type, comDimension.AllLevelName);
            #endregion

            #region linked

            // Uses the command dimension's own stage rather than _com_stage, with trailing spaces
            // trimmed, e.g. stage "S " and dimension "D" give "S D".
            string st = _com_dimension.Stage.Name.TrimEnd(' ');
            string key_name = String.Format("{0} {1}", st, _com_dimension.Name);

            // look for an existing attribute
            DimensionAttribute dimensionAttribute = dim.Attributes.Find(key_name);

            // When the parent attribute is new, any other Parent-usage attributes are removed
            // first, since a dimension can hold only one; they are gathered into a list before
            // removal so the collection is not changed while it is enumerated.
            if(dimensionAttribute == null)
            {
                // make sure that all "parent" attributes are gone
                ArrayList key_list = new ArrayList();
                foreach(DimensionAttribute attr in dim.Attributes)
                {
                    if(attr.Usage == Microsoft.AnalysisServices.AttributeUsage.Parent)
                    {
                        key_list.Add(attr);
                    }
                }
                foreach(DimensionAttribute attr in key_list)
                {
                    dim.Attributes.Remove(attr);
                }

                // add a new attribute, if does not exit
                dimensionAttribute = dim.Attributes.Add(key_name);
            }
            else
            {
                // reuse the existing attribute, if one is found 
                dimensionAttribute.AttributeRelationships.Clear();
                dimensionAttribute.KeyColumns.Clear();
            }
            dimensionAttribute.Usage = Microsoft.AnalysisServices.AttributeUsage.Parent;
            dimensionAttribute.Type = Microsoft.AnalysisServices.AttributeType.Regular;

            string ut_table_name = OLAPControl.XlateSpace(_com_dimension.QualifiedAlias);
            // ParentId as the key makes the hierarchy recursive: each row points to its parent
            // row's Id.
            dimensionAttribute.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, ut_table_name, "ParentId"));

            if("Id" != this._com_dimension.DimensionTableNameField)
            {
                dimensionAttribute.NameColumn = Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, ut_table_name, _com_dimension.DimensionTableNameField);
            }

            // By default a row is a root when its parent is blank, itself or missing; driver
            // dimensions treat a row as a root only when its ParentId equals its own Id.
            dimensionAttribute.RootMemberIf = RootIfValue.ParentIsBlankSelfOrMissing;
            if(_com_dimension.Name == OLAPControl.sDimDriver)
                dimensionAttribute.RootMemberIf = RootIfValue.ParentIsSelf;

            // Generated levels are named from level_template, where the asterisk stands for each
            // level's number.
            dimensionAttribute.NamingTemplate = level_template;
            // Caption of the extra member under which a non-leaf node's own data is shown.
            dimensionAttribute.MembersWithDataCaption = "(* data)";
            dimensionAttribute.IsAggregatable = true;

            // This builder adds the row count to the measure group and cube totals twice, once for
            // the parent attribute and again for the key attribute below.
            int dim_count = count_rows(this);
            dimensionAttribute.EstimatedCount = dim_count;
            _parent.measureGroup.EstimatedRows += dim_count;
            _parent.amoCube.EstimatedRows += dim_count;

            #region attributes
            // look for an existing attribute
            DimensionAttribute id_attribute = dim.Attributes.Find(Name + "Id");

            // The key attribute is named after the dimension's Name with "Id" appended.
            if(id_attribute == null)
            {
                // add a new attribute, if does not exit
                id_attribute = dim.Attributes.Add(Name + "Id");
            }
            else
            {
                // reuse the existing attribute, if one is found 
                id_attribute.KeyColumns.Clear();
                id_attribute.AttributeRelationships.Clear();
            }
            id_attribute.Usage = Microsoft.AnalysisServices.AttributeUsage.Key;
            id_attribute.Type = Microsoft.AnalysisServices.AttributeType.Regular;

            id_attribute.OrderBy = Microsoft.AnalysisServices.OrderBy.Name;

            id_attribute.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, ut_table_name, "Id"));

            if("Id" != this._com_dimension.DimensionTableNameField)
            {
                id_attribute.NameColumn = Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, ut_table_name, _com_dimension.DimensionTableNameField);
            }

            // The key attribute relates rigidly to the parent attribute by its ID, and the
            // relationship is hidden.
            Microsoft.AnalysisServices.AttributeRelationship atribRel = new Microsoft.AnalysisServices.AttributeRelationship(dimensionAttribute.ID);
            atribRel.Visible = false;
            atribRel.RelationshipType = Microsoft.AnalysisServices.RelationshipType.Rigid;
            id_attribute.AttributeRelationships.Add(atribRel);
            id_attribute.EstimatedCount = dim_count;
            _parent.measureGroup.EstimatedRows += dim_count;
            _parent.amoCube.EstimatedRows += dim_count;

            // OrderBy was already set to Name above; the caller's order_by set next is the value
            // that remains.
            id_attribute.AttributeHierarchyVisible = false;
            id_attribute.OrderBy = order_by;
            #endregion
            #region display by order attribute
            // Skipped for a null or empty order field.
            if(null != order_by_field && "" != order_by_field)
            {
                DimensionAttribute uordr_attr = dim.Attributes.Find(order_by_field);
                if(null == uordr_attr)
                    uordr_attr = dim.Attributes.Add(order_by_field);
                else
                    uordr_attr.KeyColumns.Clear();

                uordr_attr.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, ut_table_name, order_by_field));
                uordr_attr.AttributeHierarchyEnabled = false;
                // The order column is typed Date and has no hierarchy of its own.
                uordr_attr.Type = AttributeType.Date;

                // The rigid relationship is added only once, since a reused attribute may already
                // have it.
                if(null == id_attribute.AttributeRelationships.Find(uordr_attr.ID))
                {
                    Microsoft.AnalysisServices.AttributeRelationship atribRel2 = new Microsoft.AnalysisServices.AttributeRelationship(uordr_attr.ID);
                    atribRel2.RelationshipType = Microsoft.AnalysisServices.RelationshipType.Rigid;
                    id_attribute.AttributeRelationships.Add(atribRel2);
                }
                id_attribute.OrderByAttributeID = uordr_attr.ID;
                #endregion
            }
            #endregion

            return dim;
        }

        /// <summary>
        /// Shared settings for every builder: the type, the All member name, no unknown member,
        /// null or duplicate keys reported while processing continues, and binding to the data
        /// source view named "ABMDSV" plus the cube's name.
        /// </summary>
        private void set_common_dim_attributes(Microsoft.AnalysisServices.Dimension dim, DimensionType dimensionType, string all_level_name)
        {
            dim.Type = dimensionType;
            dim.AttributeAllMemberName = all_level_name;
            dim.UnknownMember = Microsoft.AnalysisServices.UnknownMemberBehavior.None;

            // A new ErrorConfiguration replaces any earlier one, so only these two options differ
            // from its defaults.
            dim.ErrorConfiguration = new ErrorConfiguration();
            dim.ErrorConfiguration.NullKeyNotAllowed = Microsoft.AnalysisServices.ErrorOption.ReportAndContinue;
            dim.ErrorConfiguration.KeyDuplicate = Microsoft.AnalysisServices.ErrorOption.ReportAndContinue;

            // For a cube named "C1" the view ID is "ABMDSVC1".
            dim.Source = new Microsoft.AnalysisServices.DataSourceViewBinding("ABMDSV" + _parent.Name);
        }

        /// <summary>
        /// Adds or reuses one level attribute keyed on Id_&lt;level id&gt; and named by the
        /// translated level-name column, links it from previousLevel, and for key or name ordering
        /// adds an order attribute and orders by it. The attribute is returned so the next level
        /// can link from it.
        /// </summary>
        private Microsoft.AnalysisServices.DimensionAttribute create_level_attribute(Microsoft.AnalysisServices.Dimension dim, string dim_attr_name, Microsoft.AnalysisServices.OrderBy order_by,
            string order_by_field, string order_name, string friendly_name, DimensionAttribute previousLevel, ABMServer.XML.CubeCommand.Level com_level)
        {
            Parent.Parent.Log("dimension level attribute: " + dim_attr_name + "   (order: " + order_name + ")");

            #region add the level attribute
            Microsoft.AnalysisServices.DimensionAttribute levAttr = dim.Attributes.Find(dim_attr_name);

            if(levAttr == null)
            {
                levAttr = dim.Attributes.Add(dim_attr_name);
            }
            else
            {
                levAttr.KeyColumns.Clear();
                levAttr.AttributeRelationships.Clear();
            }

            // if parent level does exist, out level is regular, otherwise it is the key
            levAttr.Usage = (null == previousLevel) ? Microsoft.AnalysisServices.AttributeUsage.Key : Microsoft.AnalysisServices.AttributeUsage.Regular;
            levAttr.Type = Microsoft.AnalysisServices.AttributeType.Regular;

            // Level attributes are hidden; they are browsed only through the hierarchy levels.
            levAttr.AttributeHierarchyVisible = false;

            // set the Key of this level
            levAttr.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, friendly_name, "Id_" + com_level.Id));
            // mark this level as the name holder
            levAttr.NameColumn = Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, friendly_name, OLAPControl.XlateLevelName(com_level.Name));

            //level id == 0 is a default  for d nodes that never used by any ce type/period/etc
            if(com_level.Id == 0)
                levAttr.IsAggregatable = false;

            // attempt to link the newly added level attribute to previous one
            Microsoft.AnalysisServices.AttributeRelationship relat = new Microsoft.AnalysisServices.AttributeRelationship(levAttr.ID);
            // The first call has no previous level, so nothing points to the key attribute; each
            // later level is reached from the one built before it.
            if(null != previousLevel)
                previousLevel.AttributeRelationships.Add(relat);
            #endregion

            #region add display order for the level, if needed
            // Only key or name ordering uses a separate order attribute; any other kind is set
            // directly on the level attribute.
            if(order_by == Microsoft.AnalysisServices.OrderBy.AttributeKey || order_by == Microsoft.AnalysisServices.OrderBy.AttributeName)
            {
                // For level id 3 and field DisplayOrder, the order attribute's key columns are
                // DisplayOrder_3 and Id_3.
                DimensionAttribute uOrdAttr = create_display_order_attribute(dim, order_by_field, order_name, friendly_name, com_level.Id);

                // add the level to the the new (uesless) attribute
                relat = new Microsoft.AnalysisServices.AttributeRelationship(uOrdAttr.ID);
                levAttr.AttributeRelationships.Add(relat);

                // make sure the level is ordered by the useless attribute
                levAttr.OrderBy = order_by;
                // With AttributeKey ordering, members sort by the order attribute's composite key:
                // the order value first, then Id.
                levAttr.OrderByAttributeID = uOrdAttr.ID;
            }
            else
            {
                levAttr.OrderBy = order_by;
            }
            #endregion 

            return levAttr;
        }

        /// <summary>
        /// The two-column key (order value, then level Id) keeps equal order values apart; the name
        /// column is the order value itself.
        /// </summary>
        private Microsoft.AnalysisServices.DimensionAttribute create_display_order_attribute(Microsoft.AnalysisServices.Dimension dim, string order_by_field, string order_name, string friendly_name, int levId)
        {
            DimensionAttribute dimAttr = dim.Attributes.Find(order_name);
            if(dimAttr == null)
            {
                dimAttr = dim.Attributes.Add(order_name);
            }
            else
            {
                dimAttr.KeyColumns.Clear();
            }

            // Disabled and hidden: the attribute exists only to sort the level.
            dimAttr.AttributeHierarchyEnabled = false;
            dimAttr.AttributeHierarchyVisible = false;

            dimAttr.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, friendly_name, order_by_field + "_" + levId));
            dimAttr.KeyColumns.Add(Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, friendly_name, "Id_" + levId));
            dimAttr.NameColumn = Parent.Parent.Parent.Parent.CreateDataItem(_parent.CubeDSV, friendly_name, order_by_field + "_" + levId);
            // The name column is set to a wide string type even when the order field, such as
            // StartDate, holds dates.
            dimAttr.NameColumn.DataType = OleDbType.WChar;

            return dimAttr;
        }

        /// <summary>
        /// return the dimension name that this Dimension class uses to represent a dimension
        /// </summary>
        private void get_name()
        {
            // Called only from the Name getter, whose cache keeps this from running twice.
            _name = my_get_name(_com_dimension);
        }

        /// <summary>
        /// return the dimension name that this Dimension class uses to represent a dimension
        /// </summary>
        private string my_get_name(ABMServer.XML.CubeCommand.Dimension com_dimension)
        {
            string dim_name = "";
            string cube_type = "";
            // Append character for SSC cubes
            if(!com_dimension.Cube.IsMSCCube)
            {
                // The suffix is the containing cube's command type for non-MSC cubes and the cube
                // id for MSC cubes.
                cube_type = _parent.comCube.Type;
            }
            else if(com_dimension.Cube.IsMSCCube)
            {
                cube_type = com_dimension.Cube.Id.ToString();
            }

            // Append stage name
            if(com_dimension.Name == OLAPControl.sDimCEType)
            {
                dim_name = string.Format("{0}{1}", com_dimension.Stage.Name, com_dimension.Name) + cube_type;
            }
            else if(com_dimension.Name == OLAPControl.sDimDriver)
            {
                dim_name = string.Format("{0} {1}", com_dimension.Stage.Name, com_dimension.Name) + cube_type;
            }
            else if(com_dimension.Name == OLAPControl.sDimMeasure)
            {
                dim_name = string.Format("{0}{1}", com_dimension.Stage.Name, com_dimension.Name)+ cube_type;
            }
            else if(com_dimension.Name == OLAPControl.sDimModule)
            {
                dim_name = string.Format("{0} {1}", com_dimension.Stage.Name, com_dimension.Name) + cube_type;
            }
            else if(com_dimension.Name == OLAPControl.sDimReciprocal)
            {
                dim_name = string.Format("{0}{1}", com_dimension.Stage.Name, com_dimension.Name) + cube_type;
            }
            // This chain sets dim_name in every case: period, scenario, non-MSC and MSC. Non-MSC
            // names put a space between stage and dimension, e.g. stage "S", dimension "D" and
            // cube type "SSC" give "S DSSC".
            if(com_dimension.Name == OLAPControl.sDimPeriod)
            {
                // Period trims only trailing spaces of the stage name, while scenario trims both
                // ends.
                dim_name = string.Format("{0} {1}", com_dimension.Stage.Name.TrimEnd(' '), com_dimension.Name) + cube_type;
            }
            else if(com_dimension.Name == OLAPControl.sDimScenario)
            {
                dim_name = string.Format("{0} {1}", com_dimension.Stage.Name.Trim(' '), com_dimension.Name) + cube_type;
            }
            else if(!com_dimension.Cube.IsMSCCube)
            {
                dim_name = string.Format("{0} {1}", com_dimension.Stage.Name, com_dimension.Name) + cube_type;
            }
            else if(com_dimension.Cube.IsMSCCube)
            {
                // MSC names put the cube id after a space and take no cube-type suffix;
                // stage-based cubes use the stage name, others the stage's RefNum when it is set
                // and the stage name otherwise.
                if(com_dimension.Cube.IsStageBased)
                {
                    dim_name = String.Format("{0}{1} {2}", OLAPControl.XlateSpace(com_dimension.Stage.Name), com_dimension.Name, com_dimension.Cube.Id);
                }
                else
                {
                    dim_name = String.Format("{0}{1} {2}", OLAPControl.XlateSpace(com_dimension.Stage.RefNum != null ? com_dimension.Stage.RefNum : com_dimension.Stage.Name), com_dimension.Name, com_dimension.Cube.Id);
                }
            }

            // Invalid dimension characters are replaced first, then the dimension-name translation
            // is applied to the result.
            dim_name = OLAPControl.XlateName(dim_name, OLAPControl.sInvalidDimChar);
            dim_name = OLAPControl.XlateDimensionName(dim_name, false, true);

            return dim_name;
        }

        /// <summary>
        /// Unknown types, like the explicit "user" case, map to Regular.
        /// </summary>
        private DimensionType get_dimension_type(string dimType)
        {
            switch(dimType)
            {
                case "period":
                    return DimensionType.Time;
                case "scenario":
                    return DimensionType.Scenario;
                case "user":
                    return DimensionType.Regular;
            }
            return DimensionType.Regular;
        }
        #endregion
    }
}
