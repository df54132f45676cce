/*
 * Turns a tree of ReportSection objects into one HTML 4.01 page held in a string. GenerateHTML
 * first walks the tree to assign dotted numbers, nesting depths and table-of-contents links to the
 * sections, then writes the header and body. The body and section writers read the numbers stored
 * on each section, so that pass must run first. Sections recurse into their subsections, and rows
 * and entries become table rows and cells or line-broken text depending on each section's style.
 * Every fragment is appended through AddHtmlCode, which adds a line break by default.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Syrovio.Tools.Report
{
  public class ReportGeneratorHTML
  {
    //***********************************************************
    #region public
    //***********************************************************
    //Constructor
    public ReportGeneratorHTML()
    {
    }
    /// <summary>
    /// Returns an empty string for a null root and otherwise the whole document. Numbering starts
    /// with an empty prefix, number 1 and depth 0, so a numbered root becomes "1" and its numbered
    /// children "1.1", "1.2" and so on.
    /// </summary>
    public string GenerateHTML
      (
      ReportSection parSection
      )
    {

      string result = string.Empty;
      List<string> tableOfContent = new List<string>();

      if (parSection != null)
      {
        // Writes TitlePreFix and TableOfContentsDepth onto every section and fills the contents
        // list. GenerateHTMLSection later uses those values for heading levels and anchors, so
        // this call must come before the body is built.
        this.GenerateTableOfContentNumbering(parSection, string.Empty, 1, 0, tableOfContent);

        result += this.AddHtmlCode("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\"");
        result += this.AddHtmlCode("\"http://www.w3.org/TR/html4/loose.dtd\">");
        result += this.AddHtmlCode("<HTML>");

        result += this.GenerateHTMLHeader();

        result += this.GenerateHTMLBody(parSection, tableOfContent);

        result += this.AddHtmlCode("</HTML>");
      }
      return result;

    }
    #endregion
    //***********************************************************
    #region private
    //***********************************************************
    private string AddHtmlCode(string parHtml)
    {
      // The one-argument form always ends the fragment with a line break.
      return this.AddHtmlCode(parHtml, true);
    }
    /// <summary>
    /// The line break is Environment.NewLine, so the output's line endings follow the platform, for
    /// example "\r\n" on Windows.
    /// </summary>
    private string AddHtmlCode(string parHtml, bool parAddNewLine)
    {
      string result = string.Empty;
      result += parHtml;
      if (parAddNewLine)
      {
        result += Environment.NewLine;
      }
      return result;
    }
    /// <summary>
    /// Depth-first pass that numbers one section and its subtree, then returns the next number for
    /// the section's next sibling. A section takes a number only when it has a title and either
    /// TableOfContents or TitleWithNumber; otherwise the number comes back unchanged. For example,
    /// siblings A (numbered), B (unnumbered) and C (numbered) under prefix "2" get "2.1", no
    /// number, and "2.2".
    /// </summary>
    private int GenerateTableOfContentNumbering
      (
      ReportSection parSection,
      string parPrefix,
      int parNumber,
      int parDepth,
      List<string> parTableOfContent
      )
    {

      int childNumber = 1;
      string tableEntry = string.Empty;
      // The prefix is reset first, so a section that doesn't qualify keeps no prefix from an
      // earlier run.
      parSection.TitlePreFix = string.Empty;
      parSection.TableOfContentsDepth = parDepth;

      // TableOfContents takes precedence: the section gets a number and a contents entry.
      // TitleWithNumber alone gives the number without an entry.
      if (parSection.TableOfContents
          && !string.IsNullOrEmpty(parSection.Title))
      {
        parSection.TitlePreFix = parPrefix;
        // The dot is added only under a non-empty parent prefix. Prefix "" with number 3 gives
        // "3"; prefix "1.2" with number 3 gives "1.2.3".
        if (parSection.TitlePreFix.Length != 0) parSection.TitlePreFix += ".";
        parSection.TitlePreFix += parNumber.ToString();
        parNumber++;
        // The href target equals the prefix and matches the a name that GenerateHTMLSection
        // writes, e.g. href="#1.2" with the text "1.2 Title".
        tableEntry = string.Format("<li><a href=\"#{0}\">{1}</a></li>", parSection.TitlePreFix, parSection.TitlePreFix + " " + parSection.Title);
        parTableOfContent.Add(tableEntry);
      }
      else if (parSection.TitleWithNumber
        && !string.IsNullOrEmpty(parSection.Title))
      {
        parSection.TitlePreFix = parPrefix;
        if (parSection.TitlePreFix.Length != 0) parSection.TitlePreFix += ".";
        parSection.TitlePreFix += parNumber.ToString();
        parNumber++;
      }

      // Each child list restarts at 1 and threads the returned counter through the siblings.
      // Children of an unnumbered section receive its empty prefix, so they are numbered 1, 2 and
      // so on without any parent part.
      foreach (ReportSection sec in parSection.SubSectionList)
      {
        childNumber = this.GenerateTableOfContentNumbering(sec, parSection.TitlePreFix, childNumber, parDepth + 1, parTableOfContent);
      }

      // This value was already incremented if this section took a number.
      return parNumber;

    }

    /// <summary>
    /// Writes the meta tags, the fixed title "Report" and the style block, in that order, inside
    /// HEAD.
    /// </summary>
    private string GenerateHTMLHeader()
    {
      string result = string.Empty;
      result += this.AddHtmlCode("<HEAD>");
      result += this.GenerateHTMLHeaderMeta();
      result += this.AddHtmlCode("<title>Report</title>");
      result += this.GenerateHTMLHeaderStyle();
      result += this.AddHtmlCode("</HEAD>");

      return result;
    }
    /// <summary>
    /// Declares UTF-8 and a content language read from the calling thread's UI culture at
    /// generation time, e.g. "de" for de-DE, so the same report can differ from thread to thread.
    /// </summary>
    private string GenerateHTMLHeaderMeta()
    {
      string result = string.Empty;

      //<meta http-equiv="content-type" content="text/html; charset=UTF-8" />
      result += this.AddHtmlCode("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">");

      //<meta http-equiv="content-language" content="en">
      result += this.AddHtmlCode(string.Format("<meta http-equiv=\"content-language\" content=\"{0}\">", System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));

      return result;
    }
    /// <summary>
    /// The rules sit inside an HTML comment so that browsers without style support don't show the
    /// CSS as text. The h1 to h6 headings share one padded, bordered look.
    /// </summary>
    private string GenerateHTMLHeaderStyle()
    {
      string result = string.Empty;

      //<style type="text/css">
      result += this.AddHtmlCode("<style type=\"text/css\">");

      //<!--
      result += this.AddHtmlCode("<!--");

      result += this.AddHtmlCode("body {");
      result += this.AddHtmlCode("font-family: Verdana,Helvetica,Arial,sans-serif;");
      result += this.AddHtmlCode("font-size: small;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("code,pre {");
      result += this.AddHtmlCode("font-family: \"Courier New\",Courier,monospace;");
      result += this.AddHtmlCode("font-size: 1em;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("h1 {");
      result += this.AddHtmlCode("padding: 2px;");
      result += this.AddHtmlCode("border-left: 4px solid #FFCC00;");
      result += this.AddHtmlCode("border-bottom: 1px solid #FFCC00;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("h2 {");
      result += this.AddHtmlCode("padding: 2px;");
      result += this.AddHtmlCode("border-left: 4px solid #FFCC00;");
      result += this.AddHtmlCode("border-bottom: 1px solid #FFCC00;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("h3 {");
      result += this.AddHtmlCode("padding: 2px;");
      result += this.AddHtmlCode("border-left: 4px solid #FFCC00;");
      result += this.AddHtmlCode("border-bottom: 1px solid #FFCC00;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("h4 {");
      result += this.AddHtmlCode("padding: 2px;");
      result += this.AddHtmlCode("border-left: 4px solid #FFCC00;");
      result += this.AddHtmlCode("border-bottom: 1px solid #FFCC00;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("h5 {");
      result += this.AddHtmlCode("padding: 2px;");
      result += this.AddHtmlCode("border-left: 4px solid #FFCC00;");
      result += this.AddHtmlCode("border-bottom: 1px solid #FFCC00;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("h6 {");
      result += this.AddHtmlCode("padding: 2px;");
      result += this.AddHtmlCode("border-left: 4px solid #FFCC00;");
      result += this.AddHtmlCode("border-bottom: 1px solid #FFCC00;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("pre {");
      result += this.AddHtmlCode("margin-left: 25px;");
      result += this.AddHtmlCode("margin-right: 25px;");
      result += this.AddHtmlCode("padding: 5px;");
      result += this.AddHtmlCode("background-color: #EEEEEE;");
      result += this.AddHtmlCode("border: 1px solid black;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("p.note {");
      result += this.AddHtmlCode("padding: 5px;");
      result += this.AddHtmlCode("background-color: #DDDDFF;");
      result += this.AddHtmlCode("border: 1px solid blue;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("acronym {");
      result += this.AddHtmlCode("cursor: help;");
      result += this.AddHtmlCode("border-bottom: 1px dotted black;");
      result += this.AddHtmlCode("}");

      result += this.AddHtmlCode("-->");
      result += this.AddHtmlCode("</style>");

      return result;
    }
    /// <summary>
    /// Writes the root section: its title as a plain h1 with no number or anchor, then the contents
    /// list, then its own rows, then each subsection through GenerateHTMLSection. The root's
    /// EmptyLineAfterSection is not read here.
    /// </summary>
    private string GenerateHTMLBody
      (
      ReportSection parSection,
      List<string> parTableOfContent
      )
    {
      string result = string.Empty;

      result += this.AddHtmlCode("<BODY>");

      #region Title
      if (!string.IsNullOrEmpty(parSection.Title))
      {
        result += this.AddHtmlCode("<h1>", false);
        result += this.AddHtmlCode(parSection.Title, false);
        result += this.AddHtmlCode("</h1>");
      }
      #endregion

      #region Generate Table of Content
      // The list is written only when at least one section qualified for the contents.
      if (parTableOfContent.Count != 0)
      {
        result += this.AddHtmlCode("<ul>");
        foreach (string cur in parTableOfContent)
        {
          result += this.AddHtmlCode(cur);
        }
        result += this.AddHtmlCode("</ul>");
      }
      #endregion

      bool subSectionInTable = false;

      #region Generate Table
      // Only the two table styles wrap the rows in a table. Any other style renders each row as
      // inline text ended by a br tag.
      switch (parSection.SecStyle)
      {
        case ReportSection.SectionStyle.Table:
          result += this.AddHtmlCode("<table border=\"1\" bordercolor=\"black\" width=\"\" bgcolor=\"\">");
          subSectionInTable = true;
          break;
        case ReportSection.SectionStyle.TableWithoutBorder:
          subSectionInTable = true;
          result += this.AddHtmlCode("<table border:none bgcolor=\"\">");
          break;
      }
      #endregion

      #region Generate Rows
      foreach (ReportSectionRow cur in parSection.RowList)
      {
        result += this.GenerateHTMLSectionRow(cur, subSectionInTable);
      }

      // The table is closed after the last row, so subsections are written outside it.
      if (subSectionInTable)
      {
        result += this.AddHtmlCode("</table>");
      }
      #endregion

      #region Sub Sections
      foreach (ReportSection cur in parSection.SubSectionList)
      {
        result += this.GenerateHTMLSection(cur);
      }
      #endregion

      result += this.AddHtmlCode("</BODY>");
      return result;
    }
    /// <summary>
    /// Renders one non-root section and then its subsections recursively, in document order. A
    /// missing title skips only the heading and anchor; rows and subsections are still written.
    /// </summary>
    private string GenerateHTMLSection(ReportSection parSection)
    {
      string result = string.Empty;
      string curLine;
      int depth = 0;

      if (!string.IsNullOrEmpty(parSection.Title))
      {
        #region Prepare
        // HTML defines h1 to h6, so deeper levels are clamped: depth 3 gives h3 and depth 8 gives
        // h6. Direct children of the root have depth 1 and share h1 with the root title.
        depth = (parSection.TableOfContentsDepth > 6) ? 6 : parSection.TableOfContentsDepth;
        #endregion

        #region Title
        curLine = string.Format("<h{0}>", depth.ToString());
        result += this.AddHtmlCode(curLine, false);
        // The anchor name is the prefix assigned during numbering, which is what the contents
        // links point to. An unnumbered section gets an empty name.
        curLine = string.Format("<a name=\"{0}\">", parSection.TitlePreFix);
        result += this.AddHtmlCode(curLine, false);


        curLine = string.Empty;
        // An unnumbered title is written with no leading space.
        if (parSection.TitlePreFix.Length != 0)
        {
          curLine = parSection.TitlePreFix;
          curLine += " ";
        }
        curLine += parSection.Title;
        result += this.AddHtmlCode(curLine, false);

        result += this.AddHtmlCode("</a>", false);
        curLine = string.Format("</h{0}>", depth.ToString());
        result += this.AddHtmlCode(curLine, false);
        #endregion
      }


      bool secInTable = false;
      // The table choice follows this section's own style, not its parent's.
      switch (parSection.SecStyle)
      {
        case ReportSection.SectionStyle.Table:
          result += this.AddHtmlCode("<table border=\"1\" bordercolor=\"black\" width=\"\" bgcolor=\"\">");
          secInTable = true;
          break;
        case ReportSection.SectionStyle.TableWithoutBorder:
          secInTable = true;
          result += this.AddHtmlCode("<table border:none bgcolor=\"\">");
          break;
      }


      foreach (ReportSectionRow cur in parSection.RowList)
      {
        result += this.GenerateHTMLSectionRow(cur, secInTable);

      }


      if (secInTable)
      {
        result += this.AddHtmlCode("</table>");
      }

      // The spacer comes after this section's rows and before its subsections.
      if (parSection.EmptyLineAfterSection)
      {
        result += this.AddHtmlCode("<br />");
      }

      foreach (ReportSection cur in parSection.SubSectionList)
      {
        result += this.GenerateHTMLSection(cur);
      }

      return result;
    }
    /// <summary>
    /// In table mode a row becomes one tr with a cell for each entry; otherwise its entries are
    /// joined and closed with a br tag. The row's own tags carry no newline, but each entry adds
    /// one.
    /// </summary>
    private string GenerateHTMLSectionRow(ReportSectionRow parRow, bool parTable)
    {
      string result = string.Empty;

      if (parTable) result += this.AddHtmlCode("<tr>", false);

      foreach (ReportSectionRowEntry cur in parRow.RowEntryList)
      {
        result += this.GenerateHTMLSectionRow(cur, parTable);
      }

      if (parTable)
      {
        result += this.AddHtmlCode("</tr>", false);
      }
      else
      {
        result += this.AddHtmlCode("<br />", false);
      }



      AddHtmlCode(string.Empty);
      return result;
    }
    /// <summary>
    /// Empty or null text becomes &amp;nbsp;, so the entry, and in table mode its cell, always has
    /// content. The text is inserted as given, wrapped in bold tags when IsBold() returns true.
    /// </summary>
    private string GenerateHTMLSectionRow(ReportSectionRowEntry parEntry, bool parTable)
    {
      string result = string.Empty;

      if (parTable) result += this.AddHtmlCode("<td>", false);

      if (parEntry.IsBold()) result += this.AddHtmlCode("<b>", false);

      result += (!string.IsNullOrEmpty(parEntry.Text)) ? parEntry.Text : "&nbsp;";

      if (parEntry.IsBold()) result += this.AddHtmlCode("</b>", false);

      if (parTable) result += this.AddHtmlCode("</td>", false);

      result += this.AddHtmlCode(string.Empty);
      return result;
    }
  }
  #endregion
}
