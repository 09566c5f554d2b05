/*
 * Holds the string literals that the server's XML code uses as element names, attribute names and
 * fixed attribute values, as public static string fields of one class grouped by area: model
 * context, properties, drivers, reports, workspaces, licensing, import and export, currency, cubes
 * and others. The class builds and parses no XML itself; keeping each spelling in one field lets a
 * writer and a reader of the same document refer to one name. XML names are case-sensitive and C#
 * string == is an ordinal comparison, so a one-letter or case difference gives a different name.
 * Many fields share a literal, and several literals differ from each other only in case or in a
 * suffix. The fields are neither const nor readonly, so any code can reassign one at run time, and
 * every later reader in the application domain then sees the new value.
 */
using System;
using System.Data;
using System.Xml;


namespace ABMServer.XML
{
	/// <summary>
	/// Only static fields are declared here. The class is neither static nor given a constructor,
	/// so the compiler adds a public parameterless one, and an instance can be created but carries
	/// no state. The field initializers run during the type's static initialization, before a field
	/// is first read. Because the fields are not const, they cannot be used as switch case labels
	/// or attribute arguments. Other assemblies load each value at run time instead of copying it
	/// in at compile time, so editing a literal here changes what they read without rebuilding
	/// them.
	/// </summary>
	public class AbmXmlTags
	{
		///------------------------------------------------
		///----------------- Prefix -----------------------
		///------------------------------------------------
		///----- General -----
		public static string ABCXML_ITEMS_TAG = "Items";
		/// <summary>
		/// Singular partner of ABCXML_ITEMS_TAG. An exact match on "Item" does not match "Items",
		/// but StartsWith("Item") is true for both, so a prefix test cannot tell the two apart.
		/// </summary>
		public static string ABCXML_ITEM_TAG = "Item";
		public static string ABCXML_ITEM_ID_ATTR = "ItemId";
		public static string ABCXML_ITEM_TYPE_ATTR = "ItemType";
		public static string ABCXML_CONFIRMED_ITEM_ID_ATTR = "ConfirmedItemId";
		public static string ABCXML_PROPOSED_ITEM_ID_ATTR = "ProposedItemId";
		/// <summary>
		/// ABCXML_LICENSE_TYPE_ATTR and ABCXML_WS_TYPE_TAG hold the same literal. The lowercase
		/// "type" used by the service-operation and compatibility fields is a different XML name,
		/// because XML names are case-sensitive.
		/// </summary>
		public static string ABCXML_TYPE_ATTR = "Type";
		public static string ABCXML_TYPE_ID_ATTR = "TypeId";
		/// <summary>
		/// "Id" is also the literal of ABCXML_USER_ID_ATTRIB, ABCXML_WS_NODEID_TAG,
		/// ABCXML_FIELDNAME_ID and ABCXML_BI_ID. It does not match the lowercase "id" of
		/// ABCXML_COMPAT_CLIENT_ID.
		/// </summary>
		public static string ABCXML_ID_ATTR = "Id";
		/// <summary>
		/// The same "Name" literal is held by ABCXML_API_NAME_ATTR, ABCXML_USER_NAME_ATTRIB,
		/// ABCXML_WS_NAME_TAG, ABCXML_WSITEM_NAME_TAG, ABCXML_BI_NAME, ABCXML_AD_NAME_ATTR and
		/// other fields. Equal C# literals are interned, so these fields begin as references to one
		/// string object. Reassigning one of them changes only that field.
		/// </summary>
		public static string ABCXML_NAME_ATTR = "Name";
		public static string ABCXML_NAMES_ATTR = "Names";
		/// <summary>
		/// ABCXML_REFNUM_ATTR, ABCXML_API_REFNUM_ATTR and ABCXML_AD_REFERENCE_ATTR hold the same
		/// "Reference" literal. A reader that looks up the attribute through any of these fields
		/// finds the same attribute.
		/// </summary>
		public static string ABCXML_REFERENCE_ATTR = "Reference";
		public static string ABCXML_PARENT_ID_ATTR = "ParentId";
		/// <summary>
		/// Same literal as ABCXML_WSITEM_STATUS_TAG.
		/// </summary>
		public static string ABCXML_STATUS_ATTR = "Status";
		public static string ABCXML_VALUE_ATTR = "Value";
		/// <summary>
		/// Same literal as ABCXML_DEFAULT_COLUMN. ABCXML_DEFAULT_COLUMN_OLD is the shorter
		/// "DefaultVal", which an exact match on "DefaultValue" does not find.
		/// </summary>
		public static string ABCXML_DEFAULT_VALUE_ATTR = "DefaultValue";
		public static string ABCXML_OLD_VALUE_ATTR = "OldValue";
		/// <summary>
		/// Same literal as ABCXML_PROPERTY_DATATYPE_ATTR. ABCXML_COLUMN_TYPE_ATTR on the next line
		/// likewise equals ABCXML_NAMEDVIEW_COLUMNTYPE_ATTR.
		/// </summary>
		public static string ABCXML_DATA_TYPE_ATTR = "DataType";
		public static string ABCXML_COLUMN_TYPE_ATTR = "ColumnType";
		public static string ABCXML_IS_PUBLIC_ATTR = "IsPublic";
		public static string ABCXML_FIELDS_TAG = "Fields";
		public static string ABCXML_FIELD_TAG = "Field";
		public static string ABCXML_LEVEL_ATTR = "Level";
		public static string ABCXML_LEVEL_NAME_ATTR = "LevelName";
		/// <summary>
		/// '&lt;' and '&gt;' are not allowed in an XML name, so this literal can only be an
		/// attribute value or text. System.Xml writers escape the brackets as &amp;lt; and
		/// &amp;gt;, and parsers return the unescaped text, so a parsed value compares equal to
		/// this literal as written.
		/// </summary>
		public static string ABCXML_NEW_LABEL = "<new>";

		///----- Model context tags / attrs -----
		public static string ABCXML_MODEL_CONTEXT_TAG = "ModelContext";
		/// <summary>
		/// ABCXML_COPY_MODEL_DATA_MODEL_ID and ABCXML_WSOP_STATUS_MSG_OP_MODELID hold the same
		/// literal. ABCXML_CUBE_MODELID_TAG is "modelId" with a lowercase m, which is a different
		/// XML name.
		/// </summary>
		public static string ABCXML_MODEL_ID_ATTR = "ModelId";
		public static string ABCXML_MODEL_GUID_ATTR = "ModelGuid";
		/// <summary>
		/// ABCXML_NAMEDVIEW_COLUMNPERIOD_TAG, ABCXML_AD_PERIOD_ID_ATTR and
		/// ABCXML_WSOP_STATUS_MSG_OP_PERIODID hold the same literal. The import field ending in
		/// PERIOD_ID spells "ID" in capitals, so it does not match this one.
		/// </summary>
		public static string ABCXML_PERIOD_ID_ATTR = "PeriodId";
		public static string ABCXML_PERIOD_NAME_ATTR = "PeriodName";
		public static string ABCXML_PERIOD_REF_ATTR = "PeriodRef";
		/// <summary>
		/// Same literal as ABCXML_NAMEDVIEW_COLUMNSCENARIO_TAG, ABCXML_AD_SCENARIO_ID_ATTR and
		/// ABCXML_WSOP_STATUS_MSG_OP_SCENARIOID.
		/// </summary>
		public static string ABCXML_SCENARIO_ID_ATTR = "ScenarioId";
		public static string ABCXML_SCENARIO_NAME_ATTR = "ScenarioName";
		public static string ABCXML_SCENARIO_REF_ATTR = "ScenarioRef";
		public static string ABCXML_MODULE_ID_ATTR = "ModuleId";
		public static string ABCXML_DIM_VIEW_ID_ATTR = "DimViewId";
		/// <summary>
		/// Same literal as ABCXML_NAMEDVIEW_SOURCEID_TAG and ABCXML_AD_SOURCE_ID_ATTR.
		/// ABCXML_NAMEDVIEW_SOURCEIDTYPE_ATTR is "SourceType", a different name.
		/// </summary>
		public static string ABCXML_SOURCE_ID_ATTR = "SourceId";
		public static string ABCXML_DESTINATION_ID_ATTR = "DestinationId";
		/// <summary>
		/// "Description" is repeated in the property, period, driver, scenario, feature-role,
		/// workspace and model-summary sections. ABCXML_CUBE_DESC_TAG is lowercase "description"
		/// and ABCXML_CLIENT_LANG_DESC is "desc", so neither matches this one.
		/// </summary>
		public static string ABCXML_DESCRIPTION_ATTR = "Description";
		public static string ABCXML_MODELTEMPLATES_TAG = "ModelTemplates";
		public static string ABCXML_MODELTEMPLATE_TAG = "ModelTemplate";
		public static string ABCXML_MODELINFO_TAG = "ModelInfo";
		/// <summary>
		/// This is a four-letter text value, not a null reference. A string holding it is non-null
		/// and differs from both null and "". Being case-sensitive, it also does not equal "null"
		/// or "Null".
		/// </summary>
		public static string ABCXML_NULL_VALUE = "NULL";
		public static string ABCXML_WARNING_TAG = "Warning";
		public static string ABCXML_ERROR_TAG = "Error";
		public static string ABCXML_ABC_REQUEST_TAG = "AbcRequest";
		/// <summary>
		/// ABCXML_VERB_ATTR on the next line holds the same "Verb" literal. Both fields start out
		/// referring to one interned string and stay equal unless one is reassigned.
		/// </summary>
		public static string ABCXML_REQUEST_VERB_ATTR = "Verb";
		public static string ABCXML_VERB_ATTR = "Verb";
		public static string ABCXML_PATH_ATTR = "Path";
		public static string ABCXML_SESSION_TAG = "Session";
		public static string ABCXML_USER_ID_ATTR = "UserId";
		public static string ABCXML_SERVER_NAME_ATTR = "ServerName";
		/// <summary>
		/// Same literal as ABCXML_DRIVER_SEQNUM_ATTR.
		/// </summary>
		public static string ABCXML_SEQUENCE_NUM_ATTR = "SequenceNumber";
		/// <summary>
		/// The literal is "NotificationCategory" despite the shorter field name.
		/// ABCXML_WSOP_STATUS_MSG_CATEGORY is plain "Category", a separate attribute name.
		/// </summary>
		public static string ABCXML_CATEGORY_ATTR = "NotificationCategory";
		public static string ABCXML_MODEL_TAG = "Model";
		public static string ABCXML_REPORT_FILE_ATTR = "ReportFileName";
		public static string ABCXML_REPORT_FILE_CLIENT_ATTR = "ReportFileNameClient";
		public static string ABCXML_REPORT_SYSTEM_ATTR = "IsSystem";
		/// <summary>
		/// Same literal as ABCXML_WSITEM_OWNER_NAME_TAG and ABCXML_WS_OWNERNAME_TAG.
		/// </summary>
		public static string ABCXML_REPORT_OWNER_ATTR = "OwnerName";
		public static string ABCXML_DATABASE_ID_ATTR = "DatabaseId";
		public static string ABCXML_UPLOAD_FILE_ATTR = "UploadFile";
		public static string ABCXML_ROLE_ID_ATTR = "RoleId";
		public static string ABCXML_FEATURE_ID_ATTR = "FeatureId";
		public static string ABCXML_USER_LICENSE_TYPE_ATTR = "UserLicenseType";
		/// <summary>
		/// Same literal as ABCXML_RIGHTS_ATTR in the model permissions group.
		/// </summary>
		public static string ABCXML_FEATURE_RIGHTS_ATTR = "Rights";
		/// <summary>
		/// "yes" and "no" are lowercase, while ABCXML_YES_VALUE is "YES". Under the ordinal == they
		/// are unequal, so a comparison that must accept either has to ignore case, for example
		/// with StringComparison.OrdinalIgnoreCase.
		/// </summary>
		public static string ABCXML_YES_TAG = "yes";
		public static string ABCXML_NO_TAG = "no";
		public static string ABCXML_ACTION_ATTR = "Action";
		public static string ABCXML_NEW_ATTRASSOC_ID_ATTR = "NewAttrAssocId";
		public static string ABCXML_ITEMPROP_INFO_ATTR = "ItemPropertyInfo";
		public static string ABCXML_ATTRIBUTES_TAG = "Attributes";
		public static string ABCXML_ACCOUNTS_TAG = "Accounts";
		public static string ABCXML_DATA_ROW_TAG = "DataRow";
		public static string ABCXML_PERIOD_SCENARIO_ASSOCIATION_TAG = "PeriodScenarioAssociation";
		public static string ABCXML_PERIOD_SCENARIO_ASSOCIATIONS_TAG = "PeriodScenarioAssociations";
		public static string ABCXML_ITEM_HIER = "ItemHier";
		public static string ABCXML_NO_COMBOFORDIMMEMBERS_ATTR = "NoComboForDimmembers";
		public static string ABCXML_NO_COMBOFORDIMLEVELS_ATTR = "NoComboForDimLevels";
		public static string ABCXML_CHECKBOXATMODULELEVEL_ATTR = "CheckBoxAtModuleLevel";
		public static string ABCXML_MODELNAME_ATTR = "ModelName";
		public static string ABCXML_CUBECONFIG_OUTPUT = "Output";
		public static string ABCXML_CUBECONFIG_SUPPRESSZEROCOST = "SuppressZeroCosts";
		public static string ABCXML_CUBECONFIG_AGGREGATIONPER = "AggregationPercentage";
		public static string ABCXML_CUBECONFIG_FORMAT = "Format";
		public static string ABCXML_CUBECONFIG_STAGESDEF = "StagesDef";
		public static string ABCXML_CUBECONFIG_ROWID = "RowId";
		public static string ABCXML_CUBECONFIG_CHECKDIMENSION = "CheckDimension";
		/// <summary>
		/// Unlike its neighbours, this literal is all lowercase. A name spelled "ComboChoices"
		/// would not match it.
		/// </summary>
		public static string ABCXML_CUBECONFIG_COMBOCHOICES = "combochoices";
		/// <summary>
		/// The plural and singular literals differ only by the trailing 's'. ABCXML_CUBE_CONFIG_TAG
		/// further down is the shorter "CubeConfig", which matches neither.
		/// </summary>
		public static string ABCXML_TAG_CUBECONFIGURATIONS = "CubeConfigurations";
		public static string ABCXML_TAG_CUBECONFIGURATION = "CubeConfiguration";


		///----- Binding descriptors -----
		public static string ABCXML_NO_CHECK_ATTR = "NoCheck";

		public static string ABCXML_UI_TAG = "UserInterface";
		public static string ABCXML_INCLUDE_CHILDREN_TAG = "IncludeChildren";


		///----- Module tags -----
		public static string ABCXML_MODULE_RES = "Resource";
		public static string ABCXML_MODULE_ACT = "Activity";
		/// <summary>
		/// "Cost Object" and "External Unit" contain a space. XML names cannot contain spaces, so
		/// these literals can only be attribute values or text, never element or attribute names.
		/// </summary>
		public static string ABCXML_MODULE_CO = "Cost Object";
		public static string ABCXML_MODULE_EU = "External Unit";

		/// <summary>
		/// The RES and ACT literals here equal ABCXML_MODULE_RES and ABCXML_MODULE_ACT. CO and EU
		/// are written without the space, so "CostObject" never equals "Cost Object" and
		/// "ExternalUnit" never equals "External Unit".
		/// </summary>
		public static string ABCXML_MODULE_TYPE_RES = "Resource";
		public static string ABCXML_MODULE_TYPE_ACT = "Activity";
		public static string ABCXML_MODULE_TYPE_CO = "CostObject";
		public static string ABCXML_MODULE_TYPE_EU = "ExternalUnit";

		///----- Model data tags  -----
		public static string ABCXML_MODEL_DATA_TAG = "ModelData";
		public static string ABCXML_ROOT_TAG = "RootDimension";
		public static string ABCXML_CENTER_TAG = "Center";
		public static string ABCXML_ACCOUNT_TAG = "Account";

		/// <summary>
		/// ABCXML_COST_ELEMENT_TAG, ABCXML_ENTERED_COST_ELEMENT_TAG and ABCXML_AD_COST_ELEMENT_TAG
		/// all hold "CostElement". An element name alone therefore cannot tell a reader which of
		/// these fields was used to write it.
		/// </summary>
		public static string ABCXML_COST_ELEMENTS_TAG = "CostElements";
		public static string ABCXML_COST_ELEMENT_TAG = "CostElement";
		public static string ABCXML_ENTERED_COST_ELEMENT_TAG = "CostElement";
		public static string ABCXML_ASSIGNEMENT_TAG = "Assignment";
		public static string ABCXML_INTERNAL_BOC_TAG = "InternalBOC";
		public static string ABCXML_EXTERNAL_BOC_TAG = "ExternalBOC";
		public static string ABCXML_BALANCED_ADJUSTMENT_TAG = "BalancedAdjustment";
		public static string ABCXML_REFNUM_ATTR = "Reference";
		/// <summary>
		/// Same literal as ABCXML_PRECISION_COST.
		/// </summary>
		public static string ABCXML_COST_ATTR = "Cost";
		public static string ABCXML_CLASS_ATTR = "Class";
		/// <summary>
		/// The seven literals are "Dim" followed by one digit from 1 to 7. A name built as "Dim" +
		/// n equals one of them for n from 1 to 7 and none of them for any other n; "Dim10", for
		/// example, matches nothing.
		/// </summary>
		public static string ABCXML_DIM1_ATTR = "Dim1";
		public static string ABCXML_DIM2_ATTR = "Dim2";
		public static string ABCXML_DIM3_ATTR = "Dim3";
		public static string ABCXML_DIM4_ATTR = "Dim4";
		public static string ABCXML_DIM5_ATTR = "Dim5";
		public static string ABCXML_DIM6_ATTR = "Dim6";
		public static string ABCXML_DIM7_ATTR = "Dim7";

		///----- Property tags -----
		public static string ABCXML_PROPERTY_TAG = "Prop";
		public static string ABCXML_PROPERTY_ID_ATTR = "PropId";
		public static string ABCXML_ORIG_PROPERTY_ID_ATTR = "OrigPropId";
		public static string ABCXML_PROPERTY_DEFINITIONS_TAG = "PropertyDefinitions";
		public static string ABCXML_PROPERTY_DEFINITION_TAG = "PropertyDef";
		public static string ABCXML_PROPERTY_DISPLAY_NAME_ATTR = "DisplayName";

		public static string ABCXML_PROPERTY_SHORT_NAME_ATTR = "ShortName";
		/// <summary>
		/// "APIName" is a different name from ABCXML_API_NAME_ATTR, whose literal is plain "Name".
		/// </summary>
		public static string ABCXML_PROPERTY_API_NAME_ATTR = "APIName";

		public static string ABCXML_PROPERTY_COL_NAME_ATTR = "ColumnName";
		public static string ABCXML_PROPERTY_NAME_ATTR = "PropertyName";
		public static string ABCXML_PROPERTY_OROS_EQUIV_ATTR = "OrosEquivalent";
		public static string ABCXML_PROPERTY_IS_VIEWONLY_ATTR = "IsViewOnly";
		public static string ABCXML_PROPERTY_IS_LOOKUP_ATTR = "IsLookup";
		public static string ABCXML_PROPERTY_DESCRIPTION_ATTR = "Description";
		public static string ABCXML_PROPERTY_DATATYPE_ATTR = "DataType";
		public static string ABCXML_PROPERTY_RELATIONSHIPS_TAG = "PropertyRelationships";
		public static string ABCXML_PROPERTY_RELATIONSHIP_TAG = "PropertyRelationship";
		public static string ABCXML_IS_VISIBLE_ATTR = "IsVisible";
		public static string ABCXML_IS_SETTABLE_ATTR = "IsSettable";
		public static string ABCXML_EQUATION_ATTR = "Equation";
		public static string ABCXML_IS_PERIODIC_ATTR = "IsPeriodic";
		public static string ABCXML_PROPERTY_CATEGORIES_TAG = "PropCategories";
		public static string ABCXML_PROPERTY_CATEGORY_TAG = "PropCategory";
		/// <summary>
		/// Differs by one trailing 's' from ABCXML_ASSOCIATION_TAG ("Association"), and from
		/// ABCXML_ATTR_ASSOCIATIONS_TAG ("AttributeAssociations").
		/// </summary>
		public static string ABCXML_ASSOCIATIONS_TAG = "Associations";
		public static string ABCXML_DRIVER_QTY_ATTR = "DriverQuantity";

		///----- Attribute related tags -----
		public static string ABCXML_ATTRIBUTE_TAG = "Attribute";
		public static string ABCXML_ATTRIBUTE_ID_ATTR = "AttributeId";
		public static string ABCXML_ATTRIBUTE_TYPEID_ATTR = "AttributeTypeId";
		public static string ABCXML_API_NAME_ATTR = "Name";
		/// <summary>
		/// ABCXML_ATTR_DIM_TAG and ABCXML_DIMENSION_ID_TAG hold the same "DimensionId", even though
		/// their field names end in TAG. The literal is what counts when XML is matched.
		/// </summary>
		public static string ABCXML_DIM_ID_ATTR = "DimensionId";
		public static string ABCXML_API_REFNUM_ATTR = "Reference";
		public static string ABCXML_ATTRIBUTE_PARENT_TYPEID_ATTR = "ParentTypeId";
		public static string ABCXML_MEASURE_ATTR = "UnitOfMeasure";
		public static string ABCXML_ATTRIBUTE_INHERITED = "Inherited";

		public static string ABCXML_ATTRIBUTE_ROOT_TAG = "AttributeRoot";
		public static string ABCXML_ATTRIBUTE_DATA_TAG = "AttributeData";
		public static string ABCXML_ATTRIBUTE_CENTER_TAG = "AttributeCenter";
		public static string ABCXML_ATTR_ASSOCIATION_TAG = "AttributeAssociation";
		public static string ABCXML_ATTR_ASSOCIATIONS_TAG = "AttributeAssociations";
		public static string ABCXML_TAGGING_ELEMENT_TAG = "TaggingElement";
		public static string ABCXML_VALUE_TEXT_ELEMENT_TAG = "ValueTextElement";
		public static string ABCXML_VALUE_FORMULA_ELEMENT_TAG = "ValueFormulaElement";
		public static string ABCXML_VALUE_NUMERIC_ELEMENT_TAG = "ValueNumericElement";
		public static string ABCXML_VALUE_BOOL_ELEMENT_TAG = "ValueBoolElement";
		public static string ABCXML_DIM_ATTR_ELEMENT_TAG = "DimensionAttributeElement";
		public static string ABCXML_DIM_ATTR_MEMBER_TAG = "DimAttributeMemberElement";
		public static string ABCXML_DIM_ATTR_LEAF_TAG = "DimAttributeLeafElement";
		public static string ABCXML_ATTR_DIM_TAG = "DimensionId";

		public static string ABCXML_ATTR_ASSOCIATION_ROOT_TAG = "AttributeAssociationRoot";
		public static string ABCXML_ATTR_ASSOCIATION_DATA_TAG = "AttributeAssociationData";

		/// <summary>
		/// "DimensionIDRoot" capitalises "ID". ABCXML_DIMENSION_ID_TAG's "DimensionId" capitalises
		/// only the I, so the two differ in case as well as length.
		/// </summary>
		public static string ABCXML_DIMENSION_ID_ROOT_TAG = "DimensionIDRoot";
		public static string ABCXML_DIMENSION_ID_TAG = "DimensionId";


		/// <summary>
		/// "Changes" and ABCXML_CHANGE_TAG's "Change" differ only by the trailing 's'.
		/// </summary>
		public static string ABCXML_CHANGES_TAG = "Changes";
		public static string ABCXML_ROW_ATTR = "Row";

		public static string ABCXML_PERIOD_DEFINITIONS_TAG = "Periods";
		public static string ABCXML_PERIOD_DEFINITION_TAG = "PeriodDef";
		public static string ABCXML_START_DATE_ATTR = "StartDate";
		public static string ABCXML_END_DATE_ATTR = "EndDate";
		public static string ABCXML_MONTH_ATTR = "Month";
		public static string ABCXML_DAY_ATTR = "Day";
		public static string ABCXML_YEAR_ATTR = "Year";
		public static string ABCXML_PERIOD_DESCRIPTION_ATTR = "Description";
		/// <summary>
		/// "Enabled" and "Associated" are reused by the scenario group (ABCXML_MDLHASSCENARIO_ATTR
		/// and ABCXML_MDLSCENARIO_ASSOCIATION_ATTR), and "Enabled" also by ABCXML_AD_ENABLED_ATTR.
		/// The attribute name alone does not say whether a period or a scenario is meant.
		/// </summary>
		public static string ABCXML_MDLHASPERIOD_ATTR = "Enabled";
		public static string ABCXML_MDLPERIOD_ASSOCIATION_ATTR = "Associated";


		///----- Driver tags -----
		public static string ABCXML_DRIVER_TAG = "Driver";
		public static string ABCXML_DRIVER_CENTER_TAG = "DriverCenter";
		/// <summary>
		/// "Drivers" is also ABCXML_DRIVER_VALUES_ATTR in the copy-model-data group.
		/// </summary>
		public static string ABCXML_DRIVER_DEFINITIONS_TAG= "Drivers";
		public static string ABCXML_DRIVER_DEFINITION_TAG = "DriverDef";
		public static string ABCXML_API_DRIVER_NAME_ATTR = "DriverName";

		/// <summary>
		/// "QuantityType" and ABCXML_API_DRIVER_QUANTITY_TYPE_ID_ATTR's "DriverQuantityType" are
		/// different names. EndsWith("QuantityType") is true for both, so a suffix test cannot
		/// separate them.
		/// </summary>
		public static string ABCXML_DRIVER_QUANTITY_TYPE_ID_ATTR = "QuantityType";
		public static string ABCXML_UNIQUE_DRIVER_QUANTITIES_ATTR = "UniqueDriverQuantities";
		public static string ABCXML_API_DRIVER_QUANTITY_TYPE_ID_ATTR = "DriverQuantityType";

		public static string ABCXML_DRIVER_TYPE_ATTR = "DriverType";
		public static string ABCXML_DRIVER_DESC_ATTR = "Description";
		/// <summary>
		/// ABCXML_DRIVER_FORMULA_ATTR and ABCXML_FORMULA_ATTR hold the same "Formula".
		/// </summary>
		public static string ABCXML_DRIVER_FORMULA_ATTR = "Formula";
		public static string ABCXML_FORMULA_ATTR = "Formula";
		public static string ABCXML_ENABLE_FIXED_DQ_ATTR = "UseFixedQuantities";
		public static string ABCXML_ENABLE_VARIABLE_DQ_ATTR = "UseVariableQuantities";
		public static string ABCXML_ENABLE_WEIGHTED_DQ_ATTR = "UseWeightedQuantities";
		public static string ABCXML_DRIVER_IDLE_FLOW_METHOD_ATTR = "IdleFlowMethod";
		public static string ABCXML_DRIVER_SEQNUM_ATTR = "SequenceNumber";
		public static string ABCXML_REPLACE_FIXED_DQ_ATTR = "FixedDriverQuantityOverride";
		public static string ABCXML_REPLACE_VARIABLE_DQ_ATTR = "VariableDriverQuantityOverride";
		public static string ABCXML_ENABLE_UE_COST_ATTR = "UserEnteredCostAllocation";
		public static string ABCXML_ORG_CLIENT_DRIVER_TYPE = "OriginalClientDriverType";

		///----- Report related XML -----

		public static string ABCXML_REPORT_CONFIG = "ReportConfig";
		public static string ABCXML_REPORT_OBJECT = "Object";
		/// <summary>
		/// Lowercase "version", the same literal as ABCXML_COMPAT_VERSION. It is a different XML
		/// name from "Version" held by ABCXML_VERSION_ROOT and ABCXML_IMPORT_OROS_VERSION.
		/// </summary>
		public static string ABCXML_REPORT_VERSION = "version";

		public static string ABCXML_REPORT_TEMPLATES_TAG = "ReportTemplates";
		public static string ABCXML_REPORT_TEMPLATE_TAG  = "ReportTemplate";
		/// <summary>
		/// The only literal in this group written in capitals with an underscore. An exact match
		/// needs that exact spelling.
		/// </summary>
		public static string ABCXML_REPORT_PUBLISHED_DEFINITION = "PUBLISHED_REPORT";
		public static string ABCXML_REPORT_CUSTOM = "Custom";
		/// <summary>
		/// "Dimensions" is also the literal of ABCXML_DIMENSIONS_TAG and ABCXML_AD_DIMENSIONS_TAG.
		/// </summary>
		public static string ABCXML_REPORT_DIMENSIONS = "Dimensions";
		public static string ABCXML_REPORT_ITEMS_WIZ = "ItemsWiz";
		public static string ABCXML_REPORT_DIM_ID_STR  = "IdStr";
		public static string ABCXML_REPORT_DIM_ID_STR_WIZ  = "IdStrWiz"; 

		public static string ABCXML_REPORT_ITEM_SEL = "ItemSelections";
		public static string ABCXML_REPORT_DIM_NAMES = "DimNames";

		public static string ABCXML_REPORT_DIM_PL_ATT_DIM = "PLAttributeDim";
		public static string ABCXML_REPORT_DIM_PL_ATT_DIM_NAME = "PLAttributeDimName";
		public static string ABCXML_REPORT_DIM_PL_LEVEL = "PLLevel";
		public static string ABCXML_REPORT_DIM_PL_TYPE = "PLType";

		public static string ABCXML_REPORT_USE = "Use";
		public static string ABCXML_REPORT_CURRENT = "Current";
		public static string ABCXML_REPORT_SELECTED = "Selected";
		public static string ABCXML_REPORT_OPTIONS = "Options";
		public static string ABCXML_REPORT_SUPP_ZERO_DATA = "SuppZeroData";
		public static string ABCXML_REPORT_DISPLAY_CE = "DisplayCE";
		public static string ABCXML_REPORT_FILTER_BY_ID = "FilterById";
		public static string ABCXML_REPORT_FILTER_INFO = "FilterInfo";
		public static string ABCXML_REPORT_FILTER_STR = "FilterString";
		public static string ABCXML_REPORT_IDS = "Ids";

		public static string ABCXML_REPORT_SCENARIOS = "Scenarios";
		public static string ABCXML_REPORT_MODELS = "Models";

		public static string ABCXML_REPORT_RUN_CANNED = "RunCannedReport";

		/// <summary>
		/// "Use All" contains a space, so it can only be a value, not an XML name. The next field's
		/// "ALL" equals ABCXML_FLOW_ALL.
		/// </summary>
		public static string ABCXML_REPORT_MODULE_USE_ALL = "Use All";
		public static string ABCXML_REPORT_MODULE_ALL = "ALL";
		/// <summary>
		/// These three literals equal ABCXML_MODULE_RES, ABCXML_MODULE_ACT and ABCXML_MODULE_CO,
		/// including the space in "Cost Object".
		/// </summary>
		public static string ABCXML_REPORT_MODULE_RES = "Resource";
		public static string ABCXML_REPORT_MODULE_ACT = "Activity";
		public static string ABCXML_REPORT_MODULE_CO  = "Cost Object";

		public static string ABCXML_REPORT_CURR_COUNT = "CurrencyCount";
		public static string ABCXML_REPORT_CURR_1 = "Currency1";
		public static string ABCXML_REPORT_CURR_2 = "Currency2";

		public static string ABCXML_REPORT_CONN_STR = "ConnectionStr";
		public static string ABCXML_REPORT_DEST_TBL = "DestTableName";

		public static string ABCXML_REPORT_RUN_SAS  = "RunSAS";


		///----- Scenario tags  -----
		public static string ABCXML_SCENARIO_DEFINITIONS_TAG = "Scenarios";
		public static string ABCXML_SCENARIO_DEFINITION_TAG = "ScenarioDef";
		public static string ABCXML_SCENARIO_DESC_ATTR = "Description";
		public static string ABCXML_MDLHASSCENARIO_ATTR = "Enabled";
		public static string ABCXML_MDLSCENARIO_ASSOCIATION_ATTR = "Associated";

		///----- Dimension tags  -----
		public static string ABCXML_DIMENSIONS_TAG = "Dimensions";
		public static string ABCXML_DIMENSION_TAG = "Dimension";
		/// <summary>
		/// "DimensionMember", "DimMember" and, below, "Member" are three distinct names.
		/// EndsWith("Member") is true for all three.
		/// </summary>
		public static string ABCXML_DIMENSION_MEMBER_TAG = "DimensionMember";
		public static string ABCXML_DIM_MEMBER_TAG = "DimMember";
		public static string ABCXML_DIM_LEVEL_TAG = "DimLevel";
		public static string ABCXML_DIM_MEMBER = "Member";
		public static string ABCXML_LEVEL_ID_ATTR = "LevelId";
		public static string ABCXML_DIMENSION_ABBR_ATTR = "Abbreviation";
		public static string ABCXML_DIMENSION_ICON_ID_ATTR = "IconId";

		public static string ABCXML_DIMVIEWS_TAG = "DimViews";
		public static string ABCXML_DIMVIEW_TAG = "DimView";
		public static string ABCXML_IS_DEFAULT_ATTR = "IsDefault";

		///----- Batch Change tags  -----
		public static string ABCXML_BATCH_CHANGE_TAG = "BatchChange";
		public static string ABCXML_START_TEMP_ID_ATTR = "StartTempId";
		/// <summary>
		/// "Insert" equals ABCXML_INSERT_ERROR_ELEM, and "Update" on the next line equals
		/// ABCXML_ACTION_UPDATE. One literal can therefore serve as an element name here and as a
		/// value or element elsewhere.
		/// </summary>
		public static string ABCXML_INSERT_TAG = "Insert";
		public static string ABCXML_UPDATE_TAG = "Update";
		public static string ABCXML_UPDATE_LEVEL_TAG = "UpdateLevel";
		/// <summary>
		/// Same literal as ABCXML_LEVEL_ATTR in the general group.
		/// </summary>
		public static string ABCXML_LEVEL_DEFINITION_TAG = "Level";
		public static string ABCXML_DELETE_TAG = "Delete";
		public static string ABCXML_ENABLE_TAG = "Enable";
		public static string ABCXML_DELETE_MODEL_DATA_TAG = "DeleteModelData";

		public static string ABCXML_TEMP_ID_ATTR = "TempId";



		///----- Calculation Results Related Tags -----

		public static string ABCXML_OROSCMD_TAG = "OROSCOMMAND";
		/// <summary>
		/// "MODELCONTEXT" is a different XML name from "ModelContext" held by
		/// ABCXML_MODEL_CONTEXT_TAG and ABCXML_COPY_MODEL_DATA_CONTEXT_ELEM.
		/// </summary>
		public static string ABCXML_MDLCNTXT_TAG = "MODELCONTEXT";
		public static string ABCXML_CMDPARAM_TAG = "COMMANDPARAMS";
		public static string ABCXML_REPORT_TAG = "REPORT";
		/// <summary>
		/// "DIAGNOSTIC" differs only in case from ABCXML_DIAG_ATTR's "Diagnostic", so the two never
		/// compare equal under ==.
		/// </summary>
		public static string ABCXML_DIAG_TAG = "DIAGNOSTIC";
		public static string ABCXML_MESSAGE_TAG = "MESSAGE";
		public static string ABCXML_ENTRY_TAG = "ENTRY";
		public static string ABCXML_PARAM_TAG = "PARAM";

		public static string ABCXML_RESOURCE_ID_ATTR = "ResourceId";
		public static string ABCXML_PERIOD_ATTR = "Period";
		public static string ABCXML_SCENARIO_ATTR = "Scenario";


		/// <summary>
		/// Apart from ABCXML_ERROR_LEVEL_ATTR, these attribute names hold counts: the entry total
		/// and one count per severity (information, warning, error, fatal).
		/// </summary>
		public static string ABCXML_ERROR_LEVEL_ATTR = "ErrorLevel";
		public static string ABCXML_ENTRY_COUNT_ATTR = "EntryCount";
		public static string ABCXML_INFO_COUNT_ATTR = "InformationCount";
		public static string ABCXML_WARNING_COUNT_ATTR = "WarningCount";
		public static string ABCXML_ERROR_COUNT_ATTR = "ErrorCount";
		public static string ABCXML_FATAL_COUNT_ATTR = "FatalCount";
		/// <summary>
		/// The attribute name is the single letter "p".
		/// </summary>
		public static string ABCXML_PARAM_INDEX_ATTR = "p";


		public static string ABCXML_TASK_TAG = "TASK";
		public static string ABCXML_PROFILE_TAG = "PROFILE";
		public static string ABCXML_PHASE_TAG = "PHASE";
		public static string ABCXML_METRIC_TAG = "METRIC";
		public static string ABCXML_ENVIRONMENT_TAG = "ENVIRONMENT";
		public static string ABCXML_MEMORY_TAG = "MEMORY";
		/// <summary>
		/// The literal is "PHYSICAL", whatever the field name's spelling.
		/// </summary>
		public static string ABCXML_PHISYCAL_TAG = "PHYSICAL";
		public static string ABCXML_VIRTUAL_TAG = "VIRTUAL";

		/// <summary>
		/// The attribute name "FlowCost" is mixed case, while the values listed after it are
		/// uppercase. ABCXML_FLOW_ALL's "ALL" equals ABCXML_REPORT_MODULE_ALL.
		/// </summary>
		public static string ABCXML_FLOW_ATTR = "FlowCost";
		public static string ABCXML_FLOW_NONE = "NONE";
		public static string ABCXML_FLOW_ALL  = "ALL";
		public static string ABCXML_ASSIGNMENTS_ATTR = "ASSIGNMENTS";
		public static string ABCXML_BOC_ATTR = "BOC";

		/// <summary>
		/// Uppercase "YES", not equal under == to ABCXML_YES_TAG's lowercase "yes".
		/// </summary>
		public static string ABCXML_YES_VALUE = "YES";
		public static string ABCXML_ALGORITHM_ATTR = "ALGORITHM";
		/// <summary>
		/// Same literal as ABCXML_EXP_FULL_MODEL_NAME.
		/// </summary>
		public static string ABCXML_CALC_FULL_MODEL_NAME = "ModelFullName";

		public static string  ABCXML_DIAG_ATTR = "Diagnostic";
		public static string  ABCXML_PROGRESS_ATTR = "Progress";
		public static string  ABCXML_BUILDCUBE_ATTR = "BuildCube";
		public static string ABCXML_MESSAGE_LIMIT_ATTR = "MessageLimit";
		public static string ABCXML_SEQ_DRIVER_LIMIT_ATTR = "SeqDriverLimit";


		public static string ABCXML_FORCE_COSTFLOW_ATTR = "Force";
		public static string ABCXML_BUILD_ATTR = "Build";
		public static string ABCXML_CREATE_FACTS_ATTR = "CreateFactRecords";



		///----- Multi-stage Contribution Cube-building Options Related Tags -----
		public static string ABCXML_RESOURCE_CUBE = "ResourceContribution";
		public static string ABCXML_SINGLE_STAGE_CUBE = "SingleStageContribution";
		public static string ABCXML_MULTI_STAGE_CUBE = "MultiStageContribution";
		public static string ABCXML_MSC_FACT_TABLE_ATTR = "FactTable";
		public static string ABCXML_MSC_STAGE_TYPE_ATTR = "StageType";
		/// <summary>
		/// "RC" is a prefix of "RCSpecial", so StartsWith("RC") is true for both. Only an exact
		/// comparison tells ABCXML_MSC_STAGE_TYPE_RC from ABCXML_MSC_STAGE_TYPE_RC_SPECIAL.
		/// </summary>
		public static string ABCXML_MSC_STAGE_TYPE_RC = "RC";
		public static string ABCXML_MSC_STAGE_TYPE_RC_SPECIAL = "RCSpecial";

		/// <summary>
		/// "Account" equals ABCXML_ACCOUNT_TAG, and "Module" on the next line equals
		/// ABCXML_MODULE_TAG.
		/// </summary>
		public static string ABCXML_MSC_FILTER_ACCOUNT = "Account";
		public static string ABCXML_MSC_FILTER_MODULE = "Module";



		///----- Verify Model Messages -----
		public static string ABCXML_CHANGE_TAG = "Change";

		public static string ABCXML_VERIFY_OVERDRIVEN_SOURCE_ACCOUNT = "OverdrivenSourceAccount";
		public static string ABCXML_VERIFY_UNASSIGNED_ACCOUNT = "UnassignedAccount";
		public static string ABCXML_VERIFY_ZEROCOST_ACCOUNT = "ZeroCostAccount";
		public static string ABCXML_VERIFY_EMPTY_ATTRIBUTE = "EmptyAttribute";
		public static string ABCXML_VERIFY_NEGATIVE_DRIVER_QUANTITY_ASSIGNMENT = "NegativeDriverQuantityAssignment";


		//-----  Worksheet (Workspace) Item Structure Tags -----//
		public static string ABCXML_WSITEM_NAME_TAG = "Name";
		public static string ABCXML_WSITEM_OBJECT_ID_TAG = "ObjectId";
		public static string ABCXML_WSITEM_STATUS_TAG = "Status";
		public static string ABCXML_WSITEM_ITEM_TYPE_TAG = "ItemType";
		public static string ABCXML_WSITEM_DATE_CREATED_TAG = "DateCreated";
		public static string ABCXML_WSITEM_DATE_MODIFIED_TAG = "DateModified";
		public static string ABCXML_WSITEM_DATE_ACCESSED_TAG = "DateAccessed";
		public static string ABCXML_WSITEM_OWNER_NAME_TAG = "OwnerName";
		public static string ABCXML_WSITEM_OWNER_ID_TAG = "OwnerId";
		/// <summary>
		/// Same literal as ABCXML_WS_DEFAULTMODEL_TAG.
		/// </summary>
		public static string ABCXML_WSITEM_DEFAULT_MODEL_TAG = "DefaultModelId";
		public static string ABCXML_WSITEM_PRIVILEGES_TAG = "Privileges";

		//-----  Worksheet (Workspace) Structure Tags -----//
		public static string ABCXML_WS_WORKSPACES_TAG = "Workspaces";
		public static string ABCXML_WS_WORKSPACE_TAG = "Workspace";
		/// <summary>
		/// A '.' is a legal XML name character after the first, so "Workspace.Folder" and the names
		/// after it are plain, valid element names. They have no namespace prefix, which would be
		/// written with ':'.
		/// </summary>
		public static string ABCXML_WS_FOLDER_TAG = "Workspace.Folder";
		public static string ABCXML_WS_ITEM_TAG = "Workspace.Item";
		public static string ABCXML_WS_STATE_TAG = "Workspace.State";
		public static string ABCXML_WS_PERMISSIONS_TAG = "Workspace.Permissions";
		public static string ABCXML_WS_PERMISSION_TAG = "Workspace.Permission";


		/// <summary>
		/// "State" is a different name from ABCXML_WS_STATE_TAG's "Workspace.State".
		/// EndsWith("State") is true for both, so a suffix test cannot tell them apart.
		/// </summary>
		public static string ABCXML_WS_ITEMSTATE_TAG = "State";
		public static string ABCXML_WS_SAVEFLAG_TAG = "SaveFlag";
		public static string ABCXML_WS_NODEID_TAG = "Id";
		public static string ABCXML_WS_NAME_TAG = "Name";
		public static string ABCXML_WS_OBJECTID_TAG = "ObjectId";
		public static string ABCXML_WS_ACCESS_TAG = "Access";
		public static string ABCXML_WS_USERNAME_TAG = "UserName";
		public static string ABCXML_WS_TYPE_TAG = "Type";
		public static string ABCXML_WS_OWNERNAME_TAG = "OwnerName";
		public static string ABCXML_WS_OWNERID_TAG = "OwnerId";
		/// <summary>
		/// The literal is "AvailableOwners", longer than the field name suggests.
		/// </summary>
		public static string ABCXML_WS_OWNERS_TAG = "AvailableOwners";
		public static string ABCXML_WS_PREFERENCES_TAG = "Preferences";
		public static string ABCXML_WS_DEFINITION_TAG = "Definition";
		public static string ABCXML_WS_DESCRIPTION_TAG = "Description";


		public static string ABCXML_WS_CURRENTMODELID_TAG = "CurrentModelId";
		public static string ABCXML_WS_CURRENTPERIODID_TAG = "CurrentPeriodId";
		public static string ABCXML_WS_CURRENTSCENARIOID_TAG = "CurrentScenarioId";
		public static string ABCXML_WS_MODEL_DB_ID_TAG = "ModelDbId";
		public static string ABCXML_WS_VISIBILITY_TAG = "Visibility";
		public static string ABCXML_WS_DEFAULTMODEL_TAG = "DefaultModelId";
		public static string ABCXML_WS_DATE_CREATED_TAG = "DateCreated";
		public static string ABCXML_WS_DATE_CREATED_SORT_TAG = "DateCreatedSort";
		public static string ABCXML_WS_DATE_MODIFIED_TAG = "DateModified";
		public static string ABCXML_WS_DATE_ACCESSED_TAG = "DateAccessed";
		public static string ABCXML_WS_STORAGE_TAG = "Storage";


		/// <summary>
		/// "New" has no angle brackets and differs in case from the "new" inside ABCXML_NEW_LABEL's
		/// "&lt;new&gt;".
		/// </summary>
		public static string  ABCXML_WS_NEW_TAG = "New";
		/// <summary>
		/// "My Shortcuts" contains a space, so it can only be a value or text, not an XML name.
		/// </summary>
		public static string  ABCXML_WS_MY_SHORTCUTS_TAG = "My Shortcuts";
		public static string  ABCXML_WS_ORGROLEID_TAG = "OrganizationRoleId";
		public static string  ABCXML_WS_ACCESSTYPE_TAG = "AccessType";

		public static string ABCXML_WS_ITEM_XML_TAG = "WSItemXML";
		


		//-----  Named views (saved grid formatting and column setup) definitions-----//
		public static string ABCXML_NAMEDVIEW_NAMEDVIEWDEF_TAG = "NamedViewDefinition";
		public static string ABCXML_NAMEDVIEW_NAMEDVIEWDEFS_TAG = "NamedViewDefinitions";

		public static string ABCXML_NAMEDVIEW_BACKCOLOR_ATTR = "BackColor";
		public static string ABCXML_NAMEDVIEW_BOLD_ATTR = "Bold";
		public static string ABCXML_NAMEDVIEW_COLUMNALIGNMENT_ATTR = "Alignment";

		/// <summary>
		/// "SourceType" for the attribute and "SourceId" for the tag. The latter equals
		/// ABCXML_SOURCE_ID_ATTR.
		/// </summary>
		public static string ABCXML_NAMEDVIEW_SOURCEIDTYPE_ATTR = "SourceType";
		public static string ABCXML_NAMEDVIEW_SOURCEID_TAG = "SourceId";

		public static string ABCXML_NAMEDVIEW_COLUMNFORMAT_TAG = "ColumnFormat";

		public static string ABCXML_NAMEDVIEW_COLUMNPERIOD_TAG = "PeriodId";
		public static string ABCXML_NAMEDVIEW_COLUMNSCENARIO_TAG = "ScenarioId";
		public static string ABCXML_NAMEDVIEW_COLUMNTITLE_TAG = "ColumnTitle";
		public static string ABCXML_NAMEDVIEW_COLUMNTYPE_ATTR = "ColumnType";
		public static string ABCXML_NAMEDVIEW_COLUMNWIDTH_ATTR = "Width";
		public static string ABCXML_NAMEDVIEW_COLUMNDEF_TAG = "ColumnDefinition";

		public static string ABCXML_NAMEDVIEW_CURRENCYSTYLE_ATTR = "CurrencyStyle";

		public static string ABCXML_NAMEDVIEW_DISPLAYFONT_TAG = "Font";

		public static string ABCXML_NAMEDVIEW_FORECOLOR_ATTR = "ForeColor";
		public static string ABCXML_NAMEDVIEW_ITALIC_ATTR = "Italic";
		public static string ABCXML_NAMEDVIEW_NUMBERSTYLE_ATTR = "NumberStyle";
		public static string ABCXML_NAMEDVIEW_PANEDEF_TAG = "PaneDefinition";
		public static string ABCXML_NAMEDVIEW_PANETYPE_ATTR = "PaneType";
		/// <summary>
		/// Same literal as ABCXML_PRECISION in the preferences group.
		/// </summary>
		public static string ABCXML_NAMEDVIEW_PRECISION_ATTR = "Precision";
		public static string ABCXML_NAMEDVIEW_SIZETOTEXT_ATTR = "SizeToText";
		public static string ABCXML_NAMEDVIEW_STRIKEOUT_ATTR = "Strikeout";
		public static string ABCXML_NAMEDVIEW_UNDERLINE_ATTR = "Underline";
		public static string ABCXML_NAMEDVIEW_OVERRIDEPRECISION_ATTR = "OverridePrecision";

		/// <summary>
		/// Ends in uppercase "ID", unlike the "Id" endings used elsewhere, so a name ending in "Id"
		/// does not match it.
		/// </summary>
		public static string ABCXML_NAMEDVIEW_COLUMN_CURRENCY = "ColumnCurrencyID";

		//-----  User XML structure definitions -----//
		public static string ABCXML_USERS_ROOT = "Users";
		public static string ABCXML_USER_ELEMENT = "User";
		public static string ABCXML_USER_ID_ATTRIB = "Id";
		public static string ABCXML_USER_NAME_ATTRIB = "Name";
		public static string ABCXML_USER_DOMAIN_ATTRIB = "Domain";
		/// <summary>
		/// "SID" is a different name from ABCXML_FIELDNAME_NTUSERSID's "NTUserSID".
		/// </summary>
		public static string ABCXML_USER_SID_ATTRIB = "SID";

		//-----  Operating Role XML structure definitions -----//
		public static string ABCXML_OPROLES_ROOT = "OpRoles";
		public static string ABCXML_OPROLE_ELEMENT = "OpRole";
		
		//-----  Organization Role XML structure definitions -----//
		public static string ABCXML_ORGROLES_ROOT = "OrgRoles";
		public static string ABCXML_ORGROLE_ELEMENT = "OrgRole";

		//-----  Feature Role XML structure definitions -----//
		public static string ABCXML_FEATUREROLE_ROOT = "FeatureRoles";
		public static string ABCXML_FEATUREROLE_ELEMENT = "FeatureRole";
		public static string ABCXML_DESC_ATTRIB = "Description";

		//-----  now columns in these sql tables ------//
		public static string ABCXML_FIELDNAME_NTUSERSID = "NTUserSID";
		public static string ABCXML_FIELDNAME_ID = "Id";

		//-----  Generic element (child of License root) structure definitions -----//
		public static string ABCXML_ROLE_ELEMENT = "Roles";
		public static string ABCXML_LICENSE_DAYS_LEFT = "DaysLeft";

		//-----  Feature XML structure definitions -----//
		public static string ABCXML_FEATURE_ROOT = "Features";
		public static string ABCXML_FEATURE_ELEMENT = "Feature";


		//-----  Licensing XML structure definitions -----//
		public static string ABCXML_LICENSES_ROOT = "Licenses";
		public static string ABCXML_LICENSE_ROOT = "License";
		public static string ABCXML_LICENSE_ID_ATTR = "LicenseId";
		/// <summary>
		/// Same "Type" literal as ABCXML_TYPE_ATTR.
		/// </summary>
		public static string ABCXML_LICENSE_TYPE_ATTR = "Type";
		public static string ABCXML_LICENSE_INST_DATE_ATTR = "DateInstalled";
		public static string ABCXML_LICENSE_DATA_ATTR = "LicenseData";
		public static string ABCXML_LICENSE_EXP_DATE_ATTR = "ExpirationDate";
		public static string ABCXML_LICENSE_PRODUCT_ATTR = "ProductGUID";
		public static string ABCXML_LICENSE_AUTHCODE_ATTR = "AuthCode";
		public static string ABCXML_LICENSE_SIGNATURE_ATTR = "Signature";
		public static string ABCXML_LICENSE_MAX_USER_COUNT = "MaxUserCount";
		public static string ABCXML_LICENSE_VALID = "IsLicenseValid";

		//-----  Model checkout XML definitions -----//
		public static string ABCXML_MODELS_ROOT = "Models";
		public static string ABCXML_PRODUCT_ELEMENT = "Product";
		public static string ABCXML_MODEL_ELEMENT = "Model";

		//-----  Model permissions tag -----//
		public static string ABCXML_MODEL_ROOT = "Model";
		public static string ABCXML_RIGHTS_ATTR = "Rights";
		public static string ABCXML_READ_ATTR = "Read";
		public static string ABCXML_WRITE_ATTR = "Write";

		//-----  Client/server Handshake XML definitions -----//
		public static string ABCXML_VERSION_ROOT = "Version";
		/// <summary>
		/// Most element names here have an attribute partner formed by appending "Value":
		/// "MajorVer" + "Value" gives "MajorVerValue", and likewise for MinorVer and BldNum. The
		/// locale pair is the exception: "ClientLocale" pairs with "ClientLocaleLang".
		/// </summary>
		public static string ABCXML_MAJOR_VERSION = "MajorVer";
		public static string ABCXML_MAJOR_VERSION_ATTR = "MajorVerValue";
		public static string ABCXML_MINOR_VERSION = "MinorVer";
		public static string ABCXML_MINOR_VERSION_ATTR = "MinorVerValue";
		public static string ABCXML_BUILD_NUMBER = "BldNum";
		public static string ABCXML_BUILD_NUMBER_ATTR = "BldNumValue";
		public static string ABCXML_CLIENT_LOCALE = "ClientLocale";
		public static string ABCXML_CLIENT_LOCALE_ATTR = "ClientLocaleLang";


		public static string ABCXML_RESPONSE = "Response";
		public static string ABCXML_COMPATIBILITY = "Compatibility";
		public static string ABCXML_COMPATIBLE_DATA_ATTR = "CompatibilityData";


		//-----  BI Server Handshake XML definitions -----//
		
		public static string ABCXML_BI_METASERVER_CONFIG = "MetaServerConfig";
		public static string ABCXML_BI_METASERVER_VERSION = "MetaServerVersion";
		public static string ABCXML_BI_SOLUTIONSERVER_CONFIG = "SolutionServerConfig";
		public static string ABCXML_BI_SOLUTIONSERVER_VERSION = "SolutionServerVersion";

		public static string ABCXML_BI_LOGICAL_SRVR_NAME = "LogicalServerName";
		public static string ABCXML_BI_SERVER_NAME = "ServerName";
		/// <summary>
		/// "RepositoryID" ends in capital "ID", while ABCXML_REPOSITORY_ID_TAG is "RepositoryId".
		/// The two never compare equal.
		/// </summary>
		public static string ABCXML_BI_REPOSITORY_NAME = "Repository";
		public static string ABCXML_BI_REPOSITORY_ID = "RepositoryID";
		public static string ABCXML_BI_SERVER_PORT = "Port";
		/// <summary>
		/// Same literal as ABCXML_WS_USERNAME_TAG. ABCXML_PUB_SPM_USERNAME_TAG is "Username" with a
		/// lowercase n, so it is a different name.
		/// </summary>
		public static string ABCXML_BI_USERNAME = "UserName";
		public static string ABCXML_BI_PASSWORD = "Password";
		public static string ABCXML_BI_SAS_LIBRARY_NAME = "Library";
		public static string ABCXML_BI_SAS_LIBRARY_ID = "LibraryID";
		public static string ABCXML_BI_MAPS_DIR = "MapDir";

		public static string ABCXML_BI_SASLIBRARY_TYPE = "SASLibrary";
		public static string ABCXML_BI_SAS = "SAS";
		public static string ABCXML_BI_NAME = "Name";
		public static string ABCXML_BI_ID = "Id";

		public static string ABCXML_BI_DEPLOYED_COMPNT = "DeployedComponents";
		public static string ABCXML_BI_SERVER_CONTEXT = "ServerContext";



		//-----  Standard preference, options XML tags  -----//
		public static string ABCXML_OPTIONS                   = "Options";
		public static string ABCXML_OPTIONS_VERSION         = "OptionVersion";
		public static string ABCXML_PRECISION                 = "Precision";
		public static string ABCXML_PRECISION_COST            = "Cost";
		public static string ABCXML_PRECISION_DQTY            = "DriverQty";
		public static string ABCXML_PRECISION_RATES           = "Rates";
		public static string ABCXML_SHOWBALANCEADJUSTMENTS= "ShowBalanceAdjustments";
		public static string ABCXML_SHOWCURRENCYINCOLHDRS = "ShowCurrencyInColHdrs";
		public static string ABCXML_SHOWCURRENCYSYMBOL= "ShowCurrencySymbol";
		public static string ABCXML_SHOWCURRENCYCODE  = "ShowCurrencyCode";
		public static string ABCXML_LASTMODEL                 = "LastModel";
		public static string ABCXML_LASTMODELNAME             = "LastModelName";
		public static string ABCXML_LASTCOLUMNLAYOUT          = "LastColumnLayout";
		public static string ABCXML_LASTCUBEVIEW              = "LastCubeView";
		public static string ABCXML_LASTCUBEVIEWNAME          = "LastCubeViewName";
		public static string ABCXML_LASTREPORTVIEW            = "LastReportView";
		/// <summary>
		/// The literal is "LastReportName", not a spelling that mirrors the field name.
		/// </summary>
		public static string ABCXML_LASTREPORTVIEWNAME        = "LastReportName";
		public static string ABCXML_SHOWMODELCMDBAR           = "ShowModelCmdBar";
		public static string ABCXML_SHOWOLAPCMDBAR            = "ShowOLAPCmdBar";
		public static string ABCXML_SHOWREPORTCMDBAR          = "ShowReportCmdBar";
		public static string ABCXML_RETURNALLROWS             = "ReturnAllRows";
		public static string ABCXML_RETURNXROWS               = "ReturnXRows";
		public static string ABCXML_GRIDFONTSIZE              = "GridFontSize";
		public static string ABCXML_COLOR1STROW               = "Color1stRow";
		public static string ABCXML_COLOR2NDROW               = "Color2ndRow";
		public static string ABCXML_COLORTEXT                 = "ColorText";
		public static string ABCXML_OLAP_DIMTOOL_XPOS         = "DimToolXPos";
		public static string ABCXML_OLAP_DIMTOOL_YPOS         = "DimToolYPos";
		public static string ABCXML_OLAP_DIMTOOL_WIDTH        = "DimToolWidth";
		public static string ABCXML_OLAP_DIMTOOL_HEIGHT       = "DimToolHeight";
		public static string ABCXML_OLAP_SORT_TYPE            = "OlapSortType";
		public static string ABCXML_MDL_SORT_TYPE             = "MdlSortType";
		public static string ABCXML_RPT_SORT_TYPE             = "RptSortType";
		public static string ABCXML_SHOW_DLG_COSTELEMENT      = "ShowCEDlg";
		public static string ABCXML_SHOW_DLG_NEWDIMMBR        = "ShowNewDimMbrDlg";

		//-----  Model summary (module info, metrics) XML structure definitions -----//
		public static string ABCXML_MODELSUMMARY_REQUEST = "CurrentInfo";
		public static string ABCXML_MODELSUMMARY_TAG = "ModelSummary";
		public static string ABCXML_MS_ALL_ATTR = "All";
		public static string ABCXML_MS_RES_ATTR = "Resource";
		public static string ABCXML_MS_ACT_ATTR = "Activity";
		public static string ABCXML_MS_CO_ATTR = "CostObject";
		/// <summary>
		/// "ExternalUnits" is plural, unlike ABCXML_MODULE_TYPE_EU's "ExternalUnit".
		/// </summary>
		public static string ABCXML_MS_EU_ATTR = "ExternalUnits";
		public static string ABCXML_MS_COUNT_ATTR = "Count";
		public static string ABCXML_MS_LINK_ATTR = "Link";
		public static string ABCXML_MS_GITEM_TAG = "GItem";
		public static string ABCXML_MS_MITEM_TAG = "MItem";
		public static string ABCXML_MS_MODULEINFO_TAG = "PerModuleInfo";
		public static string ABCXML_MS_GENERALINFO_TAG = "GeneralInfo";
		public static string ABCXML_MS_METRICS_TAG = "Metrics";
		public static string ABCXML_MS_NAME_TAG = "Name";
		public static string ABCXML_MS_DESCR_TAG = "Description";
		public static string ABCXML_MS_TOTALCOST_TAG = "TotalCost";
		public static string ABCXML_MS_PERIOD_TAG = "Period";
		public static string ABCXML_MS_SCENARIO_TAG = "Scenario";


		//-----  ABC->OROS migration tags and structures ------//
		public static string ABCXML_IMPORT_OROS_SETTINGS_TAG   = "ImportOrosSettings";
		/// <summary>
		/// Several import literals repeat others in this group: this one equals
		/// ABCXML_IMPORT_IOROS_MODEL_ZIP, ABCXML_IMPORT_NEW_IOROS_MODEL_TAG equals
		/// ABCXML_IMPORT_IOROS_NEW_MODEL_NAME, and the name, data type, attribute map, sales data
		/// and workspace node literals each appear twice.
		/// </summary>
		public static string ABCXML_IMPORT_ZIP_TAG             = "OrosModelZip";
		public static string ABCXML_IMPORT_OROS_MODEL_PATH_TAG = "OrosModelPath";
		public static string ABCXML_IMPORT_IOROS_MODEL_ID_TAG  = "IOrosModelID";
		public static string ABCXML_IMPORT_NEW_IOROS_MODEL_TAG = "NewIOrosModelName";
		public static string ABCXML_IMPORT_PERIOD_MAPS_TAG     = "PeriodMaps";
		public static string ABCXML_IMPORT_PERIOD_MAP_TAG      = "PeriodMap";
		public static string ABCXML_IMPORT_OROS_NAME_TAG       = "OrosName";
		public static string ABCXML_IMPORT_OROS_DATATYPE_TAG   = "OrosDataType";
		public static string ABCXML_IMPORT_ATTR_CTR_MAPS_TAG   = "AttributeCtrMaps";
		public static string ABCXML_IMPORT_ATTR_CTR_MAP_TAG    = "AttributeCtrMap";
		public static string ABCXML_IMPORT_ATTR_DIM_ATT_TAG    = "DimensionAttribute";
		public static string ABCXML_IMPORT_ATTR_DIM_TAG        = "Dimension";
		public static string ABCXML_IMPORT_ATTR_CTR_NAME_ATTR  = "Name";
		public static string ABCXML_IMPORT_ATTR_CTR_ACTION_ATTR= "Action";

		public static string ABCXML_IMPORT_WORKSPACE_NODE_TAG  = "WorkspaceNodeId";

		public static string ABCXML_IMPORT_SALESDATA_TAG          = "SalesData";
		public static string ABCXML_IMPORT_COSTFROMASSOCDIMS_TAG  = "CostFromAssocDims";
		public static string ABCXML_IMPORT_INCLUDEOTHERCOSTS_TAG  = "IncludeOtherCosts";
		public static string ABCXML_IMPORT_IMPORT_ATTR            = "Import";
		public static string ABCXML_IMPORT_OTHERCOSTS_BYATTRIBUTE = "ByAttribute";

		/// <summary>
		/// "Version" equals ABCXML_VERSION_ROOT. The next two literals equal
		/// ABCXML_MAJOR_VERSION_ATTR and ABCXML_MINOR_VERSION_ATTR from the handshake group.
		/// </summary>
		public static string ABCXML_IMPORT_OROS_VERSION    = "Version";
		public static string ABCXML_IMPORT_OROS_MAJOR_VERSION = "MajorVerValue";
		public static string ABCXML_IMPORT_OROS_MINOR_VERSION = "MinorVerValue";
		public static string ABCXML_IMPORT_IOROS_MODEL_NAME = "IOrosModelName";
		public static string ABCXML_IMPORT_IOROS_NEW_MODEL_NAME = "NewIOrosModelName";
		public static string ABCXML_IMPORT_IOROS_MODEL_ZIP = "OrosModelZip";
		public static string ABCXML_IMPORT_OROS_MODEL_ATTR = "OrosName";
		public static string ABCXML_IMPORT_OROS_DATATYPE_ATTR = "OrosDataType";
		public static string ABCXML_IMPORT_IOROS_NAME_TAG  = "IOrosName";
		public static string ABCXML_IMPORT_IOROS_SCENARIO_TAG = "IOrosScenario";
		public static string ABCXML_IMPORT_IOROS_PERIOD_NAME = "IOrosPeriodName";
		public static string ABCXML_IMPORT_IOROS_PERIOD_REF = "IOrosPeriodRef";
		/// <summary>
		/// The ID fields in this group end in capital "ID", so they do not match "PeriodId" or
		/// "ScenarioId" from the model context group.
		/// </summary>
		public static string ABCXML_IMPORT_IOROS_PERIOD_ID = "IOrosPeriodID";				 
		public static string ABCXML_IMPORT_IOROS_SCENARIO_NAME = "IOrosScenarioName";
		public static string ABCXML_IMPORT_IOROS_SCENARIO_REF = "IOrosScenarioRef";		   
		public static string ABCXML_IMPORT_IOROS_SCENARIO_ID = "IOrosScenarioID";	
		public static string ABCXML_IMPORT_ATTRIBUTE_CTR_TAG = "AttributeCtrMap";		   
		/// <summary>
		/// Same "Action" literal as ABCXML_ACTION_ATTR and ABCXML_IMPORT_ATTR_CTR_ACTION_ATTR.
		/// </summary>
		public static string ABCXML_IMPORT_ACTION_TAG = "Action";
		public static string ABCXML_IMPORT_DIM_VIEW_TAG = "DimView";
		public static string ABCXML_IMPORT_MODULE_ID_TAG = "ModuleId";
		/// <summary>
		/// "UseModHier" and ABCXML_IMPORT_GROUP_USING_MODHIER_ATTR's "GroupUsingModuleHier" are
		/// unrelated names as far as matching goes.
		/// </summary>
		public static string ABCXML_IMPORT_USE_MOD_HIER_TAG = "UseModHier";
		public static string ABCXML_IMPORT_SALES_DATA_TAG = "SalesData";
		public static string ABCXML_IMPORT_NAME_ATTR = "Name";
		public static string ABCXML_IMPORT_WORKSPACE_NODE_ATTR = "WorkspaceNodeId";
		public static string ABCXML_IMPORT_MEASURE = "Measure";
		public static string ABCXML_IMPORT_GROUP_USING_MODHIER_ATTR = "GroupUsingModuleHier";



		//-----  Generic/OE Import tags and structures ------//
		public static string ABCXML_OE_IMPORT_TAG           = "OEImport";
		public static string ABCXML_STAGING_AREA_TAG        = "StagingArea";
		public static string ABCXML_XML_FILE_TAG            = "XMLFile";
		public static string ABCXML_DATA_SRC_TAG            = "DataSource";
		public static string ABCXML_STAGING_TABLE_TAG       = "StagingTable";
		public static string ABCXML_CUSTOM_SCHEMA_TAG       = "CustomSchema";
		public static string ABCXML_SOURCE_TABLE_TAG        = "SrcTable";
		public static string ABCXML_DEST_TABLE_TAG        = "DestTable";
		public static string ABCXML_SOURCE_COLUMN           = "SrcCol";
		public static string ABCXML_DEST_COLUMN             = "DestCol";
		/// <summary>
		/// "DefaultVal" and "DefaultValue" are separate names. StartsWith("DefaultVal") is true for
		/// both, so only an exact comparison distinguishes them.
		/// </summary>
		public static string ABCXML_DEFAULT_COLUMN_OLD      = "DefaultVal";
		public static string ABCXML_DEFAULT_COLUMN          = "DefaultValue";
		public static string ABCXML_IMPORT_REQUIRED         = "Required";
		public static string ABCXML_IMPORT_RECOMMENDED      = "Recommended";
		/// <summary>
		/// "DimensionSignature" is a different name from ABCXML_EXP_DIMSIG_TAG's "DimSig".
		/// </summary>
		public static string ABCXML_DIMENSION_SIGNATURE     = "DimensionSignature";
		public static string ABCXML_AUTOCREATE_ACCT         = "AutoCreateAccount";
		public static string ABCXML_DIM_COLUMN_MAP          = "DimensionColumnMap";

		public static string ABCXML_DIM_REF					= "DimRef";
		public static string ABCXML_DIM_MBR_REF				= "DimMemberRef";
		public static string ABCXML_DIM_REF_DEF_VAL			= "DimRefDefaultValue";
		public static string ABCXML_DIM_MBR_REF_DEF_VAL		= "DimMemberRefDefaultValue";

		public static string ABCXML_NUM_DIMS1				= "NumDims1";
		/// <summary>
		/// The literal is "NumNums2". Only that exact text matches this field; "NumDims2" does not.
		/// </summary>
		public static string ABCXML_NUM_DIMS2				= "NumNums2";

		/// <summary>
		/// These action values mix spellings. "ReplaceAll" and ABCXML_ACTION_REPLACE_ALL2's
		/// "REPLACE_ALL" never compare equal. StartsWith("Update") is true for "Update" and
		/// "UpdateOnly" but false for "UPDATE_AND_INSERT". Telling them apart needs exact,
		/// case-sensitive comparisons.
		/// </summary>
		public static string ABCXML_ACTION_CREATE			= "Create";
		public static string ABCXML_ACTION_REPLACE_ALL		= "ReplaceAll";
		public static string ABCXML_ACTION_UPDATE			= "Update";
		public static string ABCXML_ACTION_UPDATE_ONLY		= "UpdateOnly";
		public static string ABCXML_ACTION_INSERT_ONLY		= "InsertOnly";
		public static string ABCXML_ACTION_REPLACE_ALL2		= "REPLACE_ALL";
		public static string ABCXML_ACTION_UPDATE_INSERT	= "UPDATE_AND_INSERT";
		
		
		
	
		//-----  Windows Service XML tags and structures ------//
		public static string ABCXML_WSOP_MESSAGE       =  "message";
		public static string ABCXML_WSOP_MESSAGE_VALUE =  "value";
		public static string ABCXML_WSOP_MESSAGE_TYPE  =  "type";
		public static string ABCXML_WSOP_MESSAGE_PER_COMP = "percent";
		/// <summary>
		/// Several literals repeat within this group: "type" appears three times, "value" three
		/// times, and "key" and "Operation" twice each.
		/// </summary>
		public static string ABCXML_WSOP_LIST_TYPE     =  "type";
		public static string ABCXML_WSOP_LIST_TYPE_ENUM     =  "typeEnum";
		public static string ABCXML_WSOP_LIST_OPERATION = "Operation";
		public static string ABCXML_WSOP_LIST_OWNER    =  "owner";
		public static string ABCXML_WSOP_KEY           =  "key";
		public static string ABCXML_WSOP_CANCEL_CHECK  =  "check";
		public static string ABCXML_WSOP_CLIENT_OP_LIST = "ClientOperationList";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_OP = "Operation";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_KEY = "key";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_TYPE = "type";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_TIME = "time";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_VALUE = "value";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_SERVER = "server";
		public static string ABCXML_WSOP_CLIENT_OP_LIST_USER = "username";
		public static string ABCXML_WSOP_CLIENT_MSG = "OpStatusMessage";
		public static string ABCXML_WSOP_CLIENT_MSG_ELEM = "Message";
		public static string ABCXML_WSOP_CLIENT_MSG_VALUE = "value";
		public static string ABCXML_WSOP_CLIENT_MSG_OUTFILE = "outfile";
		public static string ABCXML_WSOP_CLIENT_MSG_CANCELUSER = "CancelUser";
		public static string ABCXML_WSOP_STATUS_MSG = "OperationStatus";
		public static string ABCXML_WSOP_STATUS_MSG_CATEGORY = "Category";
		public static string ABCXML_WSOP_STATUS_MSG_OP_TYPE = "OpType";
		public static string ABCXML_WSOP_STATUS_MSG_COMPLETE = "PercentComplete";
		public static string ABCXML_WSOP_STATUS_MSG_MESSAGE = "Message";
		public static string ABCXML_WSOP_STATUS_MSG_OP_KEY = "OpKey";
		public static string ABCXML_WSOP_STATUS_MSG_OP_LIST = "OpList";
		public static string ABCXML_WSOP_STATUS_MSG_NUM_OPS = "NumOps";
		public static string ABCXML_WSOP_STATUS_MSG_OP_FROM_REG = "IsOpFromReg";
		public static string ABCXML_WSOP_STATUS_MSG_OP_DONE = "IsOpDone";
		public static string ABCXML_WSOP_STATUS_MSG_OP_MODELID     = "ModelId";
		public static string ABCXML_WSOP_STATUS_MSG_OP_PERIODID    = "PeriodId";
		public static string ABCXML_WSOP_STATUS_MSG_OP_SCENARIOID  = "ScenarioId";

		//-----  Compatibility Instance XML tags and structures ------//
		public static string ABCXML_COMPAT_CONFIG = "configuration";
		public static string ABCXML_COMPAT_CLIENT = "client";
		public static string ABCXML_COMPAT_CLIENT_TYPE = "type";
		public static string ABCXML_COMPAT_CLIENT_ID = "id";
		public static string ABCXML_COMPAT_VERSION = "version";
		public static string ABCXML_COMPAT_VERSION_MAJOR = "major";
		public static string ABCXML_COMPAT_VERSION_MINOR = "minor";
		public static string ABCXML_COMPAT_VERSION_BUILDNUM = "buildnum";
		public static string ABCXML_COMPAT_LOCALE = "locale";
		public static string ABCXML_COMPAT_LOCALE_LANG = "lang";
		

		//-----  Currency Data XML tags and structures ------//
		public static string ABCXML_CURRENCY_ROOT = "CURRENCY_STRUCT";

		public static string ABCXML_NUMDIGITS = "NumDigits";
		public static string ABCXML_LEADINGZERO = "LeadingZero";
		public static string ABCXML_GROUPING = "Grouping";
		public static string ABCXML_LPDECIMALSEP = "lpDecimalSep";
		public static string ABCXML_LPTHOUSANDSEP = "lpThousandSep";
		public static string ABCXML_NEGATIVEORDER = "NegativeOrder";
		public static string ABCXML_POSITIVEORDER = "PositiveOrder";
		public static string ABCXML_CURRENCYSYMBOL = "lpCurrencySymbol";

		public static string ABCXML_BASE_CURRENCY = "BASE_CURRENCY";
		public static string ABCXML_CURRENCY_ALPHA_CODE = "AlphaCode";
		public static string ABCXML_CURRENCY_SYMBOL = "Symbol";

		/// <summary>
		/// The literal is "BaseCurrencyDisplayName", not "DisplayCurrency".
		/// </summary>
		public static string ABCXML_DISPLAY_CURRENCY = "BaseCurrencyDisplayName";

		///----- Currency Administration Related Tags -----
		public static string ABCXML_CURRENCY_AR_ROOT                  = "CurrencyData";
		public static string ABCXML_CURRENCY_AR_DEFS                = "CurrencyDefs";
		/// <summary>
		/// Short names such as "Cy" are whole literals. "CyRate", "AddCy" and others contain "Cy"
		/// but are separate names, so Contains("Cy") matches many of them.
		/// </summary>
		public static string ABCXML_CURRENCY_AR_CURR_ELE            = "Cy";
		public static string ABCXML_CURRENCY_AR_CURR_CODE_ATTR      = "Code";
		public static string ABCXML_CURRENCY_AR_CURR_FULLNAME_ATTR  = "FullName";
		public static string ABCXML_CURRENCY_AR_CURR_ISO_ATTR       = "ISONum";
		public static string ABCXML_CURRENCY_AR_CURR_SUBUNITS_ATTR  = "SubUnits";
		public static string ABCXML_CURRENCY_AR_CURR_SUBCURRNAME_ATTR= "SubCyName";
		public static string ABCXML_CURRENCY_AR_IS_OFFICIAL_REGIME_ATTR = "IsOfficialRegimeCurrency";
		public static string ABCXML_CURRENCY_AR_RATES               = "CurrencyRates";
		public static string ABCXML_CURRENCY_AR_CURR_RATE_ELE       = "CyRate";
		public static string ABCXML_CURRENCY_AR_RATE_ORIGIN_ATTR    = "Origin";
		public static string ABCXML_CURRENCY_AR_CURR_RATE_ATTR      = "Rate";
		public static string ABCXML_CURRENCY_AR_UPD_DATA            = "UpdateData";
		public static string ABCXML_CURRENCY_AR_ADD_CURR_ELE        = "AddCy";
		public static string ABCXML_CURRENCY_AR_DEL_CURR_ELE        = "DelCy";
		public static string ABCXML_CURRENCY_AR_UPD_CURR_ELE        = "UpdCy";
		public static string ABCXML_CURRENCY_AR_ADD_RATE_ELE        = "AddRate";
		public static string ABCXML_CURRENCY_AR_DEL_RATE_ELE        = "DelRate";
		public static string ABCXML_CURRENCY_AR_UPD_RATE_ELE        = "UpdRate";
		public static string ABCXML_CURRENCY_AR_REGIMEINFO          = "RegimeInfo";
		public static string ABCXML_CURRENCY_AR_DR_REGIME_ELE       = "DateRangeRegimeEntry";
		/// <summary>
		/// "CyID" is a prefix of "CyIDFrom" and "CyIDTo", so only exact comparison separates them.
		/// </summary>
		public static string ABCXML_CURRENCY_AR_CURR_ID_ATTR      = "CyID";
		public static string ABCXML_CURRENCY_AR_REGIME_ID_ATTR      = "RegimeID";
		public static string ABCXML_CURRENCY_AR_MEMBER_CODE_ATTR    = "MemberCode";
		public static string ABCXML_CURRENCY_AR_REGIME_CODE_ATTR    = "RegimeCode";
		public static string ABCXML_CURRENCY_AR_CY_ID_FROM_ATTR     = "CyIDFrom";
		public static string ABCXML_CURRENCY_AR_CY_ID_TO_ATTR       = "CyIDTo";

		//------- Model Configuration XML Tags ------//
		public static string ABCXML_MODEL_OPTIONS      = "ModelOptions";
		public static string ABCXML_GENERAL_OPTIONS    = "General";
		public static string ABCXML_DEF_OUTPUT_QTY     = "DefOutputQty";
		public static string ABCXML_DEF_DRIVER_RES     = "DefDriverRes";
		public static string ABCXML_DEF_DRIVER_ACT     = "DefDriverAct";
		public static string ABCXML_DEF_DRIVER_COST    = "DefDriverCost";
		public static string ABCXML_MODULES_TAG        = "Modules";
		/// <summary>
		/// Same "Module" literal as ABCXML_MSC_FILTER_MODULE.
		/// </summary>
		public static string ABCXML_MODULE_TAG         = "Module";
		public static string ABCXML_DEF_DRIVER_ID_TAG  = "DefDriverId";
		

		//------- BI Tag Generation Xml Tags -------//
		public static string ABCXML_PERFMEASURE                  = "PerfMeasures";
		public static string ABCXML_PERFMEASURE_SERVER           = "Server";
		public static string ABCXML_PERFMEASURE_DIMPUBCODE       = "PublishCode";
		public static string ABCXML_PERFMEASURE_DIMPUBNAME       = "PublishName";
		public static string ABCXML_PERFMEASURE_DIMPUBPREFIX     = "PublishPrefix";
		public static string ABCXML_PERFMEASURE_PERIODDIM        = "PeriodDim";
		public static string ABCXML_PERFMEASURE_PERIODHIER       = "PeriodHier";
		public static string ABCXML_PERFMEASURE_SCENARIODIM      = "ScenarioDim";
		public static string ABCXML_PERFMEASURE_SCENARIOHIER     = "ScenarioHier";
		public static string ABCXML_PERFMEASURE_DIMOPT           = "DimensionOption";

		//-------- Workspace Cube XML Tags ---------//
		public static string ABCXML_CUBE                   = "CUBE";
		public static string ABCXML_DC_CUBE                = "DetailedContribution";
		public static string ABCXML_DC_CUBE_STAGE_DEF      = "STAGE_DEFINITION";
		public static string ABCXML_DC_CUBE_STAGE          = "Stage";
		public static string ABCXML_DC_EXTERNAL_UNIT       = "ExternalUnit";
		public static string ABCXML_DC_CUBE_COSTFLOW       = "CostFlow";
		public static string ABCXML_COMMON_CUBE		   = "Common";
		public static string ABCXML_CUBE_NUMERIC_ATTRIBUTES = "NumericAttributes";
		public static string ABCXML_CUBE_NUMERIC_ATTRIBUTE	= "NumericAttribute";
		/// <summary>
		/// These cube names start lowercase, so "description", "model" and "owner" do not match the
		/// capitalised literals elsewhere.
		/// </summary>
		public static string ABCXML_CUBE_DESC_TAG           = "description";
		public static string ABCXML_CUBE_MODELID_TAG        = "modelId";
		public static string ABCXML_CUBE_MODEL_TAG          = "model";
		public static string ABCXML_CUBE_CUBE_TAG           = "Cube";
		public static string ABCXML_CUBE_STORAGE_TAG        = "storage";
		public static string ABCXML_CUBE_OWNER_TAG          = "owner";
		public static string ABCXML_CUBE_COMPAT_TAG         = "compatibility";
		public static string ABCXML_CUBE_COMPAT_ERR         = "CompatErr";
		public static string ABCXML_CUBE_DATE_TAG           = "date";
		/// <summary>
		/// The literal "UTC_millisec" mixes capitals, an underscore and lowercase letters, and an
		/// exact match needs all of them.
		/// </summary>
		public static string ABCXML_CUBE_UTC_MSEC            = "UTC_millisec" ;

		public static string ABCXML_PIVOT_TABLE_TAG = "table";
		public static string ABCXML_PIVOT_CHART_TAG = "chart";
		public static string ABCXML_BITMAP_ID = "bitmapId";

		/// <summary>
		/// An XML name may start with '_', so "__thisItemType" is a valid attribute or element
		/// name.
		/// </summary>
		public static string ABCXML_TG_ITEM_TYPE = "__thisItemType";

		//----- ABC->Generic Export Tags -------//
		public static string ABCXML_EXP_ROOT_TAG                 = "OEExport";
		public static string ABCXML_EXP_EXPORTTABLE_TAG          = "ExportThisTable";
		public static string ABCXML_EXP_TABLE_NAME               = "TableName";
		public static string ABCXML_EXP_FULL_MODEL_NAME          = "ModelFullName";
		public static string ABCXML_EXP_EXPORT_TAG               = "Export";
		public static string ABCXML_EXP_EXPORT_TO                = "ExportTo";
		public static string ABCXML_EXP_FILE_NAME                = "Filename";
		public static string ABCXML_EXP_INC_CALC_VAL             = "IncludeCalcValues";
		public static string ABCXML_EXP_CREATE_TEMPLATE          = "CreateTemplate";
		public static string ABCXML_EXP_CONNECTION               = "Connection";
		public static string ABCXML_EXP_REQUIRED_PROPS           = "RequiredProperties";
		public static string ABCXML_EXP_EXPORT_ALL               = "ExportAll";
		/// <summary>
		/// "XML" and "Staging" are values, not names, and are case-sensitive under ==.
		/// </summary>
		public static string ABCXML_EXP_XML_FILE_TYPE            = "XML";
		public static string ABCXML_EXP_STAGING_FILE_TYPE        = "Staging";
		public static string ABCXML_EXP_TABLE_TAG                = "Table";
		public static string ABCXML_EXP_COLUMN_TAG               = "Column";
		public static string ABCXML_EXP_ATTR_COLUMN_TAG          = "AttributeColumn";
		public static string ABCXML_EXP_ATTR_REFERENCE           = "AttributeReference";
		public static string ABCXML_EXP_ATTR_VALUE               = "AttributeValue";


		public static string ABCXML_EXP_INC_ALL_PS               = "IncludeAllPeriodScenarios";
		public static string ABCXML_EXP_PER_SCN_TAG              = "PeriodScenario";
		public static string ABCXML_EXP_DATAVIEW_TAG             = "DataView";
		public static string ABCXML_EXP_DIMSIG_TAG               = "DimSig";
		public static string ABCXML_EXP_SIGNATURE_FIELDS_TAG     = "SignatureFields";

		public static string ABCXML_EXP_USAGE_TAG                = "Usage";
		public static string ABCXML_EXP_PROPNAME_TAG             = "PropName";

		public static string ABCXML_EXP_MODULE_TYPE_TAG          = "ModuleType";
		public static string ABCXML_EXP_SOURCE_MODULE_TAG        = "SourceModule";
		public static string ABCXML_EXP_DEST_MODULE_TAG          = "DestinationModule";

		public static string ABCXML_EXP_RELATIONSHIPS_TAG        = "Relationships";
		/// <summary>
		/// "Source" and "Destination" equal ABCXML_SRC_ATTR and ABCXML_DESTINATION_ATTR. "Src" and
		/// "Dest" are separate shorter names that an exact match does not confuse with them.
		/// </summary>
		public static string ABCXML_EXP_SOURCE_TAG               = "Source";
		public static string ABCXML_EXP_DEST_TAG                 = "Destination";
		public static string ABCXML_EXP_SOURCE_SHORT_TAG         = "Src";
		public static string ABCXML_EXP_DEST_SHORT_TAG           = "Dest";
		public static string ABCXML_EXP_ITEM_TAG                 = "Item";
		public static string ABCXML_EXP_STAGE_TAG                = "Stage";

		public static string ABCXML_EXP_ATTR_TAG                 = "Attribute";
		/// <summary>
		/// "DimAttr_" ends in an underscore. It is a valid XML name on its own, but a different
		/// name from ABCXML_DIMATTR_TAG's "DimAttr".
		/// </summary>
		public static string ABCXML_EXP_DIM_ATTR_TAG             = "DimAttr_";

		public static string ABCXML_EXP_DIMENSION_COLUMN_TAG     = "DimensionColumn";
		public static string ABCXML_EXP_DIMENSION_REFERENCE_TAG  = "DimensionReference";

		public static string ABCXML_EXP_FILTERS_TAG              = "Filters";
		public static string ABCXML_EXP_FILTER_TAG               = "Filter";
		public static string ABCXML_EXP_DIM_FILTER_TAG           = "DimensionFilter";
		public static string ABCXML_EXP_COL_FILTER_TAG           = "ColumnFilter";
		public static string ABCXML_EXP_CONDITION_TAG            = "Condition";

		public static string ABCXML_EXP_NESTED_OBJECT_TAG        = "NestedObject";
		public static string ABCXML_EXP_DIMFIELDS_TAG            = "DimFields";
		public static string ABCXML_EXP_NESTED_REL_TAG           = "Relation";
		public static string ABCXML_EXP_ARCHIVE_TAG              = "Archive";

		public static string ABCXML_EXP_AND_OR_TAG               = "AndOr";
		public static string ABCXML_EXP_OPERATOR_TAG             = "Operator";
		public static string ABCXML_EXP_QUALIFIER_TAG            = "Qualifier";
		public static string ABCXML_EXP_SQL_INFO_TAG             = "ExportSQLInfo";
		public static string ABCXML_EXP_SQL_TAG                  = "ExportSQL";

		//----- Account Definition Readable Tags -----
		public static string ABCXML_ACCOUNT_DEFINITION_TAG       = "AccountDefinition";
		public static string ABCXML_AD_DIMENSIONS_TAG            = "Dimensions";
		public static string ABCXML_AD_DIMENSION_TAG             = "Dimension";
		public static string ABCXML_AD_INSTANCES_TAG             = "Instances";
		public static string ABCXML_AD_INSTANCE_TAG              = "Instance";
		public static string ABCXML_AD_COST_ELEMENT_TEMPLATE_TAG = "CostElementTemplate";
		public static string ABCXML_AD_COST_ELEMENT_TAG          = "CostElement";
		public static string ABCXML_AD_ANCESTORS_TAG             = "Ancestors";

		/// <summary>
		/// ABCXML_AD_DIMENSION_ITEM_ID_ATTR and ABCXML_AD_ITEM_ID_ATTR both hold "ItemId", which is
		/// also ABCXML_ITEM_ID_ATTR.
		/// </summary>
		public static string ABCXML_AD_DIMENSION_ITEM_ID_ATTR    =  "ItemId";
		public static string ABCXML_AD_ENABLED_ATTR              =  "Enabled";
		public static string ABCXML_AD_ITEM_ID_ATTR              =  "ItemId";
		public static string ABCXML_AD_ITEM_TYPE_ATTR            =  "ItemType";
		public static string ABCXML_AD_NAME_ATTR                 =  "Name";
		public static string ABCXML_AD_REFERENCE_ATTR            =  "Reference";
		public static string ABCXML_AD_PERIOD_ID_ATTR            =  "PeriodId";
		public static string ABCXML_AD_SCENARIO_ID_ATTR          =  "ScenarioId";
		public static string ABCXML_AD_SOURCE_ID_ATTR            =  "SourceId";
		public static string ABCXML_AD_UNIT_COST_ATTR            =  "UnitCost";

		//----- Insert Error Tags -----
		public static string ABCXML_INSERT_ERROR                 = "InsertError";
		public static string ABCXML_INSERT_ERROR_ELEM            = "Insert";
		public static string ABCXML_INSERT_ERROR_ELEM_VALUE      = "value";

		//----- Error Format Tags -----
		public static string ABCXML_ERROR_FRMT_ROOT              = "ERRORINFO";
		public static string ABCXML_ERROR_FRMT_ELM_ERROR         = "ERROR";
		public static string ABCXML_ERROR_FRMT_TEXT              = "Text";
		public static string ABCXML_ERROR_FRMT_STACK             = "ERRORSTACK";

		public static string ABCXML_INSERT_ERROR_CODE_VALUE      = "ErrorCode";


		///----- Copy Model Data Related Tags -----
		public static string ABCXML_COPY_MODEL_DATA_ROOT         = "CopyModelData";
		/// <summary>
		/// Same literal as ABCXML_MODEL_CONTEXT_TAG, so a model context element written through
		/// either field has the same name.
		/// </summary>
		public static string ABCXML_COPY_MODEL_DATA_CONTEXT_ELEM = "ModelContext";
		public static string ABCXML_COPY_MODEL_DATA_MODEL_ID     = "ModelId";
		public static string ABCXML_COPY_MODEL_DATA_SRC_PERIOD   = "SrcPeriod";
		public static string ABCXML_COPY_MODEL_DATA_DEST_PERIOD  = "DestPeriod";
		public static string ABCXML_COPY_MODEL_DATA_SRC_SCENARIO = "SrcScenario";
		public static string ABCXML_COPY_MODEL_DATA_DEST_SCENARIO= "DestScenario";
		/// <summary>
		/// The three copy actions share the prefix "Copy", so StartsWith("Copy") is true for each.
		/// </summary>
		public static string ABCXML_ACTION_VAL_COPYSEL           = "CopySelection";
		public static string ABCXML_ACTION_VAL_COPYALL           = "CopyAll";
		public static string ABCXML_ACTION_VAL_COPYNONE          = "CopyNone";
		/// <summary>
		/// "Property" is a different name from ABCXML_PROPERTY_TAG's "Prop".
		/// </summary>
		public static string ABCXML_PROPERTY_FULL_TAG            = "Property";
		public static string ABCXML_COPY_VALUE_ATTR              = "CopyValue";
		public static string ABCXML_ENTERED_CE_ATTR              = "EnteredCostElement";
		public static string ABCXML_COPY_STRUCTURE_ATTR          = "CopyStructure";
		public static string ABCXML_DRIVER_VALUES_ATTR           = "Drivers";

		
		public static string ABCXML_ASSOCIATION_TAG              = "Association";

		///----- App Client Langauge Tags -----
		public static string ABCXML_CLIENT_LANGS                = "langs";
		public static string ABCXML_CLIENT_LANGUAGE             = "lang";
		public static string ABCXML_CLIENT_LANG_DEFAULT         = "default";
		public static string ABCXML_CLIENT_LANG_NAME            = "name";
		public static string ABCXML_CLIENT_LANG_DESC            = "desc";

		///----- Model Wizard Syummary Daata Tags -----
		public static string ABCXML_WIZ_SUMMARY_TAG             = "Summary";
		public static string ABCXML_WIZ_SUMMARY_HEADING_TAG     = "Heading";
		public static string ABCXML_WIZ_SUMMARY_DETAIL_TAG      = "Detail";
		public static string ABCXML_WIZ_SUMMARY_TEXT_TAG        = "Text";
		public static string ABCXML_COLUMN_LAYOUTS_TAG          = "ColumnLayouts";
		public static string ABCXML_COLUMN_LAYOUT_TAG           = "ColumnLayout";
		/// <summary>
		/// These three literals are values, not element names.
		/// </summary>
		public static string ABCXML_COLUMN_LAYOUT_ACTION_RENAME = "Rename";
		public static string ABCXML_COLUMN_LAYOUT_ACTION_REPLACE= "Replace";
		public static string ABCXML_COLUMN_LAYOUT_ACTION_IGNORE = "Ignore";

		/// <summary>
		/// Most monikers here contain spaces ("Export Report", "Data Export" and others), so they
		/// can only be values or text. ABCXML_IMPORT_COLUMN_LAYOUT_MONIKER is the exception, with
		/// none.
		/// </summary>
		public static string ABCXML_CALCULATE_MONIKER            = "Calculate";
		public static string ABCXML_EXPORT_REPORT_MONIKER        = "Export Report";
		public static string ABCXML_DATA_EXPORT_MONKIER          = "Data Export";
		public static string ABCXML_DATA_IMPORT_MONIKER          = "Data Import";
		public static string ABCXML_OROS_IMPORT_MONIKER          = "Oros Import";
		/// <summary>
		/// The literal is "Validate Model", not a spelling of the field name.
		/// </summary>
		public static string ABCXML_VERIFY_MODEL_MONIKER         = "Validate Model";
		public static string ABCXML_IMPORT_COLUMN_LAYOUT_MONIKER = "ImportColumnLayouts";

		///----- Account Search Tags / attrs -----
		public static string ABCXML_ACCOUNT_SEARCH_TAG             = "AccountSearch";
		public static string ABCXML_SEARCH_CRITERIA_TAG            = "SearchCriteria";
		public static string ABCXML_DIMENSION_ATTRIBUTE_TAG        = "DimensionAttribute";		
		public static string ABCXML_DIMATTR_TAG                    = "DimAttr";
		public static string ABCXML_OPERATOR_TAG                   = "Operator";
		public static string ABCXML_WILDCARD_TAG                   = "Wildcard";
		public static string ABCXML_NUM_OF_ROWS_TAG                = "NumRows";
		public static string ABCXML_USER_OPTIONS_TAG               = "UserOptions";
		public static string ABCXML_OPTION_TAG                     = "Option";
		public static string ABCXML_FIND_TAG                       = "NewAccountFind";
		public static string ABCXML_DIM_MEMBERS_TAG                = "DimMembers";
		public static string ABCXML_MEMBER_PARENTINFO_TAG              = "ParentInfo";
		/// <summary>
		/// "Username" has a lowercase n, so it does not match "UserName" from the workspace and BI
		/// groups.
		/// </summary>
		public static string ABCXML_PUB_SPM_USERNAME_TAG                    = "Username";
		public static string ABCXML_PUB_SPM_PASSWORD_TAG                    = "Password";

		public static string ABCXML_COPY_PASTE_MODEL = "CopyPasteModel";
		public static string ABCXML_CPM_INC_CALC_DATA_ATTR = "IncCalcData";
		public static string ABCXML_CPM_INC_FACT_DATA_ATTR = "IncFactData";
		public static string ABCXML_CPM_STATUS = "ModelStatusForCopyModel";

		public static string ABCXML_EXPORT_BEHAVIOR = "Behavior";
		public static string ABCXML_EXPORT_BEHAVIORS = "Behaviors";
		public static string ABCXML_EXPORT_BEHAVIOR_RATE_COL = "RateColumnName";
		/// <summary>
		/// Same literal as ABCXML_BI_METASERVER_CONFIG.
		/// </summary>
		public static string ABCXML_METASERVER_CONFIG_TAG = "MetaServerConfig";
		public static string ABCXML_BI_LIBRARY_CONNECTION_STRING = "LibraryConnectionString";
		public static string ABCXML_EXPORT_BEHAVIOR_DATA_VIEW_FOR_BEHAVIORS = "DataViewForBehaviors";
		public static string ABCXML_EXP_NO_EXPORT_COLUMN_TAG      = "NoExportColumn";
		public static string ABCXML_EXPORT_BEHAVIOR_REPOSITORYID = "RepositoryIDBehavior";
		public static string ABCXML_EXPORT_BEHAVIOR_LIBRARYID = "LibraryIDBehavior";

		public static string ABCXML_CUBE_ACTION_ATTR = "CubeAction";
		public static string ABCXML_CUBE_CONFIG_TAG = "CubeConfig";
		public static string ABCXML_WS_PATH_ATTR = "WorkspacePath";
		/// <summary>
		/// "Generate" and "CountRows" are the two cube action values defined here.
		/// </summary>
		public static string ABCXML_CUBE_ACTION_VALUSE_GEN = "Generate";
		public static string ABCXML_CUBE_ACTION_VALUSE_CR = "CountRows";
		public static string ABCXML_CUBES_TAG = "Cubes";
		/// <summary>
		/// Same "Cube" literal as ABCXML_CUBE_CUBE_TAG, and different in case from ABCXML_CUBE's
		/// "CUBE".
		/// </summary>
		public static string ABCXML_CUBE_TAG = "Cube";
		public static string ABCXML_CUBE_ID_TAG = "CubeId";
		public static string ABCXML_CUBE_NAME_TAG = "CubeName";
		public static string ABCXML_CUBEEXIST_TAG = "CubeExists";
		/// <summary>
		/// "FACTExists" capitalises "FACT", so it does not follow the mixed-case pattern of
		/// "CubeExists" beside it.
		/// </summary>
		public static string ABCXML_FACTEXIST_TAG = "FACTExists";
		public static string ABCXML_CREATOR_ID_TAG = "CreatorId";
		public static string ABCXML_DELETE_INFO_TAG = "DeleteInfo";
		public static string ABCXML_DEL_FACT_TAG = "DeleteFact";
		public static string ABCXML_DEL_CUBE_TAG = "DeleteCube";
		public static string ABCXML_INT_FACTNAME_TAG = "InternalFactName";
		public static string ABCXML_INT_CUBENAME_TAG = "InternalCubeName";
		public static string ABCXML_MACHINE_NAME_TAG = "MachineName";
		public static string ABCXML_USER_TAG = "User";
		public static string ABCXML_PORT_TAG = "Port";
		public static string ABCXML_PASSWORD_TAG = "Password";
		public static string ABCXML_REPOSITORY_ID_TAG = "RepositoryId";
		public static string ABCXML_REPOSITORY_NAME_TAG = "RepositoryName";
		public static string ABCXML_LOGICAL_SERVER_ID_TAG = "LogicalServerId";
		public static string ABCXML_LOGICAL_SERVER_NAME_TAG = "LogicalServerName";
		public static string ABCXML_OLAP_SERVER_TAG = "OlapServer";
		public static string ABCXML_MSAS_TAG = "MSAS";
		public static string ABCXML_SSAS_TAG = "SSAS";
		public static string ABCXML_SASOLAP_TAG = "SASOLAP";
		public static string ABCXML_USE_DEFAULT_USER_TAG = "UseDefaultABMUser";
		public static string ABCXML_OLAP_SERVER_PORT_TAG = "OlapServerPort";
		public static string ABCXML_OLAP_SERVER_HOST_TAG = "OlapServerHostName";
		public static string ABCXML_SCHEMA_ID_TAG = "SchemaId";
		public static string ABCXML_SCHEMA_NAME_TAG = "SchemaName";
		public static string ABCXML_SERVER_INFO_TAG = "ServerInformation";
		public static string ABCXML_ABM_LIBRARY_ID_TAG = "ABMLibraryId";
		public static string ABCXML_ABM_LIBRARY_NAME_TAG = "ABMLibraryName";
		public static string ABCXML_CUDE_PATH_TAG = "CubePath";
		public static string ABCXML_LOG_PATH_TAG = "LogPath";
		public static string ABCXML_CALC_STATUS_ATTR = "CalcStatus";
		public static string ABCXML_CATALOG_TAG = "InitialCatalog";
		public static string ABCXML_OLAP_CONN_STR_TAG = "OlapConnectionString";
		public static string ABCXML_OLAP_VIEWS = "OlapViews";
		public static string ABCXML_OLAP_VIEW = "OlapView";
		/// <summary>
		/// "Source" and "Destination" repeat ABCXML_EXP_SOURCE_TAG and ABCXML_EXP_DEST_TAG.
		/// </summary>
		public static string ABCXML_SRC_ATTR = "Source";
		public static string ABCXML_DESTINATION_ATTR = "Destination";
		/// <summary>
		/// "FinalModule" appears in no other field here.
		/// </summary>
		public static string ABCXML_CUBE_FINAL_MODULE = "FinalModule";
		
	} // End class definition

} // End namespace
