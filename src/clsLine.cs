/*
 * One text line with its own font, alignment and spacing; Print draws it and moves the page's
 * shared y position down for the next line.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PosPrintW
{
    class clsLine
    {
        [DllImport("gdi32.dll",CharSet = CharSet.Auto)]
        public static extern int SetTextCharacterExtra(IntPtr hdc, int nCharExtra);
        private string text;
        private string font_family;
        private float font_size;
        private float line_space;

        private System.Drawing.FontStyle font_style;
        private string align;
        private clsPage m_Page;

        /// <summary>
        /// Reads clsDefaults, so CreateDefaults must have run; the other constructor chains here
        /// and then overwrites every value.
        /// </summary>
        public clsLine()
        {
            text = clsDefaults.Text;
            font_family = clsDefaults.Font_Family;
            font_size = clsDefaults.Font_Size;
            font_style = clsDefaults.Font_Style;
            line_space = clsDefaults.Line_Space;
        }

        public clsLine(string text,
            string font_family,
            float font_size,
            FontStyle font_style,
            string align,
            float line_space)
            : this()
        {
            this.text = text;
            this.font_family = font_family;
            this.font_size = font_size;
            this.font_style = font_style;

            this.align = align;

            this.line_space = line_space;
        }

        public void Print(Graphics g, ref float x, ref float y)
        {
            Font printFont = new Font(this.font_family, this.font_size, this.font_style, GraphicsUnit.Point);

            // Centring uses Page.Width, so the line must already belong to a page; e.g. width 850
            // and text 300 wide draw at x 275.
            if (align == "center")
            {
                SizeF size = g.MeasureString(text, printFont);
                g.DrawString(text, printFont, Brushes.Black, (Page.Width - size.Width) / 2, y);
            }
            else if (align == "right")
            {
                SizeF size = g.MeasureString(text, printFont);
                g.DrawString(text, printFont, Brushes.Black, Page.Width - size.Width, y);
            }
            else
            {
                g.DrawString(text, printFont, Brushes.Black, x, y);
            }
            if (line_space < 0)
            {
                y += printFont.GetHeight(g) + 1.0F;
            }
            else
            {
                y += line_space;
            }
            printFont.Dispose();
        }

        public clsPage Page {
            get { return this.m_Page; }
            set { this.m_Page = value; }
        }

    }
}
