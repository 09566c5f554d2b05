/*
 * Builds fixed XML strings, one per static property, that lay out element shapes. Most list
 * element types with empty attribute values and empty child elements. BridgeServer and COMServer
 * instead carry numbered composite-format placeholders for a caller to fill with one server's
 * details. Each getter starts a fresh StringBuilder, appends literals in order and returns the
 * result, so the class shares no state and every read builds a new string. Several properties wrap
 * their elements in a Templates root, while Server, Library, AccessControlEntry and WRSProfiles
 * return sibling elements with no root; Server and BIPTree embed AccessControlEntry by appending
 * its output.
 */
using System;
using System.Text;

namespace dbupgrade
{
    /// <summary>
    /// Has only static read-only properties, so nothing needs to be created or set up first, and
    /// the properties can be read in any order and as often as needed.
    /// </summary>
    public class OMSTemplates
    {
        /// <summary>
        /// Returns a Templates document with one element per type (ClassifierMap, ServerComponent,
        /// File, Directory, PropertyGroup, Property, PropertyType, PropertySet, ExternalIdentity,
        /// TextStore), each giving empty attributes and empty child elements.
        /// </summary>
        public static string StoredProcess
        {
            get {
                // The 1024 capacity is only a starting size; StringBuilder grows past it if the
                // appended text is longer, so changing the content never needs this number
                // changed.
                StringBuilder data = new StringBuilder(1024);
                data.Append("<Templates>\n");
                // Only the Templates start tag is followed by a newline; the remaining elements
                // are joined directly, with tabs giving the only spacing between them.
                data.Append("<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" IsActive=\"\" IsUserDefined=\"\">");
                data.Append("\t<ComputeLocations/>");
                data.Append("\t<SourceCode/>");
                data.Append("\t<ClassifierTargets/>");
                data.Append("\t<Properties/>");
                data.Append("</ClassifierMap>");
                data.Append("<ServerComponent Name=\"\" ClassIdentifier=\"\">");
                data.Append("<File Name=\"\" FileName=\"\" Desc=\"\" IsARelativeName=\"\">");
                data.Append("\t<Directories/>");
                data.Append("</File>");
                data.Append("<Directory Name=\"\" DirectoryName=\"\" Desc=\"\"/>");
                data.Append("<PropertyGroup Name=\"\" Desc=\"\" IsVisible=\"\" Minimum=\"\" Maximum=\"\">");
                data.Append("\t<SubPropertyGroups/>");
                data.Append("\t<Customizers/>");
                data.Append("\t<Notes/>");
                data.Append("\t<Properties/>");
                data.Append("\t<PropertySets/>");
                data.Append("</PropertyGroup>");
                // This start tag spans three Append calls. The text is concatenated without
                // separators, so the leading tabs on the next two lines are the only whitespace
                // between IsLinked and IsRequired and between PropertyName and Delimiter; removing
                // them would run two attributes together and make the XML malformed.
                data.Append("<Property Name=\"\" Desc=\"\" DefaultValue=\"\" IsExpert=\"\" IsLinked=\"\"");
                data.Append("\t\t\t\t\t IsRequired=\"\" IsVisible=\"\" IsUpdateable=\"\" PropertyName=\"\"");
                data.Append("\t\t\t\t\t Delimiter=\"\" PropertyRole=\"\" UseValueOnly=\"\" MetadataType=\"\">");
                data.Append("\t<PrimaryPropertyGroup/>");
                data.Append("\t<ExternalIdentities/>");
                data.Append("\t<Customizers/>");
                data.Append("\t<OwningType/>");
                data.Append("\t<Properties/>");
                data.Append("\t<LocalizedAttributes/>");
                data.Append("\t<StoredConfiguration/>");
                data.Append("\t<Editors/>");
                data.Append("\t<Resources/>");
                data.Append("</Property>");
                data.Append("<PropertyType Name=\"\" SQLType=\"\" Desc=\"\">");
                data.Append("\t<Validators/>");
                data.Append("\t<StoredConfiguration/>");
                data.Append("\t<Properties/>");
                data.Append("\t<Customizers/>");
                data.Append("</PropertyType>");
                data.Append("<PropertySet Name=\"\" SetRole=\"\">");
                data.Append("\t<SetProperties/>");
                data.Append("</PropertySet>");
                data.Append("<ExternalIdentity Name=\"\" Context=\"\" Identifier=\"\"/>");
                data.Append("<TextStore Name=\"\" StoredText=\"\" Desc=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Same layout as StoredProcess but with bare element names and no attributes. It covers a
        /// partly different set of types (Report, Stream, ClassifierSources) and leaves out File,
        /// Directory, PropertyType and the identity elements.
        /// </summary>
        public static string StoredProcessDelete
        {
            get {
                StringBuilder data = new StringBuilder(1024);
                data.Append("<Templates>\n");
                data.Append("<ClassifierMap>");
                data.Append("\t<SourceCode/>");
                data.Append("\t<Properties/>");
                data.Append("\t<ClassifierTargets/>");
                data.Append("\t<ClassifierSources/>");
                data.Append("</ClassifierMap>");
                data.Append("<Report>");
                data.Append("\t<ReportLocation/>");
                data.Append("</Report>");
                data.Append("<Stream>");
                data.Append("\t<Properties/>");
                data.Append("</Stream>");
                data.Append("<PropertyGroup>");
                data.Append("\t<SubPropertyGroups/>");
                data.Append("\t<Properties/>");
                data.Append("\t<PropertySets/>");
                data.Append("</PropertyGroup>");
                data.Append("<Property>");
                data.Append("\t<PrimaryPropertyGroup/>");
                data.Append("\t<ExternalIdentities/>");
                data.Append("\t<Properties/>");
                data.Append("\t<StoredConfiguration/>");
                data.Append("</Property>");
                data.Append("<PropertySet>");
                data.Append("\t<SetProperties/>");
                data.Append("</PropertySet>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Smallest tree layout: a Tree with only a Name attribute and its ParentTree, SubTrees and
        /// Members children. BIPTree gives the fuller form.
        /// </summary>
        public static string Tree
        {
            get {
                StringBuilder data = new StringBuilder(1024);
                data.Append("<Templates>\n");
                data.Append("<Tree Name=\"\">");
                data.Append("\t<ParentTree/>");
                data.Append("\t<SubTrees/>");
                data.Append("\t<Members/>");
                data.Append("</Tree>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Returns a composite format string, not a finished document. If it is used as the format
        /// in String.Format, the arguments must cover indexes 0 through 8 or a FormatException
        /// results. Index 0 is the context name and is reused in the derived names of the logical
        /// server, workspace and connection. For example, "Main" yields "Main [Logical]", "Main
        /// [Workspace]" and "Main [Connection]".
        /// </summary>
        public static string BridgeServer
        {
            get {
                StringBuilder data = new StringBuilder(2048);
                // Index 1 fills only the description. The class identifier, vendor and product
                // name are fixed literals here. The template contains no other braces, so
                // formatting replaces only the numbered placeholders.
                data.Append("<ServerContext Name=\"{0}\" Desc=\"{1}\" ClassIdentifier=\"SAS Application Server\" Vendor=\"SAS Institute\" ProductName=\"SAS\">");
                data.Append("<Properties>");
                data.Append("\t<Property Name=\"EG Migration\" DefaultValue=\"true\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("</Properties>");
                data.Append("<UsingComponents>");
                // Index 2 is the class identifier, used for both the logical server and the
                // workspace component nested inside it. The nesting is ServerContext, then
                // UsingComponents, then LogicalServer, then UsingComponents, then ServerComponent,
                // and the closing tags at the end must mirror that order.
                data.Append("<LogicalServer Name=\"{0} [Logical]\" ClassIdentifier=\"{2}\">");
                data.Append("\t<ServiceTypes>");
                data.Append("\t\t<ServiceType Name=\"Logical IOM Server\"/>");
                data.Append("\t</ServiceTypes>");
                data.Append("<UsingComponents>");
                data.Append("<ServerComponent Name=\"{0} [Workspace]\" ClassIdentifier=\"{2}\">");
                data.Append("<ServiceTypes>");
                data.Append("\t<ServiceType Name=\"IOM Server\"/>");
                data.Append("</ServiceTypes>");
                data.Append("<Properties>");
                // Indexes 3 and 4 are the default values of the Object Server Parameters and File
                // Navigation properties. Each property declares a String owning type in the same
                // nested form.
                data.Append("\t<Property Name=\"Object Server Parameters\" DefaultValue=\"{3}\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("\t<Property Name=\"File Navigation\" DefaultValue=\"{4}\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("\t<Property Name=\"Command\" PropertyName=\"Command\" DefaultValue=\"sas\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("</Properties>");
                data.Append("<SourceConnections>");
                // Indexes 5 and 6 fill HostName and Port. The start tag continues on the next
                // Append, and the tabs there keep Port and ApplicationProtocol apart once the
                // strings are joined.
                data.Append("<TCPIPConnection Name=\"{0} [Connection]\" HostName=\"{5}\" Port=\"{6}\"");             
                data.Append("\t\t\t\t\t\t\t\t\tApplicationProtocol=\"Bridge\" CommunicationProtocol=\"TCP\" AuthenticationType=\"user/password\">");
                data.Append("<Properties>");
                // Indexes 7 and 8 are the last placeholders: the required encryption level and the
                // server encryption algorithms, both stored as connection properties.
                data.Append("\t<Property Name=\"Required Encryption Level\" PropertyName=\"RequiredEncryptionLevel\" DefaultValue=\"{7}\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("\t<Property Name=\"Server Encryption Algorithms\" PropertyName=\"ServerEncryptionAlgorithms\" DefaultValue=\"{8}\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("</Properties>");
                data.Append("</TCPIPConnection>");
                data.Append("</SourceConnections>");
                data.Append("</ServerComponent>");
                data.Append("</UsingComponents>");
                data.Append("</LogicalServer>");
                data.Append("</UsingComponents>");
                data.Append("</ServerContext>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Same structure as BridgeServer, but it uses only indexes 0 through 5 because a COM
        /// connection has no port or encryption properties. Extra arguments passed to String.Format
        /// are ignored, so the same argument list could be reused. Two outputs differ from
        /// BridgeServer: the workspace name adds a dash, giving "{0} - [Workspace]", and the
        /// Command property has no PropertyName attribute.
        /// </summary>
        public static string COMServer
        {
            get {
                StringBuilder data = new StringBuilder(2048);
                data.Append("<ServerContext Name=\"{0}\" Desc=\"{1}\" ClassIdentifier=\"SAS Application Server\" Vendor=\"SAS Institute\" ProductName=\"SAS\">");
                data.Append("<Properties>");
                data.Append("\t<Property Name=\"EG Migration\" DefaultValue=\"true\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("</Properties>");
                data.Append("<UsingComponents>");
                data.Append("<LogicalServer Name=\"{0} [Logical]\" ClassIdentifier=\"{2}\">");
                data.Append("\t<ServiceTypes>");
                data.Append("\t\t<ServiceType Name=\"Logical IOM Server\"/>");
                data.Append("\t</ServiceTypes>");
                data.Append("<UsingComponents>");
                data.Append("<ServerComponent Name=\"{0} - [Workspace]\" ClassIdentifier=\"{2}\">");
                data.Append("<ServiceTypes>");
                data.Append("\t<ServiceType Name=\"IOM Server\"/>");
                data.Append("</ServiceTypes>");
                data.Append("<Properties>");
                data.Append("\t<Property Name=\"Object Server Parameters\" DefaultValue=\"{3}\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("\t<Property Name=\"File Navigation\" DefaultValue=\"{4}\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                // Unlike the BridgeServer version, this Command property has only Name and
                // DefaultValue, so output built from the two templates differs here.
                data.Append("\t<Property Name=\"Command\" DefaultValue=\"sas\">");
                data.Append("\t\t<OwningType>");
                data.Append("\t\t\t<PropertyType Name=\"String\"/>");
                data.Append("\t\t</OwningType>");
                data.Append("\t</Property>");
                data.Append("</Properties>");
                data.Append("<SourceConnections>");
                // The next Append begins with a space and tabs, which separate HostName from
                // ApplicationProtocol inside this start tag once the two strings are concatenated.
                data.Append("<COMConnection Name=\"{0} [Connection]\" HostName=\"{5}\"");             
                data.Append(" \t\t\t\t\t\t\tApplicationProtocol=\"COM\" CommunicationProtocol=\"COM\">");
                data.Append("</COMConnection>");
                data.Append("</SourceConnections>");
                data.Append("</ServerComponent>");
                data.Append("</UsingComponents>");
                data.Append("</LogicalServer>");
                data.Append("</UsingComponents>");
                data.Append("</ServerContext>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Produces sibling elements with no Templates root. ServerContext, LogicalServer,
        /// ServerComponent and TCPIPConnection list their child collections, and the other types
        /// give only attributes. Any caller needing a single-rooted document has to wrap the result
        /// itself.
        /// </summary>
        public static string Server
        {
            get {
                StringBuilder data = new StringBuilder(2048);
                data.Append("<ServerContext Name=\"\" Desc=\"\">");
                data.Append("\t<UsingComponents/>");
                data.Append("\t<AccessControls/>");
                data.Append("\t<Extensions/>");
                data.Append("\t<ServiceTypes/>");
                data.Append("</ServerContext>");
                data.Append("<LogicalServer Name=\"\" ClassIdentifier=\"\">");
                data.Append("\t<UsingComponents/>");
                data.Append("</LogicalServer>");
                data.Append("<ServerComponent Name=\"\" ClassIdentifier=\"\">");
                data.Append("\t<Properties/>");
                data.Append("\t<AssociatedMachine/>");
                data.Append("\t<SourceConnections/>");
                data.Append("\t<ServiceTypes/>");
                data.Append("</ServerComponent>");
                data.Append("<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\">");
                data.Append("\t<Domain/>");
                data.Append("\t<Properties/>");
                data.Append("</TCPIPConnection>");
                // The COMConnection element names only HostName, while TCPIPConnection above also
                // carries Name, Port and child collections.
                data.Append("<COMConnection HostName=\"\"/>");
                data.Append("<AuthenticationDomain Name=\"\"/>");
                data.Append("<Machine Name=\"\"/>");
                data.Append("<Property Name=\"\" PropertyName=\"\" DefaultValue=\"\"/>");
                data.Append("<Extension Name=\"\" Value=\"\"/>");
                // Reading AccessControlEntry here runs that getter and appends its elements
                // (AccessControlEntry, Person, IdentityGroup, Permission) at the end. Changing
                // that property also changes this output.
                data.Append(AccessControlEntry);
                return data.ToString();
            }
        }

        /// <summary>
        /// Root-less like Server. It lays out a library together with the directory, schema, client
        /// connection, login, server and connection types it can reference, each with empty
        /// attributes.
        /// </summary>
        public static string Library
        {
            get {
                StringBuilder data = new StringBuilder(2048);
                data.Append("<SASLibrary Name=\"\" Desc=\"\" Libref=\"\" IsDBMSLibname=\"\" IsPreassigned=\"\" Engine=\"\">");
                data.Append("<LibraryConnection/>");
                data.Append("<DeployedComponents/>");
                data.Append("<UsingPackages/>");
                data.Append("<Properties/>");
                data.Append("<Extensions/>");
                data.Append("<DefaultLogin/>");
                data.Append("</SASLibrary>");
                data.Append("<Directory Name=\"\" DirectoryName=\"\">");
                data.Append("<Properties/>");
                data.Append("<DeployedComponents/>");
                data.Append("</Directory>");
                data.Append("<DatabaseSchema Name=\"\" SchemaName=\"\"/>");
                data.Append("<SASClientConnection Name=\"\">");
                data.Append("<Properties/>");
                data.Append("<Domain/>");
                data.Append("<Source/>");
                data.Append("</SASClientConnection>");
                data.Append("<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>");
                data.Append("<AuthenticationDomain Name=\"\"/>");
                // The Login element lists UserID and Password as empty attributes. This getter
                // itself supplies no values for them.
                data.Append("<Login Name=\"\" UserID=\"\" Password=\"\"/>");
                data.Append("<Extension Name=\"\" Value=\"\"/>");
                data.Append("<ServerComponent Name=\"\" ClassIdentifier=\"\" ProductName=\"\">");
                data.Append("<SourceConnections/>");
                data.Append("</ServerComponent>");
                data.Append("<ServerContext Name=\"\"/>");
                data.Append("<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\">");
                data.Append("\t<Domain/>");
                data.Append("\t<Properties/>");
                data.Append("</TCPIPConnection>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Wraps its elements in a Templates root. The Tree here has Desc and TreeType attributes
        /// plus Documents and AccessControls children, making it wider than the Tree property's
        /// version.
        /// </summary>
        public static string BIPTree
        {
            get {
                // Uses the default StringBuilder capacity, unlike the sized builders above. This
                // affects only how often the buffer grows, never the output.
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>\n");
                // The space before the closing bracket is legal XML whitespace inside a start tag,
                // so the element still parses.
                data.Append("<Tree Name=\"\" Desc=\"\" TreeType=\"\" >");
                data.Append("\t<ParentTree/>");
                data.Append("\t<Documents/>");
                data.Append("\t<SubTrees/>");
                data.Append("\t<Members/>");
                data.Append("\t<AccessControls/>");
                data.Append("</Tree>");
                data.Append("<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">");
                data.Append("\t<TransformationSources/>");
                data.Append("\t<ComputeLocations/>");
                data.Append("\t<Extensions/>");
                data.Append("\t<Trees/>");
                data.Append("\t<AccessControls/>");
                data.Append("</ClassifierMap>");
                data.Append("<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">");
                data.Append("\t<TransformationSources/>");
                data.Append("\t<Trees/>");
                data.Append("</Transformation>");
                data.Append("<Directory Name=\"\" DirectoryName=\"\"/>");
                data.Append("<Document Name=\"\" URI=\"\" Id=\"\">");
                data.Append("\t<Notes/>");
                data.Append("</Document>");
                data.Append("<TextStore Name=\"\" StoredText=\"\"/>");
                data.Append("<Extension Name=\"\" Value=\"\"/>");
                data.Append("<PhysicalTable SASTableName=\"\">");
                data.Append("\t<TablePackage/>");
                data.Append("</PhysicalTable>");
                data.Append("<SASLibrary Name=\"\">");
                data.Append("\t<DeployedComponents/>");
                data.Append("</SASLibrary>");
                data.Append("<LogicalServer Name=\"\">");
                data.Append("\t<UsedByComponents/>");
                data.Append("</LogicalServer>");
                data.Append("<ServerContext Name=\"\"/>");
                // The access-control elements are appended before the closing Templates tag, so
                // they sit inside the root here. In Server they are left at the top level.
                data.Append(AccessControlEntry);
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Returns a Login with its Domain and AssociatedIdentity links, plus bare
        /// AuthenticationDomain, IdentityGroup and Person elements. Unlike the properties above, it
        /// puts no newline after the Templates start tag.
        /// </summary>
        public static string Login
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<Login UserID=\"\" Password=\"\" Id=\"\">");
                data.Append("<Domain/>");
                data.Append("<AssociatedIdentity/>");
                data.Append("</Login>");
                data.Append("<AuthenticationDomain Name=\"\"/>");
                data.Append("<IdentityGroup Name=\"\"/>");
                data.Append("<Person Id=\"\" Name=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// The server matches element names against its own type names, so the element is named
        /// exactly as the AuthenticationDomain type.
        /// </summary>
        public static string AuthenticationDomain
        {
            // Returns a Templates root holding one AuthenticationDomain element with an empty
            // Name.
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<AuthenticationDomain Name=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Gives Person with an IdentityGroups child. AccessControlEntry's Person carries only
        /// Name.
        /// </summary>
        public static string Person
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<Person Name=\"\">");
                data.Append("<IdentityGroups/>");
                data.Append("</Person>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Lists IdentityGroup with Name and PublicType. AccessControlEntry's IdentityGroup carries
        /// only Name.
        /// </summary>
        public static string IdentityGroup
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<IdentityGroup Name=\"\" PublicType=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Returns root-less sibling elements so that other properties can embed them. Server and
        /// BIPTree both append this output, so edits here change theirs too.
        /// </summary>
        public static string AccessControlEntry
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<AccessControlEntry Name=\"\">");
                data.Append("<Identities/>");
                data.Append("<Permissions/>");
                data.Append("</AccessControlEntry>");
                // These Person, IdentityGroup and Permission elements sit beside
                // AccessControlEntry, giving the types that its Identities and Permissions
                // children refer to.
                data.Append("<Person Name=\"\"/>");
                data.Append("<IdentityGroup Name=\"\"/>");
                data.Append("<Permission Name=\"\" Type=\"\"/>");
                return data.ToString();
            }
        }


        /// <summary>
        /// Permission here lists Id and Name. The copy inside AccessControlEntry lists Name and
        /// Type instead.
        /// </summary>
        public static string Permission
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<Permission Id=\"\" Name=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Returns a Templates root with one ApplicationAction element listing Id and
        /// ActionIdentifier.
        /// </summary>
        public static string ApplicationAction
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<ApplicationAction Id=\"\" ActionIdentifier=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Returns a Templates root with one TextStore element listing Id and StoredText.
        /// StoredProcess's TextStore uses Name, StoredText and Desc instead.
        /// </summary>
        public static string TextStore
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<Templates>");
                data.Append("<TextStore Id=\"\" StoredText=\"\"/>");
                data.Append("</Templates>");
                return data.ToString();
            }
        }

        /// <summary>
        /// Root-less chain of three elements: a SoftwareComponent with PropertyGroups, a
        /// PropertyGroup with Properties, and a Property with Name and DefaultValue.
        /// </summary>
        public static string WRSProfiles
        {
            get {
                StringBuilder data = new StringBuilder();
                data.Append("<SoftwareComponent Name=\"\">");
                data.Append("<PropertyGroups/>");
                data.Append("</SoftwareComponent>");
                data.Append("<PropertyGroup Name=\"\">");
                data.Append("<Properties/>");
                data.Append("</PropertyGroup>");
                data.Append("<Property Name=\"\" DefaultValue=\"\"/>");
                // Like every getter here, it returns a newly built string on each read, so callers
                // may change their copy without affecting later reads.
                return data.ToString();               
            }
        }
    }
}
