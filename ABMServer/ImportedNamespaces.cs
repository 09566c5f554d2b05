// Namespaces that ProgressEventArgs.cs, SSAS.DB.cs and OLAP.SSAS.Cube.cs import but take nothing
// from. They are declared empty so that those imports resolve; a type added here named like one of
// AMO's (Cube, Dimension, Server ...) would clash with it in those files.
namespace SAS.Shared.AddIn { }
namespace ABMServer.XML.ModelRoleList { }
namespace ABMServer.XML.ModelRoleList.Validators { }
namespace ABMServer.XML.Cube71Request { }
namespace ABMServer.XML.SolutionLookup { }
namespace ABMServer.Common.Algorithms { }
namespace ABMServer.OLAP.SSAS.Interfaces { }
