/*
 * Collects SVG element markup in a string and wraps it in a fixed 95 by 26 svg root, which matches
 * the barcode drawn by Program.SVG_EAN. Each drawing call appends one element ending in CRLF, and
 * toSVG assembles the document.
 */
namespace svgISBN
{
	class SVGCanvas
	{
		static string svgLeadString = "<svg width=\"95\" height=\"26\" xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\">";
		static string svgTrailString = "</svg>";

		static string endTag = "/>";

		/// <summary>
		/// Starts as null. String concatenation treats null as empty, so the first append needs no
		/// initialisation.
		/// </summary>
		string builtMarkup;
		bool blownLoad = false;

		public SVGCanvas()
		{
		}

		string attr(string key, string val)
		{
			return " " + key + "=\"" + val + "\"";
		}

		string tagHead(string tag)
		{
			return "<" + tag + " ";
		}

		public void ellipse(int x, int y, int rx, int ry, string strokeColor, string fillColor, int strokeWidth)
		{
			builtMarkup += tagHead("ellipse") + attr("cx", "" + x) + attr("cy", "" + y)
				+ attr("rx", "" + (rx/10+1)) + attr("ry", "" + (ry/10+1)) + endTag + "\r\n";
		}

		public void line(int x1, int y1, int x2, int y2, string strokeColor, string fillColor, int strokeWidth)
		{
			builtMarkup += tagHead("line") + attr("x1", "" + x1) + attr("y1", "" + y1)
				+ attr("x2", "" + (x2+1)) + attr("y2", "" + (y2+1)) + endTag + "\r\n";
		}

		public void text(int x, int y, string text, string fillColor)
		{
			builtMarkup += tagHead("text") + attr("x", "" + x) + attr("y", "" + y)
				+ attr("fill", fillColor) + ">" + text + "</text>\r\n";
		}

		public void rect(int x, int y, int w, int h)
		{
			builtMarkup += tagHead("rect") + attr("x", "" + x) + attr("y", "" + y)
				+ attr("width", "" + w) + attr("height", "" + h) + endTag + "\r\n";
		}

		/// <summary>
		/// Can be called more than once, because it does not reset the accumulated markup.
		/// </summary>
		public string toSVG()
		{
			return svgLeadString + builtMarkup + svgTrailString;
		}
	}
}
