/*
 * Prints an XML layout while streaming it through one XmlTextReader. Print reads up to the first
 * page element, takes its width and height, and starts PrintDocument. pdPrint_PrintPage then
 * carries on from the same reader position and draws each l element as a text line until the next
 * page element or the end of the file. Reader, width and height are the state shared between Print
 * and both event handlers. Elements before the first page are skipped, and later elements are
 * taken in document order whatever their nesting.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

namespace PosPrintW
{
    class Document
    {
        private PrintDocument Doc;
        private string PrinterName;
        private string FileName;
        /// <summary>
        /// Stays open across Doc.Print so the PrintPage handler can carry on from where Print
        /// stopped; it is closed in the finally of Print.
        /// </summary>
        private XmlTextReader Reader;

        /// <summary>
        /// Drawing position in points; reset to the top-left for each page and moved down by puts.
        /// </summary>
        private float x, y;
        /// <summary>
        /// Paper size from the most recent page element, read by QueryPageSettings before each
        /// page.
        /// </summary>
        private int width, height;
        private Font printFont;
        private Graphics g;

        /// <summary>
        /// Restored after every l element, so one line's font attributes never carry over to the
        /// next.
        /// </summary>
        private string default_font_family = "Microsoft Sans Serif";
        private float default_font_size = 14f;
        private FontStyle default_font_style = FontStyle.Regular;

        public Document(string printer_name, string xml_filename)
        {
            this.PrinterName = printer_name;
            this.FileName = xml_filename;
        }
        public void Print()
        {
            Console.WriteLine("Printing ... " + FileName + " to " + PrinterName);
            try
            {
                // Parse XML file
                Doc = new PrintDocument();
                Doc.PrintPage += new PrintPageEventHandler(this.pdPrint_PrintPage);
                Doc.QueryPageSettings += new QueryPageSettingsEventHandler(this.QueryPageSettings);
                Doc.PrinterSettings.PrinterName = PrinterName;
                // For create XPS file, if Microsoft XPS Document Writer
                if (Doc.PrinterSettings.PrinterName.IndexOf("XPS") != -1)
                {
                    // A printer name containing XPS, compared case-sensitively, prints to a file
                    // named after the input plus .oxps, e.g. alp.xml gives alp.xml.oxps; an older
                    // file of that name is deleted first.
                    String filename = FileName + ".oxps";
                    if (System.IO.File.Exists(filename))
                        System.IO.File.Delete(filename);
                    Doc.PrinterSettings.PrintFileName = filename;
                    Doc.PrinterSettings.PrintToFile = true;
                }

                Reader = new XmlTextReader(FileName);
                while(Reader.Read())
                {
                    if (Reader.NodeType == XmlNodeType.Element)
                    {
                        String elementName = Reader.Name.ToLower();
                        if (elementName == "page")
                        {
                            string width = Reader.GetAttribute("width");
                            string height = Reader.GetAttribute("height");

                            // Convert.ToInt32 gives 0 for a missing attribute and throws on
                            // non-numeric text, which ends in the catch below.
                            this.width = Convert.ToInt32(width);
                            this.height = Convert.ToInt32(height);
                            // Blocks until every page is printed; the handlers use up the rest of
                            // the XML through Reader, so the loop is left with break afterwards.
                            Doc.Print(); // go to pdPrint_PrintPage
                            break;
                        }//if
                    } // if
                }//while
                // Also reached when the file has no page element and nothing was printed.
                Console.WriteLine("Sucessfully printed");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                Console.WriteLine("error in printing");
            }
            finally
            {
                if (Reader != null)
                    Reader.Close();
            }

        }

        private void puts(String l)
        {
            this.g.DrawString(l, printFont, Brushes.Black, x, y);
            // Moves y down by the font's line spacing, in points since PrintPage sets PageUnit to
            // Point, plus one more point.
            y += printFont.GetHeight(g) + 1.0F;
        }

        private void change_font(string font_family, float font_size, FontStyle font_style)
        {
            // One font is created per l element, so the previous one is disposed before it is
            // replaced.
            if (printFont != null)
                printFont.Dispose();
            printFont = new Font(font_family, font_size, font_style, GraphicsUnit.Point);
        }

        private void QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            // Raised before each page, so it uses the size from the page element read last;
            // PaperSize takes it in hundredths of an inch.
            e.PageSettings.PaperSize = new PaperSize("Custom", width, height);
        }
        private void pdPrint_PrintPage(object sender, PrintPageEventArgs e)
        {
            g = e.Graphics;
            g.PageUnit = GraphicsUnit.Point;
            this.y = 0F;
            this.x = 0F;

            change_font(default_font_family, default_font_size, default_font_style);

            while (Reader.Read())
            {
                if (Reader.NodeType == XmlNodeType.Element)
                {
                    String elementName = Reader.Name.ToLower();
                    // A further page element ends this page: its size is stored for the next
                    // QueryPageSettings, and HasMorePages makes PrintDocument call this handler
                    // again.
                    if (elementName == "page")
                    {
                        string width = Reader.GetAttribute("width");
                        string height = Reader.GetAttribute("height");
                        this.width = Convert.ToInt32(width);
                        this.height = Convert.ToInt32(height);
                        e.HasMorePages = true;
                        return;
                    }
                    else if (elementName == "l")
                    {
                        string t = Reader.GetAttribute("t");
                        string font_family = Reader.GetAttribute("font_family");
                        string font_size = Reader.GetAttribute("font_size");
                        string font_style = Reader.GetAttribute("font_style");

                        String l_font_family = (font_family != null) ? font_family : this.default_font_family;
                        float l_font_size = (font_size != null) ? (float)Convert.ToDouble(font_size) : this.default_font_size;
                        FontStyle l_font_style = FontStyle.Regular;
                        // Styles match as substrings, so "Bold Italic" gives Bold | Italic; other
                        // words are ignored, and a missing attribute means Regular.
                        if (font_style != null) {
                            font_style = font_style.ToLower();
                            if (font_style.IndexOf("bold") != -1)
                                l_font_style |= FontStyle.Bold;
                            if (font_style.IndexOf("underline") != -1)
                                l_font_style |= FontStyle.Underline;
                            if (font_style.IndexOf("italic") != -1)
                                l_font_style |= FontStyle.Italic;
                            if (font_style.IndexOf("strikeout") != -1)
                                l_font_style |= FontStyle.Strikeout;
                        }
                        change_font(l_font_family, l_font_size, l_font_style);
                        puts(t);
                        change_font(default_font_family, default_font_size, default_font_style);
                     }
                }

            }//while
            // The end of the file ends the print job.
            e.HasMorePages = false;
        }

    }
}
