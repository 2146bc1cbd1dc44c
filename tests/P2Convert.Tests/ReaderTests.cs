/*
 * Feeds raw lines to P2InputReader.Read and checks the tree it builds, in which each statement
 * node has its parent and children.
 */
using P2Objects;
using Xunit;

namespace P2Convert.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void CommentsContinuationsAndIndentationMakeTheTree()
        {
            var input = P2InputReader.Read(new[]
            {
                "$ whole-line comment",
                "UNIT OPERATIONS",
                "",
                "  COLUMN UID=T1  $ trailing comment",
                "     PARAMETER TRAY=10, &",
                "$ a comment line and a blank line inside the statement",
                "",
                "         IO=20",
                "        FEED F1, 2",
                "  FLASH UID=F2",
                "END",
                "IGNORED AFTER END",
            });

            // Only one top-level node results, so comment lines, blank lines and lines after END
            // add none.
            var unitOps = (VisualBaseNode)Assert.Single(input.Children);
            Assert.Equal("UNIT OPERATIONS", unitOps.Name);
            Assert.Same(input, unitOps.Parent);
            Assert.Equal(2, unitOps.Children.Count);

            var column = (VisualBaseNode)unitOps.Children[0];
            // ToString gives the statement without its trailing $ comment.
            Assert.Equal("COLUMN UID=T1", column.ToString());
            Assert.Same(unitOps, column.Parent);
            var parameter = (VisualBaseNode)Assert.Single(column.Children);
            // The & line and its continuation join into one statement, with the comment line,
            // blank line and continuation indentation dropped.
            Assert.Equal("PARAMETER TRAY=10, IO=20", parameter.Name);
            // FEED, indented deeper than PARAMETER, nests under it.
            var feed = (VisualBaseNode)Assert.Single(parameter.Children);
            Assert.Equal("FEED F1, 2", feed.Name);
            Assert.Same(column, parameter.Parent);
            Assert.Same(parameter, feed.Parent);

            // FLASH shares COLUMN's indentation, so it is a sibling under UNIT OPERATIONS.
            Assert.Equal("FLASH UID=F2", unitOps.Children[1].Name);
            Assert.Empty(unitOps.Children[1].Children);
        }
    }
}
