using System.Collections.Generic;
using System.IO;
using System.Linq;
using HYSYSObjects;
using P2Objects;
using Xunit;

// The conversion keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace P2Convert.Tests
{
    /// <summary>
    /// One input file of Inputs/ read and converted as the start does it.
    /// </summary>
    internal class Converted
    {
        public VisualBaseNode Input { get; private set; }
        public List<HYSYSBaseObject> Objects { get; private set; }

        public Converted(string inputFile)
        {
            Input = P2InputReader.ReadFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Inputs", inputFile));
            P2BaseObject.P2InputFileName = inputFile;
            Objects = Program.Convert(Input);
        }

        /// <summary>
        /// The one object of the type with the UID.
        /// </summary>
        public T Unit<T>(string uid) where T : HYSYSBaseObject
        {
            return Assert.Single(Objects.OfType<T>(), o => o.UID == uid);
        }

        /// <summary>
        /// The statement whose text starts with the given text, anywhere in the tree.
        /// </summary>
        public VisualBaseNode Node(string text)
        {
            return Find(Input, text);
        }

        private static VisualBaseNode Find(VisualBaseNode node, string text)
        {
            if (node.Name.StartsWith(text))
            {
                return node;
            }
            return node.Children.Cast<VisualBaseNode>().Select(child => Find(child, text)).FirstOrDefault(found => found != null);
        }
    }
}
