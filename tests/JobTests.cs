/*
 * Runs the built program end to end as a child process and checks the text it prints and the files
 * it leaves in its working folder. The constructor gives each test its own empty temp folder;
 * WriteFile puts input XML there, Run starts the program in that folder and returns its console
 * text, and PageCount reads the page total back from a printed file. The tests cover the usage
 * text, the font list written to XML, printing a two-page document to a file, sending it to other
 * queues, and the failure message.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using Xunit;

namespace PosPrintW.Tests
{
    // Each test starts the built PosPrint.exe with mono in a fresh working folder, as a user would.
    // The print tests need the CUPS queues XPS and PDF of stubs/printers.sh.
    public class JobTests
    {
        /// <summary>
        /// First page sets its own paper size; the second sets none, so it takes a different size,
        /// which the verbose run shows.
        /// </summary>
        const string TwoPages =
            "<doc><default font_size='10' />" +
            "<page width='300' height='400'><l t='Receipt' font_style='Bold' align='center' /></page>" +
            "<page><l t='Total' align='right' /></page></doc>";

        readonly string dir = Path.Combine(Path.GetTempPath(), "posprint-" + Guid.NewGuid().ToString("N"));

        public JobTests()
        {
            Directory.CreateDirectory(dir);
        }

        string Run(string args)
        {
            // The program is found through one of its own types, so the test runs whichever build
            // the test project references.
            string exe = typeof(Arguments).Assembly.Location;
            // The path is quoted so a folder with spaces stays one argument to mono.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(info))
            {
                // All of standard output comes before all of standard error here, however the
                // program mixed them, so tests check only for contained text.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        string WriteFile(string name, string text)
        {
            File.WriteAllText(Path.Combine(dir, name), text);
            // Only the bare name is returned; the program resolves it against its working folder,
            // which is dir.
            return name;
        }

        static int PageCount(string printFile)
        {
            // Scans for the PostScript "%%Pages:" comment; Substring(8) skips its eight
            // characters. A file without it gives -1, which fails the count assertions; a
            // non-numeric value makes int.Parse throw.
            foreach (string line in File.ReadAllLines(printFile))
                if (line.StartsWith("%%Pages:"))
                    return int.Parse(line.Substring(8).Trim());
            return -1;
        }

        [Theory]
        [InlineData("-h")]
        [InlineData("--help")]
        [InlineData("-?")]
        [InlineData("")]
        [InlineData("-unknown")]
        public void Usage_IsPrinted(string args)
        {
            string output = Run(args);
            Assert.Contains("PosPrint [--help] [-h] [-?]", output);
            Assert.Contains("PosPrint [--list-fonts] [-lf]", output);
        }

        [Theory]
        [InlineData("--list-fonts")]
        [InlineData("-lf")]
        public void ListFonts_WritesOneNumberedLinePerFamily(string args)
        {
            Assert.Contains("List fonts into list_fonts.xml", Run(args));
            var xml = new XmlDocument();
            xml.Load(Path.Combine(dir, "list_fonts.xml"));
            XmlNodeList lines = xml.SelectNodes("/page/l");
            FontFamily[] families = FontFamily.Families;
            Assert.Equal(families.Length, lines.Count);
            // Numbering starts at 1, and only the first entry is checked by name.
            Assert.Equal("1:" + families[0].Name, lines[0].Attributes["t"].Value);
            Assert.Equal(families[0].Name, lines[0].Attributes["font_family"].Value);
        }

        [Fact]
        public void StreamingReader_PrintsOnePagePerPageElement()
        {
            string output = Run("-printer=XPS -file=" + WriteFile("r.xml", TwoPages));
            Assert.Contains("Sucessfully printed", output);
            // The printed file is the input name plus ".oxps", written beside the input.
            Assert.Equal(2, PageCount(Path.Combine(dir, "r.xml.oxps")));
        }

        [Fact]
        public void LoadedReader_PrintsToFileForXps()
        {
            // -v2 selects the other reader and makes it report each page's paper size as
            // width:height.
            string output = Run("-printer=XPS -file=" + WriteFile("r.xml", TwoPages) + " -v2");
            Assert.Contains("Paper: 300:400", output);
            Assert.Contains("Paper: 850:1100", output);
            Assert.Contains("Sucessfully printed", output);
            Assert.Equal(2, PageCount(Path.Combine(dir, "r.xml.oxps")));
        }

        [Theory]
        [InlineData("-printer=PDF -file=r.xml -v2")]
        [InlineData("-printer=PDF -file=r.xml")]
        [InlineData("-printer=ROLL -file=r.xml")]
        public void SpoolsToOtherPrinter(string args)
        {
            WriteFile("r.xml", TwoPages);
            string output = Run(args);
            Assert.DoesNotContain("error in printing", output);
            Assert.Contains("Sucessfully printed", output);
            // These queues must not leave any .oxps file in the folder.
            Assert.Empty(Directory.GetFiles(dir, "*.oxps"));
        }

        [Theory]
        [InlineData("-printer=XPS -file=missing.xml")]
        [InlineData("-printer=NoSuchPrinter -file=r.xml -v2")]
        public void FailedPrint_SaysErrorAndNotSuccess(string args)
        {
            WriteFile("r.xml", TwoPages);
            string output = Run(args);
            Assert.Contains("error in printing", output);
            Assert.DoesNotContain("Sucessfully printed", output);
        }
    }
}
