/*
 * Main runs one short demonstration per library area in turn and prints each result to the
 * console. It reads an INI property and the host folders, calls geometry helpers, sends work to a
 * synchronization context, merges names and routes a debug message through a temporary listener,
 * fills a column and a custom part from dialog data, and then runs the macro through Script.Run.
 * Only the names list and the stored dialog variables carry over between steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DotNetKit;
using Tekla.BIM.Collections;
using Tekla.BIM.Geometry;
using Tekla.BIM.Internal.Threading;
using Tekla.Common.Geometry;
using Tekla.Structures.Dialog.Data;
using Tekla.Structures.Internal;
using Tekla.Structures.Model;
using Tekla.Technology.Akit.UserScript;
using Debug = Tekla.BIM.Diagnostics.Debug;

namespace Example
{
    /// <summary>
    /// One short example for each part; for the macro it does the host's part and calls Script.Run.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Serves as the script host passed to Script.Run and declares no members of its own.
        /// </summary>
        private sealed class Host : Tekla.Technology.Akit.IScript
        {
        }

        public static void Main()
        {
            // DotNetKit: an INI property and the host folders.
            var ini = Path.GetTempFileName();
            // MODELS is defined through %ROOT%, so the printed value shows how ReadProperty
            // handles a reference to another set line.
            File.WriteAllLines(ini, new[] { "set ROOT=/opt/models", "set MODELS=%ROOT%/current" });
            Console.WriteLine("DotNetKit MODELS = " + IniFileParserHelper.ReadProperty(new FileReader(ini), "MODELS"));
            Console.WriteLine("DotNetKit bin folder = " + CommonInteropData.GetBinDir());
            Console.WriteLine("DotNetKit version = " + CommonInteropData.GetVersionLabelText());
            Console.WriteLine("DotNetKit program data = " + CommonInteropData.GetProgramDataFolder());
            Console.WriteLine("DotNetKit user data = " + CommonInteropData.GetUserDataFolder());

            // Tekla.BIM.Geometry: a few geometry calls.
            var face = new Face3(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 3, 0), new Vector3(0, 3, 0) });
            // The corners span a 4 by 3 rectangle in the plane z = 0, so the area is 12 and
            // (1,1,0) lies inside it.
            Console.WriteLine("Geometry face area = " + face.Area() + ", contains (1,1,0): " + face.Contains(new Vector3(1, 1, 0)));
            // The point (1,1,0) lies inside the square spanned by the other four points.
            var hull = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 2, 0), new Vector3(0, 2, 0) }.MakeConvexPolygon();
            Console.WriteLine("Geometry convex hull = " + string.Join(" ", hull));
            // The circle through these points has its centre at x = 2, and 4 + y² = (1 − y)² gives
            // y = −1.5, so the centre is (2, −1.5) and the radius is 2.5.
            var circle = new Circle2().FromThreePoints(new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 1));
            Console.WriteLine("Geometry circle through three points: centre " + circle.Center + ", radius " + circle.Radius);

            // Tekla.BIM.Internal: work sent to a synchronization context with its own pump thread.
            using (var context = new ThreadSynchronizationContext(true))
            {
                int pumpThread = 0;
                // Send waits until the delegate has run, so pumpThread is already set when the
                // next line reads it.
                context.Send(_ => pumpThread = Thread.CurrentThread.ManagedThreadId, null);
                Console.WriteLine("Internal Send ran on thread " + pumpThread + ", called from thread " + Thread.CurrentThread.ManagedThreadId);
            }

            // Tekla.BIM: a collection helper and a debug listener.
            var names = new List<string> { "beam" };
            names.AddRangeIfNew(new[] { "beam", "column", "column" });
            Console.WriteLine("BIM names = " + string.Join(", ", names));
            // Debug output is only routed to the console between adding and removing this
            // listener.
            var listener = Debug.CreateListener(Console.Write, message => Console.WriteLine("BIM debug: " + message));
            Debug.Listeners.Add(listener);
            Debug.Print("{0} names", names.Count);
            Debug.Listeners.Remove(listener);

            // Tekla.Structures.Dialog.Data: applied attributes and dialog data, with the host stand-in's values.
            var column = new Beam(Beam.BeamTypeEnum.COLUMN);
            column.SelectAppliedAttributes(MaterialType.Concrete);
            column.SelectDefaultEndPoints(MaterialType.Concrete, new Vector3(1000, 2000, 0));
            Console.WriteLine("Dialog.Data column: " + column.Profile + " " + column.Material + " from Z " + column.StartPoint.Z + " to Z " + column.EndPoint.Z);
            // The dialog values for the stair are taken from these variables, so they must be
            // stored before GetCurrentValuesFromTs runs.
            StructuresDataStorage.SetVariables(new Hashtable { { "height", 2400.0 }, { "AtDepth", 1 } });
            DialogData.GetCurrentValuesFromTs("stair");
            var stair = new CustomPart { Name = "stair" };
            double height = 0;
            stair.SetCurrentValues();
            stair.ApplyCurrentPositionValues();
            // The height is read by ref into the local variable, whose initial value is 0.
            stair.GetAttribute("height", ref height);
            Console.WriteLine("Dialog.Data stair: height " + height + ", depth " + stair.Position.Depth);

            // Tekla.Technology.Akit.UserScript: the host runs the macro, which starts the program of XS_MACRO_DIRECTORY.
            Console.WriteLine("UserScript XS_MACRO_DIRECTORY = " + Environment.GetEnvironmentVariable("XS_MACRO_DIRECTORY"));
            Script.Run(new Host());
            Console.WriteLine("UserScript macro finished");
        }
    }
}
