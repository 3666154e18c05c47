/*
 * Opens the bracket sample through IEdw_App and wraps markup ids from its markup manager in
 * MarkupNode objects. It checks how child nodes are populated and cleared, and how markup dates
 * are parsed.
 */
using System;
using System.IO;
using System.Linq;
using eDrawings;
using IEdw;
using Xunit;

namespace tests
{
    public class MarkupNodeTests
    {
        static IEdw_Doc OpenSample()
        {
            return new IEdw_App().OpenDocument(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "Bracket.easm"));
        }

        [Fact]
        public void SubNodesAreTheChildrenThatNameThisNodeAsParent()
        {
            IEdw_Doc doc = OpenSample();
            // Only this node is given the document along with its wrapped id; the date nodes below
            // are built from the id alone.
            MarkupNode root = new MarkupNode(doc.GetMarkupMgr().WrapID(1), doc);

            // Three child ids; the third names another parent key and is left out.
            Assert.Equal(3, root.PopulateSubNodes());
            // The return value counts all three child ids seen, while SubNodes holds only the two
            // that were kept.
            Assert.Equal(new long[] { 101, 102 }, root.SubNodes.Select(n => n.MarkupKey));
            Assert.True(root.IsExpanded);

            Assert.Equal(2, root.ClearSubNodes());
            Assert.Empty(root.SubNodes);
        }

        [Fact]
        public void DatesParseInTheMarkupFormatAndOtherTextGivesMinValue()
        {
            IEdw_Doc doc = OpenSample();
            MarkupNode dated = new MarkupNode(doc.GetMarkupMgr().WrapID(2));
            MarkupNode undated = new MarkupNode(doc.GetMarkupMgr().WrapID(3));

            Assert.Equal(new DateTime(2026, 12, 2, 9, 15, 0), new DateTime(dated.DateTime.Ticks));
            // Text that does not parse leaves DateTime at MinValue rather than throwing.
            Assert.Equal(DateTime.MinValue, undated.DateTime);
        }
    }
}
