/*
 * Checks two tools. Zipper packs two file lists under a password into one archive and restores
 * both on unzip. ReportGeneratorHTML turns a tree of ReportSection objects into HTML with numbered
 * headings, a table of contents and tables.
 */
using System;
using System.IO;
using Syrovio.Tools.Report;
using Syrovio.Tools.Zip;

namespace Syrovio.Tools.Tests
{
    public class ZipReportTests
    {
        [Fact]
        public void ZipperRestoresPlainAndEncryptedFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // out lies inside dir, so the finally block removes the unzipped files too.
            string outDir = Path.Combine(dir, "out") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "plain.txt"), "plain text");
                File.WriteAllText(Path.Combine(dir, "config.xml"), "<secret level=\"7\"/>");
                string zip = Path.Combine(dir, "backup.zip");
                new Zipper(zip, "pw").Zip(new[] { Path.Combine(dir, "plain.txt") }, new[] { Path.Combine(dir, "config.xml") });

                // A second Zipper with the same password restores both files by name into out.
                new Zipper(zip, "pw").Unzip(outDir);

                Assert.Equal("plain text", File.ReadAllText(Path.Combine(outDir, "plain.txt")));
                Assert.Equal("<secret level=\"7\"/>", File.ReadAllText(Path.Combine(outDir, "config.xml")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HtmlReportNumbersContentsAndBuildsTables()
        {
            ReportSection root = new ReportSection { Title = "Report" };
            ReportSection first = new ReportSection(true) { Title = "Device", TableOfContents = true };
            ReportSectionRow row = new ReportSectionRow();
            row.AddText("Name", true);
            // A null text becomes &nbsp;, so the cell is not left empty.
            row.AddText(null);
            first.AddRow(row);
            first.AddSubSection(new ReportSection { Title = "Details", TableOfContents = true });
            root.AddSubSection(first);
            // Notes sets TitleWithNumber but not TableOfContents, so its heading gets number 2
            // while the contents list has no entry for it.
            root.AddSubSection(new ReportSection { Title = "Notes", TitleWithNumber = true });

            string html = new ReportGeneratorHTML().GenerateHTML(root);

            // Numbers follow position in the tree, so Device is 1 and its sub-section Details is
            // 1.1, and each number also serves as the anchor name.
            Assert.Contains("<li><a href=\"#1\">1 Device</a></li>", html);
            Assert.Contains("<li><a href=\"#1.1\">1.1 Details</a></li>", html);
            Assert.DoesNotContain("href=\"#2\"", html);
            Assert.Contains("<h1><a name=\"2\">2 Notes</a></h1>", html);
            Assert.Contains("<tr><td><b>Name</b></td>", html);
            Assert.Contains("<td>&nbsp;</td>", html);
        }

        [Fact]
        public void HtmlReportLeavesOutHeadingsOfUntitledSections()
        {
            ReportSection root = new ReportSection { Title = null };
            // With no titles anywhere, no h1 is written, yet the document is still closed.
            root.AddSubSection(new ReportSection { Title = null });

            string html = new ReportGeneratorHTML().GenerateHTML(root);

            Assert.DoesNotContain("<h1>", html);
            Assert.Contains("</BODY>", html);
        }
    }
}
