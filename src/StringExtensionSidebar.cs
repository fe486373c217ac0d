/*
 * String extension methods that build sidebar HTML. They cover escaping text, wrapping text in
 * spans styled by CSS classes, wrapping fragments in table, row, header and cell tags, and
 * producing a full page with an embedded stylesheet. Most span helpers escape their input, but the
 * underline, calculation-HTML and preEncoded variants insert it as is. The table and document
 * wrappers also never escape, so anything passed to them must already be HTML.
 */
using System;

public static class StringExtensionSidebar {

    /// <summary>
    /// Puts a carriage return before each listed storage prefix that follows a semicolon, turning
    /// one joined reference string into separate lines. Example: "image:a.png;file:a.png" becomes
    /// "image:a.png\rfile:a.png". ";file:" does not touch ";filemac:" because the colon must follow
    /// "file" directly.
    /// </summary>
    public static string returnsAfterSemicolons(this string self) {
        return self.Replace(";file:", "\rfile:").Replace(";filemac:", "\rfilemac:").Replace(";filewin:", "\rfilewin:").Replace(";movie:", "\rmovie:").Replace(";moviemac:", "\rmoviemac:").Replace(";moviewin:", "\rmoviewin:").Replace(";image:", "\rimage:").Replace(";imagemac:", "\rimagemac:").Replace(";imagewin:", "\rimagewin:");
    }
    public static string safeHTMLCharacterEncoding(this string self) {
        // '&' is replaced first; otherwise the '&' in each inserted entity would be escaped again.
        // CR and LF each become a break, so "\r\n" yields two. A tab becomes four non-breaking
        // spaces.
        return self.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;").Replace("\r", "<br>").Replace("\n", "<br>");
    }
    /// <summary>
    /// Escapes the text and applies the "h1" span class, rendered bold white on black by the page
    /// stylesheet.
    /// </summary>
    public static string style_H1_HTML(this string self) {
        return "<span class=\"h1\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }
    public static string style_H2_HTML(this string self) {
        return "<span class=\"h2\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }
    public static string style_H3_HTML(this string self) {
        return "<span class=\"h3\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }
    public static string style_Normal_HTML(this string self) {
        return "<span class=\"normal\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }
    public static string style_Label_HTML(this string self) {
        return "<span class=\"label\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }
    public static string style_Content_HTML(this string self) {
        return "<span class=\"content\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }
    /// <summary>
    /// Inserts the text unescaped, so markup in it stays live.
    /// </summary>
    public static string style_Underline_HTML(this string self) {
        return "<span class=\"underline\">" + self + "</span>";
    }
    /// <summary>
    /// Unescaped; style_Calculation is the variant that escapes first.
    /// </summary>
    public static string style_Calculation_HTML(this string self) {
        return "<span class=\"calculation\">" + self + "</span>";
    }
    /// <summary>
    /// For content already encoded, since escaping it again would show entities literally.
    /// </summary>
    public static string style_Content_HTML_preEncoded(this string self) {
        return "<span class=\"content\">" + self + "</span>";
    }
    /// <summary>
    /// Returns its input unchanged. The full page is built by wrapHTMLInHTMLDocument_FINAL.
    /// </summary>
    public static string wrapHTMLInHTMLDocument(this string self) {
        return self;
    }
    public static string wrapHTMLInHTMLDocument_FINAL(this string self) {
        // Wraps the body in a complete UTF-8 page whose stylesheet defines the span, header and
        // cell classes used by the helpers here. Cells with class "security" render their text
        // transparent under a fixed row of bullets until hovered.
        return "" + "<!DOCTYPE html>" + "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\" />" + "<html>" + "<head>" + "<meta charset=\"UTF-8\">" + "<style>" + "body { border-style: solid; border-width: 5px; border-color: white; margin: 0; padding: 0;  font-size:16px;  }" + "ul { underline; }" + "issue { background-color: red; }" + "code {   font-family:Consolas,Monaco,Lucida Console,Liberation Mono,DejaVu Sans Mono,Bitstream Vera Sans Mono,Courier New, monospace; }" + "table td tr th { border: 0px; padding: 2px; border-spacing: 0px; border-collapse: collapse; }" + "table { min-width:100%; max-width:350px; width:100%; }" + "th { text-align: left; padding: 5px; }" + "th.h1 { background: black; }" + "th.h2 { background: lightgray; }" + "th.h3 { background: white; border-bottom: 1px solid #000 }" + "tr { vertical-align: text-top; }" + "td { word-break: keep-all; }" + "td { border-bottom: 1px solid #ccc; }" + "span.h1 { font-family: arial, sans-serif; font-size: medium; font-weight: bold; background: black; color: white; }" + "span.h2 { font-family: arial, sans-serif; font-size: small; font-weight: bold; background: lightgray; color: black;  }" + "span.h3 { font-family: arial, sans-serif; font-size: small; font-weight: bold; color: black; text-decoration: underline;  }" + "span.label { font-family: arial, sans-serif; font-size: small; }" + "span.content { font-family: arial, sans-serif; font-size: small; font-weight: bold; word-wrap:break-word; }" + "span.normal { font-family: arial, sans-serif; font-size: small; word-wrap:break-word; }" + "span.calculation {  font-family: monospace; font-size: small; word-wrap:break-word; }" + "span.underline { font-family: arial, sans-serif; font-size: small; text-decoration: underline; }" + "a { font-family: arial, sans-serif; font-size: small; }" + ".security { color: transparent; position: relative; }" + ".security::before { content: '••••••••••'; color: black; position: absolute; left: 0; top: 0; }" + ".security:hover { color: black; }" + ".security:hover::before { content: ''; }" + "</style>" + "</head>" + "<body>" + self + "</body>" + "</html>";
    }
    public static string wrapHTMLInTable(this string self) {
        return "<table>" + self + "</table>";
    }
    public static string wrapHTMLInTableRow(this string self) {
        return "<tr>" + self + "</tr>";
    }
    public static string wrapHTMLInTableHeader1(this string self) {
        // colspan 99 lets a header row stretch across any table with up to 99 columns.
        return "<tr><th class=\"h1\" colspan=\"99\">" + self + "</th></tr>";
    }
    public static string wrapHTMLInTableHeader2(this string self) {
        return "<tr><th class=\"h2\" colspan=\"99\">" + self + "</th></tr>";
    }
    public static string wrapHTMLInTableHeader3(this string self) {
        return "<tr><th class=\"h3\" colspan=\"99\">" + self + "</th></tr>";
    }
    public static string wrapHTMLInTableHeader1Column(this string self) {
        // The Column variants give a single header cell, with no row or colspan, for use inside a
        // row of several headers.
        return "<th class=\"h1\">" + self + "</th>";
    }
    public static string wrapHTMLInTableHeader2Column(this string self) {
        return "<th class=\"h2\">" + self + "</th>";
    }
    public static string wrapHTMLInTableHeader3Column(this string self) {
        return "<th class=\"h3\">" + self + "</th>";
    }
    public static string wrapHTMLInTableColumn(this string self) {
        return "<td>" + self + "</td>";
    }


    public static string wrapHTMLInTableColumn_Security(this string self) {
        // The "security" class hides the cell text behind bullets until the pointer hovers over
        // it.
        return "<td class=\"security\">" + self + "</td>";
    }
    public static string wrapHTMLInTableColumnDouble(this string self) {
        return "<td colspan=\"2\">" + self + "</td>";
    }
    public static string wrapHTMLInTableColumnTriple(this string self) {
        return "<td colspan=\"3\">" + self + "</td>";
    }


    /// <summary>
    /// Escapes before applying the calculation span, unlike style_Calculation_HTML.
    /// </summary>
    public static string style_Calculation(this string self) {
        string replacedText = self.safeHTMLCharacterEncoding();
        return replacedText.style_Calculation_HTML();
    }
    /// <summary>
    /// Escapes the text and wraps it in a span with class "issue".
    /// </summary>
    public static string style_ISSUE(this string self) {
        return "<span class=\"issue\">" + self.safeHTMLCharacterEncoding() + "</span>";
    }


    /// <summary>
    /// style_Normal, style_Label, style_Content, style_H3 and normalText all escape, through the
    /// _HTML methods they call.
    /// </summary>
    public static string style_Normal(this string self) {
        return self.style_Normal_HTML();
    }
    public static string style_Label(this string self) {
        return self.style_Label_HTML();
    }
    public static string style_Content(this string self) {
        return self.style_Content_HTML();
    }
    public static string style_H3(this string self) {
        return self.style_H3_HTML();
    }
    public static string normalText(this string self) {
        return self.style_Normal_HTML();
    }
    /// <summary>
    /// Does not escape, since it calls style_Underline_HTML.
    /// </summary>
    public static string underlineText(this string self) {
        return self.style_Underline_HTML();
    }

}
