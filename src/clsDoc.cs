/*
 * Builds an in-memory model of the whole XML file in the constructor, a list of clsPage each
 * holding clsLine objects, and prints it later with PrintDocument. Only page elements directly
 * under the root doc element are read, and only l elements directly under each page. The default
 * element becomes clsDefaults first, so that line attributes can fall back to it. During printing,
 * CurrentPage is the shared index: QueryPageSettings sizes the paper for Pages[CurrentPage], and
 * PrintPage draws that page and then advances the index.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Xml.XPath;

namespace PosPrintW
{
    class clsDoc
    {
        List<clsPage> Pages = new List<clsPage>();
        string FileName;
        /// <summary>
        /// Reset to 0 in Print, so a second Print call starts again from the first page.
        /// </summary>
        int CurrentPage;

        public clsDoc(string xmlfilename)
        {
            FileName = xmlfilename;
            ReadXML(xmlfilename);
        }

        public clsPage AddPage(XPathNavigator xPage)
        {
            int width = clsDefaults.read_width(xPage);
            int height = clsDefaults.read_height(xPage);
            clsPage page = new clsPage(width, height);
            Pages.Add(page);
            return page;
        }

        public clsLine AddLine(XPathNavigator xLine, clsPage Page)
        {
            string text = clsDefaults.read_text(xLine);
            string font_family = clsDefaults.read_font_family(xLine);
            float font_size = clsDefaults.read_font_size(xLine);
            float line_space = clsDefaults.read_line_space(xLine);
            System.Drawing.FontStyle font_style = clsDefaults.read_font_style(xLine);

            string align = clsDefaults.read_align(xLine);

            clsLine line = new clsLine(text, font_family, font_size, font_style, align, line_space);
            Page.AddLine(line);

            return line;
        }

        private void ReadXML(string FileName)
        {
            Console.WriteLine("Reading ... " + FileName);
            XPathDocument doc = new XPathDocument(FileName);
            XPathNavigator Nav = doc.CreateNavigator();

            XPathNavigator xDoc = Nav.SelectSingleNode("/doc");

            // default values
            XPathNavigator xDefault = xDoc.SelectSingleNode("default");
            // Must come before AddPage and AddLine, whose readers and clsLine constructor read the
            // static defaults.
            clsDefaults d = clsDefaults.CreateDefaults(xDefault);

            XPathNodeIterator xPages = xDoc.Select("page");

            while (xPages.MoveNext())
            {
                // xPage is new page
                XPathNavigator xPage = xPages.Current.Clone();
                clsPage page = AddPage(xPage);

                XPathNodeIterator xLines = xPage.Select("l");
                while (xLines.MoveNext())
                {
                    // Cloned because Current moves with the iterator; the clone stays on this l
                    // element.
                    XPathNavigator xLine = xLines.Current.Clone();
                    AddLine(xLine, page);
                } // while lines

            } // while pages

            Console.WriteLine("Parsing successfully");
        }
        public void Print(string PrinterName)
        {
            try
            {
                PrintDocument Doc = new PrintDocument();
                Doc.PrinterSettings.PrinterName = PrinterName;
                Doc.PrintPage += new PrintPageEventHandler(this.PrintPage_Event);
                Doc.QueryPageSettings += new QueryPageSettingsEventHandler(this.QueryPageSettings_Event);
  
                // if Microsoft XPS Document Writer
                if (PrinterName.IndexOf("XPS") != -1)
                { 
                    // Written beside the input as a .oxps file when the printer name contains XPS
                    // (case-sensitive); an existing file is deleted first.
                    string filename = FileName + ".oxps";
                    if (System.IO.File.Exists(filename))
                        System.IO.File.Delete(filename);
                    Doc.PrinterSettings.PrintFileName = filename;
                    Doc.PrinterSettings.PrintToFile = true;
                }

                CurrentPage = 0;
                // Fires QueryPageSettings and then PrintPage for each page until HasMorePages is
                // false; with no page elements Pages[0] throws, and the catch below reports it.
                Doc.Print();
                Console.WriteLine("Sucessfully printed");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                Console.WriteLine("error in printing");
            }

        }

        // event handler
        private void QueryPageSettings_Event(object sender, QueryPageSettingsEventArgs e)
        {
            // PaperSize reads width and height in hundredths of an inch.
            e.PageSettings.PaperSize = new PaperSize("Custom", Pages[this.CurrentPage].Width, Pages[this.CurrentPage].Height);
            Console.WriteLine("Paper: " + Pages[this.CurrentPage].Width.ToString() + ":" + Pages[this.CurrentPage].Height.ToString());
        }
        // event handler
        private void PrintPage_Event(object sender, PrintPageEventArgs e)
        {
            // On a printer, Display units are hundredths of an inch, the same as the paper size,
            // so clsLine can centre against Page.Width.
            e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
            Pages[this.CurrentPage].Print(e.Graphics);
            CurrentPage++;
            // E.g. with 3 pages, CurrentPage is 3 after the third page and printing stops.
            e.HasMorePages = Pages.Count > CurrentPage;
        }

    }
}
