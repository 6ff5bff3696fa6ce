/*
 * Holds document-wide defaults for lines, read from an optional default element, and provides
 * static helpers that read one attribute of a page or l element. Each helper falls back to a
 * default when its attribute is absent or empty. CreateDefaults stores the single instance in a
 * static field, and the static properties read it, so CreateDefaults must run before any clsLine
 * is built or any reader that uses a default is called. XPathNavigator.GetAttribute returns an
 * empty string for a missing attribute, which is why each check compares with "".
 */
using System;
using System.Drawing;
using System.Xml.XPath;

namespace PosPrintW
{
    class clsDefaults
    {
        /// <summary>
        /// Replaced on each CreateDefaults call; every reader then sees the latest document's
        /// defaults.
        /// </summary>
        static clsDefaults instance;

        string font_family;
        float font_size;
        /// <summary>
        /// -1 means no fixed spacing: clsLine then advances by the font height plus one.
        /// </summary>
        float line_space;
        FontStyle font_style;
        /// <summary>
        /// Never changed in the shown code, so an l element without t prints the text undefined.
        /// </summary>
        string text = "undefined";

        public clsDefaults(XPathNavigator x) {
            this.font_family = "Arial";
            this.font_size = 12f;
            this.line_space = -1;
            this.font_style = FontStyle.Regular;

            // A null navigator, when the document has no default element, keeps the built-in Arial
            // 12 Regular values.
            if (x != null)
            {
                // font family
                string l_font_family = read_attribute(x, "font_family");

                if (l_font_family != "")
                    this.font_family = l_font_family;

                // font size
                string l_font_size = read_attribute(x, "font_size");

                if (l_font_size != "")
                {
                    float l_s = (float)Convert.ToDouble(l_font_size);
                    if (l_s > 0)
                        this.font_size = l_s;
                }

                // line space
                string l_line_space = read_attribute(x, "ls");

                if (l_line_space != "")
                {
                    float l_s = (float)Convert.ToDouble(l_line_space);
                    if (l_s > 0)
                        this.line_space = l_s;
                }

                // font style
                string l_font_style = read_attribute(x, "font_style");

                if (l_font_style != "")
                {
                    // A non-empty style replaces the default entirely, and words are matched as
                    // substrings after lower-casing.
                    this.font_style = FontStyle.Regular;
                    l_font_style = l_font_style.ToLower();
                    if (l_font_style.IndexOf("bold") != -1)
                    {
                        this.font_style |= FontStyle.Bold;
                    }
                    if (l_font_style.IndexOf("underline") != -1)
                    {
                        this.font_style |= FontStyle.Underline;
                    }
                    if (l_font_style.IndexOf("italic") != -1)
                    {
                        this.font_style |= FontStyle.Italic;
                    }
                    if (l_font_style.IndexOf("strikeout") != -1)
                    {
                        this.font_style |= FontStyle.Strikeout;
                    }

                }

            }//if != null
        }
        public static string read_attribute(XPathNavigator x, string name)
        {
            return x.GetAttribute(name, "");
        }

        public static string read_text(XPathNavigator x) {
            string result = read_attribute(x, "t");
            if (result == "")
                result = Text;
            return result;
        }

        public static string read_align(XPathNavigator x)
        {
            // Any value passes through; clsLine treats only center and right specially, so
            // anything else draws at the left.
            string result = "left";
            string align = x.GetAttribute("align", "");
            if (align != "")
            {
                result = align;
            }
            return result;
        }

        public static string read_font_family(XPathNavigator x)
        {
            string result = Font_Family;
            string font_family = read_attribute(x, "font_family");
            if (font_family != "")
            {
                result = font_family;
            }
            return result;
        }

        public static float read_font_size(XPathNavigator x)
        {
            float result = Font_Size;
            string font_size = read_attribute(x, "font_size");
            if (font_size != "")
            {
                float s = (float)Convert.ToDouble(font_size);
                if (s > 0)
                    result = s;
            }
            return result;
        }

        public static float read_line_space(XPathNavigator x)
        {
            // Inherits the default line space, -1 unless the default element sets ls, and accepts
            // only positive values.
            float result = Line_Space;
            string line_space = read_attribute(x, "ls");
            if (line_space != "")
            {
                float s = (float)Convert.ToDouble(line_space);
                if (s > 0)
                    result = s;
            }
            return result;
        }

        public static FontStyle read_font_style(XPathNavigator x)
        {
            // A style given here replaces the default style rather than adding to it, e.g. a bold
            // default with font_style="italic" gives Italic only.
            FontStyle result = Font_Style;
            string font_style = read_attribute(x, "font_style");

            if (font_style != "")
            {
                result = FontStyle.Regular;
                font_style = font_style.ToLower();
                if (font_style.IndexOf("bold") != -1)
                {
                    result |= FontStyle.Bold;
                }
                if (font_style.IndexOf("underline") != -1)
                {
                    result |= FontStyle.Underline;
                }
                if (font_style.IndexOf("italic") != -1)
                {
                    result |= FontStyle.Italic;
                }
                if (font_style.IndexOf("strikeout") != -1)
                {
                    result |= FontStyle.Strikeout;
                }
            }
            return result;
        }




        /// <summary>
        /// Width and height ignore the default element: missing, zero or negative values give 850
        /// and 1100, which clsDoc passes to PaperSize.
        /// </summary>
        public static int read_width(XPathNavigator x) { 
            int result = 850;
            string s = read_attribute(x, "width");
            if (s != "")
            {
                int width = Convert.ToInt32(s);
                if (width > 0)
                    result = width;
            }
            return result;
        }
        public static int read_height(XPathNavigator x)
        {
            int result = 1100;
            string s = read_attribute(x, "height");
            if (s != "")
            {
                int height = Convert.ToInt32(s);
                if (height > 0)
                    result = height;
            }
            return result;
        }


        public static clsDefaults CreateDefaults(XPathNavigator xDefault)
        {
            instance = new clsDefaults(xDefault);
            return instance;
        }

        public static string Font_Family { get { return instance.font_family; } }
        public static float Font_Size { get { return instance.font_size; } }
        public static float Line_Space { get { return instance.line_space; } }
        public static FontStyle Font_Style { get { return instance.font_style; } }
        public static string Text { get { return instance.text; } }
    }
}
