/*
 * Entry point that parses the command line with Arguments, then prints usage, writes a font list,
 * or prints an XML file with one of two renderers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace PosPrintW
{
    class Program
    {
        static void print_usage()
        {
            Console.WriteLine(
                @"
    PosPrint [--help] [-h] [-?]
    PosPrint [--list-fonts] [-lf]
    PosPrint -printer=""Microsoft XPS Document Writer"" -file=c:\temp\alp.xml
                ");
        }

        static void Main(string[] args)
        {
            Arguments arg = new Arguments(args);

            // Arguments stores "true" for a flag given without a value, and the indexer returns
            // null for absent names, so these tests match bare flags such as -h.
            if (arg["help"] == "true" || arg["h"] == "true" || arg["?"] == "true")
            {
                print_usage();
            }
            else if (arg["list-fonts"] == "true" || arg["lf"] == "true")
            {
                Console.WriteLine("List fonts into list_fonts.xml");
                // Writes the list in the page and l format that Document reads, one line per
                // installed font family drawn in that family, so the file itself can be printed.
                using (StreamWriter writer = new StreamWriter("list_fonts.xml"))
                {
                    writer.WriteLine("<page>");
                    int i = 1;
                    foreach (FontFamily fontFamily in FontFamily.Families)
                    {
                        writer.WriteLine("<l t='" + i + ":" + fontFamily.Name +
                                         "' font_family='" + fontFamily.Name + "' />");
                        i++;
                    }
                    writer.WriteLine("</page>");
                }
            }
            else if (arg["printer"] != null || arg["file"] != null)
            {
                // Any v2 value selects the XPath model in clsDoc; otherwise Document streams the
                // file.
                if (arg["v2"] != null)
                {
                    clsDoc doc = new clsDoc(arg["file"]);
                    doc.Print(arg["printer"]);
                }
                else
                {
                    Document doc = new Document(arg["printer"], arg["file"]);
                    doc.Print();
                }
            }
            else
                print_usage();
        }
    }
}
