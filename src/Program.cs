/*
 * Takes one input file path, reads it into a statement tree, converts that tree to HYSYS objects
 * and prints four blocks to the console. Convert first resets the static maps, the report, the
 * message list and the name helper that the P2 and HYSYS objects share. It then builds the section
 * objects in a fixed order and converts the sections before the unit operations. The output comes
 * from reflection: Format turns each public property into one line, recursing into nested values,
 * and PrintNode prints the statement tree with each node's result and message.
 */
using Common;
using HYSYSObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace P2Objects
{
    /// <summary>
    /// The start: P2Convert &lt;input file&gt; reads the file into its statement tree, builds each
    /// section's P2 object, converts it, and prints the HYSYS objects, the statement tree with each
    /// statement's status and message, the messages and the report's counts.
    /// </summary>
    public static class Program
    {
        private static bool _WpfTried;

        [STAThread]
        public static int Main(string[] args)
        {
            // Exit codes are 2 for a wrong argument count, 1 for a missing file and 0 once output
            // is printed.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: P2Convert <P2 keyword input file>");
                return 2;
            }
            if (!File.Exists(args[0]))
            {
                Console.Error.WriteLine("error: input file not found: " + args[0]);
                return 1;
            }

            VisualBaseNode input = P2InputReader.ReadFile(args[0]);
            P2BaseObject.P2InputFileName = args[0];
            List<HYSYSBaseObject> objects = Convert(input);

            Console.WriteLine("== HYSYS objects ==");
            foreach (HYSYSBaseObject hysysObject in objects)
            {
                Console.WriteLine("{0} {1}", hysysObject.GetType().Name, hysysObject.UID);
                foreach (PropertyInfo property in hysysObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // UID is already on the header line, and indexers are skipped because GetValue
                    // with no index arguments throws for them.
                    string value = property.Name == "UID" || property.GetIndexParameters().Length > 0 ? null : Format(property.GetValue(hysysObject, null), 0);
                    if (value != null)
                    {
                        Console.WriteLine("    {0}: {1}", property.Name, value);
                    }
                }
            }
            Console.WriteLine("== Statements ==");
            foreach (VisualBaseNode section in input.Children)
            {
                PrintNode(section, 0);
            }
            Console.WriteLine("== Messages ==");
            foreach (string message in DebugPrint.Messages)
            {
                Console.WriteLine(message);
            }
            Console.WriteLine("== Report ==");
            Console.WriteLine("P2 objects: {0}, equipment: {1}, streams: {2}, HYSYS objects: {3}", BaseObject._Report.P2ObjectCount,
                BaseObject._Report.P2EquipmentCount, BaseObject._Report.P2StreamCount, objects.Count);
            return 0;
        }

        /// <summary>
        /// Converts the statement tree of one input: the shared state is reset, each section's
        /// object is built (TITLE first, as every unit conversion reads it), and only then each is
        /// converted, the units one by one. A statement whose object gave a result is marked
        /// passed.
        /// </summary>
        public static List<HYSYSBaseObject> Convert(VisualBaseNode input)
        {
            P2BaseObject.g_Map = new Dictionary<string, P2BaseObject>();
            P2BaseObject.g_HCurves = new List<P2BaseObject>();
            HYSYSBaseObject.g_mapDefine = new Dictionary<string, List<string>>();
            BaseObject._Report = new ConvertReport();
            DebugPrint.Messages.Clear();
            NameHelper.Reset();
            ApplicationName.appName = "HYSYS";
            // The flag is set before the attempt, so the WPF setup is tried once per process
            // however often Convert runs, and a failure is reported only once.
            if (!_WpfTried)
            {
                _WpfTried = true;
                try
                {
                    SetMainFolder();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("WPF can't load here ({0}): the library-component conversion and the assay check dialog don't run.", ex.GetType().Name);
                }
            }

            List<P2BaseObject> sections = new List<P2BaseObject>();
            // Each call scans only the top-level statements, and every statement that matches
            // gives its own object, so two TITLE statements give two objects; the order of these
            // calls is the order of the sections in the list.
            Build(input, Categories.Title, node => new P2Title(node), sections);
            Build(input, Categories.Component, node => new P2Component(node), sections);
            Build(input, Categories.Thermodynamic, node => new P2ThermoDynamic(node), sections);
            Build(input, Categories.Stream, node => new P2Stream(node), sections);
            Build(input, "RXDATA", node => new P2ReactionData(node), sections);
            Build(input, "UNIT OPERATIONS", node => new P2UnitOperation(node), sections);

            // Each unit object is tied to its own statement; a CONTROLLER, which is not converted,
            // is still parsed, so that GetControlList finds it.
            P2BaseObject units = sections.FirstOrDefault(section => section is P2UnitOperation);
            // Unit objects and unit statements are paired by position, so the i-th child object
            // belongs to the i-th child statement; a null child object marks a statement that has
            // no object to convert.
            for (int i = 0; units != null && i < units.Children.Count; i++)
            {
                VisualBaseNode unitNode = (VisualBaseNode)units.VisualNode.Children[i];
                if (units.Children[i] != null)
                {
                    units.Children[i].VisualNode = unitNode;
                }
                else if (unitNode.Name.ToUpper().StartsWith(CUnitOperation.CONTROL))
                {
                    new P2Controller(unitNode);
                }
            }

            List<HYSYSBaseObject> objects = new List<HYSYSBaseObject>();
            // The sections are converted first, the UNIT OPERATIONS object among them, and then
            // its unit children one by one in statement order.
            foreach (P2BaseObject p2Object in units == null ? sections : sections.Concat(units.Children))
            {
                if (p2Object != null)
                {
                    ConvertObject(p2Object, objects);
                }
            }
            return objects;
        }

        private static void Build(VisualBaseNode input, string header, Func<P2BaseObject, P2BaseObject> create, List<P2BaseObject> sections)
        {
            foreach (VisualBaseNode node in input.Children)
            {
                // Only the statement name is upper-cased, so a header matches only when it is
                // itself written in upper case, and it must appear at the start of the name.
                if (node.Name.ToUpper().StartsWith(header))
                {
                    P2BaseObject section = create(node);
                    section.VisualNode = node;
                    sections.Add(section);
                }
            }
        }

        private static void ConvertObject(P2BaseObject p2Object, List<HYSYSBaseObject> objects)
        {
            HYSYSBaseObject[] result = p2Object.Convert2HYSYSObj();
            // A result counts when it has at least one non-null entry; the nulls are dropped, and
            // an all-null or null result leaves the statement unmarked.
            if (result != null && result.Any(o => o != null))
            {
                p2Object.SetConvertStatus();
                objects.AddRange(result.Where(o => o != null));
            }
        }

        /// <summary>
        /// Names WPF, so under Mono the call fails as a whole.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetMainFolder()
        {
            // Constructing an Application makes it Application.Current. OnExplicitShutdown keeps
            // it alive when no window is open.
            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            }
            // Trailing separators are trimmed, so a base directory of "C:\app\" is stored as
            // "C:\app".
            System.Windows.Application.Current.Properties["MainFolder"] = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// A value as one line: numbers with their units, lists and dictionaries in brackets, a
        /// unit that a stream names by its type and UID, any other object by its public values;
        /// null for nothing to show.
        /// </summary>
        private static string Format(object value, int depth)
        {
            if (value == null)
            {
                return null;
            }
            // Strings are handled before IEnumerable, which they also implement, so they are not
            // printed as lists of characters. An empty or blank string gives null, which means it
            // is not shown.
            if (value is string)
            {
                string text = ((string)value).Trim().Replace("\n", " / ");
                return text.Length == 0 ? null : text;
            }
            if (value is bool)
            {
                return value.ToString();
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            if (value is DoubleValue)
            {
                DoubleValue doubleValue = (DoubleValue)value;
                return (doubleValue.Value.ToString(CultureInfo.InvariantCulture) + " " + doubleValue.Unit).Trim();
            }
            if (value is HYSYSUnitOperationBase)
            {
                return value.GetType().Name + " " + ((HYSYSUnitOperationBase)value).UID;
            }
            // Dictionaries are checked before IEnumerable so that they print as key-value pairs
            // rather than as a list of entry objects.
            if (value is IDictionary)
            {
                IDictionary dictionary = (IDictionary)value;
                List<string> entries = new List<string>();
                foreach (object key in dictionary.Keys)
                {
                    entries.Add(Format(key, depth + 1) + ": " + Format(dictionary[key], depth + 1));
                }
                return entries.Count == 0 ? null : "{" + string.Join(", ", entries) + "}";
            }
            if (value is IEnumerable)
            {
                // A null item becomes "-" so that items keep their positions. For example, the
                // list 1.5, "", null prints as "[1.5, -, -]".
                List<string> items = ((IEnumerable)value).Cast<object>().Select(item => Format(item, depth + 1) ?? "-").ToList();
                return items.Count == 0 ? null : "[" + string.Join(", ", items) + "]";
            }
            // Past depth 3 an object gives only its type name, which stops the recursion through
            // deep or cyclic object graphs.
            if (depth > 3)
            {
                return value.GetType().Name;
            }
            List<string> values = new List<string>();
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                string text = property.GetIndexParameters().Length > 0 ? null : Format(property.GetValue(value, null), depth + 1);
                if (text != null)
                {
                    values.Add(property.Name + "=" + text);
                }
            }
            return values.Count == 0 ? null : "{" + string.Join(", ", values) + "}";
        }

        private static void PrintNode(VisualBaseNode node, int depth)
        {
            // Each depth level indents by two spaces, and the message follows the bracketed result
            // only when it is not empty. For example, a depth-1 node FEED with no message prints
            // as "  FEED  [result]".
            Console.WriteLine("{0}{1}  [{2}]{3}", new string(' ', depth * 2), node.Name, node._ConvertResult,
                string.IsNullOrEmpty(node.Message) ? "" : " " + node.Message);
            foreach (VisualBaseNode child in node.Children)
            {
                PrintNode(child, depth + 1);
            }
        }
    }
}
