using System;
using System.Collections.Generic;
using System.IO;

namespace P2Objects
{
    /// <summary>
    /// The start: P2Convert &lt;input file&gt; reads the file into its statement tree and prints it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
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

            P2BaseObject.P2InputFileName = args[0];
            List<VisualBaseNode> sections = P2InputReader.ReadFile(args[0]);

            Console.WriteLine("== Statements ==");
            foreach (VisualBaseNode section in sections)
            {
                PrintNode(section, 0);
            }
            return 0;
        }

        private static void PrintNode(VisualBaseNode node, int depth)
        {
            Console.WriteLine("{0}{1}  [{2}]{3}", new string(' ', depth * 2), node.Name, node._ConvertResult,
                string.IsNullOrEmpty(node.Message) ? "" : " " + node.Message);
            foreach (VisualBaseNode child in node.Children)
            {
                PrintNode(child, depth + 1);
            }
        }
    }
}
