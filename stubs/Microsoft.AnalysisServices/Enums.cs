// Stand-in for AMO's enumerations (assembly Microsoft.AnalysisServices): only the values ABMServer and
// its SSAS control use, plus the ones a value needs beside it (Unprocessed, Standard).
using System;

namespace Microsoft.AnalysisServices
{
    public enum AnalysisState { Unprocessed, Processed }

    public enum ServerEdition { Developer, Enterprise, Standard }

    /// <summary>
    /// Update() and Drop() pass 0, which neither this enumeration nor DropOptions names; AMO names
    /// that value Default in both.
    /// </summary>
    [Flags]
    public enum UpdateOptions { ExpandFull = 1, AlterDependents = 2 }

    public enum DropOptions { IgnoreFailures = 1 }

    public enum ProcessType { ProcessDefault, ProcessFull, ProcessUpdate }

    public enum ProcessingMode { Regular }

    public enum StorageMode { Molap }

    public enum DimensionType { Regular, Time, Scenario }

    public enum AttributeUsage { Regular, Key, Parent }

    public enum AttributeType { Regular, Date }

    public enum OrderBy { Name, AttributeKey, AttributeName }

    public enum MembersWithData { NonLeafDataHidden }

    public enum RootIfValue { ParentIsBlankSelfOrMissing, ParentIsSelf }

    public enum RelationshipType { Rigid }

    public enum MeasureGroupAttributeType { Granularity }

    public enum HierarchyUniqueNameStyle { ExcludeDimensionName }

    public enum UnknownMemberBehavior { None }

    public enum ErrorOption { ReportAndContinue }

    public enum ReadAccess { Allowed = 1 }

    public enum ReadDefinitionAccess { Allowed = 1 }

    public enum ReadSourceDataAccess { Allowed = 1 }

    public enum WriteAccess { None }

    public enum TraceEventClass { CommandBegin, CommandEnd, Notification, ProgressReportBegin, ProgressReportCurrent, ProgressReportEnd }

    public enum TraceColumn { SessionID, EventClass, EventSubclass, StartTime, CurrentTime, Duration, ObjectName, Error }
}
