/*
 * Holds a page's paper size and its lines in order; Print starts at the top-left and lets each
 * line advance y.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PosPrintW
{
    class clsPage
    {
        List<clsLine> Lines = new List<clsLine>();

        public int Width;
        public int Height;
        private float x, y;
        public clsPage(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }
        public clsLine AddLine(clsLine Line)
        {
            // The back-reference lets centred and right-aligned lines read the page width.
            Line.Page = this;
            Lines.Add(Line);
            return Line;
        }

        public void Print(Graphics g)
        {
            this.y = 0F;
            this.x = 0F;
            for (int i = 0; i < Lines.Count; i++)
            {
                Lines[i].Print(g, ref x, ref y);
            }
        }

    }
}
