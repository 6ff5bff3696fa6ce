/*
 * Tests the program's classes in-process: argument parsing, document-wide defaults and how far a
 * printed line moves down the page. clsDefaults keeps its values in static members that
 * CreateDefaults sets and the read_ methods fall back on, so every test using it calls
 * CreateDefaults first, and both such classes share one xUnit collection so they never run in
 * parallel.
 */
using System.Drawing;
using System.IO;
using System.Xml.XPath;
using Xunit;

namespace PosPrintW.Tests
{
    public class ArgumentsTests
    {
        [Fact]
        public void ReadsEachListedForm()
        {
            // A value follows its key after a space, "=" or ":"; a key followed by another key
            // becomes "true".
            var arg = new Arguments(new[] {
                "-a", "v", "--b=w", "/c:x", "-d", "\"quoted\"", "-flag",
                "-e=first", "-E=second", @"-file=c:\x\y.xml", "-in", @"d:\z.xml" });
            Assert.Equal("v", arg["a"]);
            Assert.Equal("w", arg["b"]);
            Assert.Equal("x", arg["c"]);
            Assert.Equal("quoted", arg["d"]);
            Assert.Equal("true", arg["flag"]);
            Assert.Equal("first", arg["e"]);
            // Keys ignore case and the first occurrence wins, so -E=second is dropped.
            Assert.Equal("first", arg["E"]);
            // Only the first separator splits key from value, so drive-letter colons stay in the
            // path.
            Assert.Equal(@"c:\x\y.xml", arg["file"]);
            Assert.Equal(@"d:\z.xml", arg["in"]);
            Assert.Null(arg["missing"]);
        }
    }

    [Collection("clsDefaults")]
    public class DefaultsTests
    {
        static XPathNavigator Node(string xml)
        {
            XPathNavigator nav = new XPathDocument(new StringReader(xml)).CreateNavigator();
            // Moves from the document root onto the element itself, which is what the readers
            // expect.
            nav.MoveToFirstChild();
            return nav;
        }

        [Fact]
        public void LineAttributesOverrideDefaults()
        {
            clsDefaults.CreateDefaults(Node("<default font_family='Serif' font_size='9' ls='20' font_style='italic' />"));
            XPathNavigator plain = Node("<l />");
            Assert.Equal("Serif", clsDefaults.read_font_family(plain));
            Assert.Equal(9f, clsDefaults.read_font_size(plain));
            Assert.Equal(20f, clsDefaults.read_line_space(plain));
            Assert.Equal(FontStyle.Italic, clsDefaults.read_font_style(plain));
            // Align has no default attribute here and ends as "left".
            Assert.Equal("left", clsDefaults.read_align(plain));

            XPathNavigator line = Node("<l font_family='Mono' font_size='7' ls='5' font_style='Bold Italic' align='right' />");
            Assert.Equal("Mono", clsDefaults.read_font_family(line));
            Assert.Equal(7f, clsDefaults.read_font_size(line));
            Assert.Equal(5f, clsDefaults.read_line_space(line));
            // Style names are read case-insensitively and a space-separated list combines flags.
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, clsDefaults.read_font_style(line));
            Assert.Equal("right", clsDefaults.read_align(line));
        }

        [Fact]
        public void NonPositiveSizesKeepTheDefault()
        {
            clsDefaults.CreateDefaults(Node("<default font_size='0' ls='-3' />"));
            // Zero or negative sizes are ignored, leaving 12 for font size and -1 for line space.
            Assert.Equal(12f, clsDefaults.Font_Size);
            Assert.Equal(-1f, clsDefaults.Line_Space);
            XPathNavigator line = Node("<l font_size='-2' ls='0' />");
            Assert.Equal(12f, clsDefaults.read_font_size(line));
            Assert.Equal(-1f, clsDefaults.read_line_space(line));
        }
    }

    [Collection("clsDefaults")]
    public class LineTests
    {
        [Fact]
        public void StepsDownByLineSpaceOrFontHeight()
        {
            // Null resets the defaults to their built-in values.
            clsDefaults.CreateDefaults(null);
            var page = new clsPage(300, 400);
            using (var bitmap = new Bitmap(50, 50))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var font = new Font("DejaVu Sans", 10f, FontStyle.Regular, GraphicsUnit.Point))
            {
                float x = 0, y = 0;
                // AddLine returns the line so it can be printed at once; Print moves y down by the
                // line space, 0 to 15 here.
                page.AddLine(new clsLine("a", "DejaVu Sans", 10f, FontStyle.Regular, "left", 15f)).Print(g, ref x, ref y);
                Assert.Equal(15f, y);
                page.AddLine(new clsLine("b", "DejaVu Sans", 10f, FontStyle.Regular, "left", -1f)).Print(g, ref x, ref y);
                // A line space of -1 steps by the font height measured on this Graphics plus 1, so
                // y becomes 15 + height + 1.
                Assert.Equal(15f + font.GetHeight(g) + 1f, y, 3);
            }
        }
    }
}
