using System;
using System.Collections.Generic;
using System.IO;

namespace P2Objects
{
    /// <summary>
    /// Reads a P2 keyword input into a tree of statements. '$' starts a comment, a line ending in
    /// '&amp;' goes on on the next line, blank lines are skipped and END at column 1 ends the input.
    /// Each statement's parent is the nearest statement above it that is indented less.
    /// </summary>
    public static class P2InputReader
    {
        public static VisualBaseNode ReadFile(string fileName)
        {
            return Read(File.ReadAllLines(fileName));
        }

        /// <summary>
        /// Returns the whole input as one node whose children are the statements at column 1 (the
        /// sections), with every subtree linked through Parent and Children.
        /// </summary>
        public static VisualBaseNode Read(IEnumerable<string> lines)
        {
            VisualBaseNode input = new VisualBaseNode();
            input.Name = "INPUT";
            // The open statements, each with its indentation, from the outermost inwards.
            List<KeyValuePair<int, VisualBaseNode>> open = new List<KeyValuePair<int, VisualBaseNode>>();
            string statement = null;
            int indent = 0;
            foreach (string rawLine in lines)
            {
                string line = rawLine.Replace("\t", "    ");
                int comment = line.IndexOf('$');
                if (comment >= 0)
                {
                    line = line.Substring(0, comment);
                }
                string text = line.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                if (statement == null)
                {
                    indent = line.Length - line.TrimStart().Length;
                    if (indent == 0 && text.Equals("END", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    statement = string.Empty;
                }
                bool continued = text.EndsWith("&");
                if (continued)
                {
                    text = text.Substring(0, text.Length - 1).Trim();
                }
                statement = statement.Length == 0 ? text : (text.Length == 0 ? statement : statement + " " + text);
                if (continued)
                {
                    continue;
                }

                VisualBaseNode node = new VisualBaseNode();
                node.Name = statement;
                statement = null;
                while (open.Count > 0 && open[open.Count - 1].Key >= indent)
                {
                    open.RemoveAt(open.Count - 1);
                }
                VisualBaseNode parent = open.Count == 0 ? input : open[open.Count - 1].Value;
                node.Parent = parent;
                parent.Children.Add(node);
                open.Add(new KeyValuePair<int, VisualBaseNode>(indent, node));
            }
            return input;
        }
    }
}
