using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using ABMServer.OLAP;
using ABMServer.XML.CubeCommand;

namespace ABMServerExample
{
    /// <summary>
    /// Does the host's part for ABMServer: builds the cubes of the command named on the command
    /// line on the Analysis Services server of this machine, then changes their users, renames
    /// and deletes them, printing the server's lists after each call.
    /// </summary>
    static class Program
    {
        // The SSAS jobs find the model's database by its reference alone; the id is not used.
        const int ModelId = 0;

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ABMServerExample <cube command xml>");
                return 2;
            }
            CubeCommand command = CubeCommand.FromXml(File.ReadAllText(args[0]));
            string db = command.InternalName;
            string first = command.Cubes[0].InternalCubeName;
            string second = command.Cubes[1].InternalCubeName;

            CSSAS control = new CSSAS();
            control.OnCubeProgress += (percent, message) => Console.WriteLine("  {0,3}% {1}", percent, message);
            control.Connect("localhost");
            Console.WriteLine("Connected to localhost: " + control.IsConnected);

            Console.WriteLine();
            Console.WriteLine("CreateCubes " + db);
            control.CreateCubes(command);
            Console.WriteLine("Status: " + control.Status());
            Console.WriteLine("GetCubeGenerationErrorsXML:");
            Console.WriteLine(XDocument.Parse(control.GetCubeGenerationErrorsXML()));
            Show(control, command, "after CreateCubes");

            control.AddUsers(ModelId, db, @"EXAMPLE\carol", first);
            Show(control, command, @"after AddUsers EXAMPLE\carol to " + first);

            control.RemoveUsers(ModelId, db, command.ModelUsers[0], first + ";" + second);
            Show(control, command, "after RemoveUsers " + command.ModelUsers[0] + " from " + first + ";" + second);

            control.RenameCube(ModelId, db, second, second + " Renamed");
            Show(control, command, "after RenameCube " + second + " to " + second + " Renamed");

            control.DeleteCubes(ModelId, db, first);
            Show(control, command, "after DeleteCubes " + first);

            control.DeleteAllCubes(ModelId, db);
            Show(control, command, "after DeleteAllCubes " + db);

            control.Disconnect();
            return 0;
        }

        /// <summary>
        /// Prints the databases, the model's cubes, and each command cube's state and users.
        /// </summary>
        static void Show(CSSAS control, CubeCommand command, string title)
        {
            string db = command.InternalName;
            Console.WriteLine();
            Console.WriteLine("-- " + title);
            Console.WriteLine("   databases: " + string.Join(", ", control.ListOLAPDBs()));
            List<string> cubes = control.ListCubes(db);
            Console.WriteLine("   cubes of {0}: {1}", db, cubes == null ? "(no such database)" : string.Join(", ", cubes));
            if (cubes == null)
                return;
            foreach (Cube cube in command.Cubes)
            {
                string id = cube.InternalCubeName;
                Console.WriteLine("   {0}: processed {1}, users {2}", id,
                    control.GetCubeState(ModelId, db, id) == 1 ? "yes" : "no", control.GetAuthorizedUsers(ModelId, db, id));
            }
        }
    }
}
