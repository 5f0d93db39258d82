/*
 * Renders one pole's struts into a MigraDoc document as a landscape table section and keeps the
 * same rows as comma-separated text. BuildReport first collects a reporting summary for each
 * "Sidewalk" guy/brace under the pole's anchors and drops any that merge with a summary already
 * collected. It then writes a header row and one row per strut giving height, orientation,
 * allowable load and applied load. Load figures come from the PoleLoadInfo that is current in
 * PPLMain when BuildReport runs, not from anything stored at construction.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Fields;

using PPL_Lib;
using PPL_Lib.ReportItems;

namespace StrutSummary
{
    internal class StrutSummary
    {
        private PPLMain cPPLMain = null;
        private PPLPole cPole = null;
        private LoadAnalysisConstants cLAC = null;
        private string cFileName = string.Empty;
        /// <summary>
        /// Replaced at the start of each BuildReport table fill. It holds the header line and then
        /// one line per strut, with fields separated by commas and lines ended by "\n".
        /// </summary>
        private StringBuilder cClipboardText = new StringBuilder();
        public string ClipboardText { get { return cClipboardText.ToString(); } }

        public StrutSummary(PPLPole pPole, LoadAnalysisConstants pLAC, string pFileName, PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
            cPole = pPole;
            cLAC = pLAC;
            cFileName = pFileName;
        }

        public void BuildReport(Document pDocument)
        {
            // The section returned by the standard header call receives the rule paragraph and the
            // table, and its orientation is switched to landscape after the header is built.
            Section s = null;

            // add header
            s = cPPLMain.BuildStandardReportHeader(pDocument, "Strut Summary", true);

            // now set it to the desired orientation
            s.PageSetup.Orientation = Orientation.Landscape;

            Paragraph p = null;
            // An otherwise blank paragraph with a 0.025-inch blue top border draws a rule between
            // the header and the table.
            p = s.AddParagraph("\n");
            p.Format.Borders.Top.Color = Colors.Blue;
            p.Format.Borders.Top.Width = new Unit(0.025, UnitType.Inch);

            Table t = s.AddTable();
            t.Style = "Table";
            t.Borders.Color = Colors.Black;
            t.Borders.Width = 0.25;
            t.Borders.Left.Width = 0.25;
            t.Borders.Right.Width = 0.25;
            t.Rows.LeftIndent = 0;

            // There are five columns, one of 1.75 inches and four of 2 inches, 9.75 inches in all.
            // Their order must match the five cells filled in each row below.
            Column c = t.AddColumn(new Unit(1.75, UnitType.Inch));
            c.Format.Alignment = ParagraphAlignment.Center;
            c = t.AddColumn(new Unit(2, UnitType.Inch));
            c.Format.Alignment = ParagraphAlignment.Right;
            c = t.AddColumn(new Unit(2, UnitType.Inch));
            c.Format.Alignment = ParagraphAlignment.Right;
            c = t.AddColumn(new Unit(2, UnitType.Inch));
            c.Format.Alignment = ParagraphAlignment.Right;
            c = t.AddColumn(new Unit(2, UnitType.Inch));
            c.Format.Alignment = ParagraphAlignment.Center;

            PoleLoadInfo pl = cPPLMain.CurrentPoleLoadInfo;
            List<PPLGuyBrace.GuyBraceReportingSummary> gbrs = new List<PPLGuyBrace.GuyBraceReportingSummary>();

            // Only two levels are searched here: anchors directly under the pole, and guy/braces
            // directly under those anchors. HasStruts in Report searches the whole tree instead.
            foreach (PPLElement vAnchor in cPole.Children)
            {
                if (vAnchor is PPLAnchor)
                {
                    foreach (PPLElement g in vAnchor.Children)
                    {
                        if (g is PPLGuyBrace)
                        {
                            if (g.TypeString == "Sidewalk")
                            {
                                PPLGuyBrace vGuyBrace = g as PPLGuyBrace;

                                PPLGuyBrace.GuyBraceReportingSummary vNewGBRS = pl.GetGuyBraceReportingSummary(vGuyBrace);
                                double d = vNewGBRS.GetTotalAppliedStrutLoadLbs(pl);

                                // see if we've already included this one
                                bool vFoundGBRS = false;
                                // A brace is skipped when a summary already in gbrs reports
                                // MergedWithGuy for it. Merged struts therefore appear once, under
                                // the first summary met in child order. The first brace is always
                                // added, because the list starts empty.
                                foreach (PPLGuyBrace.GuyBraceReportingSummary vGBRS in gbrs)
                                {
                                    if (vGBRS.MergedWithGuy(vGuyBrace))
                                    {
                                        vFoundGBRS = true;
                                        break;
                                    }
                                }

                                // if we haven't, add it
                                if (vFoundGBRS == false) gbrs.Add(vNewGBRS);
                            }
                        }
                    }
                }
            }
            // Row counter, so struts are labelled "Strut 1", "Strut 2" and so on in gbrs order.
            int i = 0;

            cClipboardText = new StringBuilder();

            //*** Fill in Bracing Information Analysis Results Table ***
            string vLenUnit = "feet";
            string vLoadUnit = "lbs";
            // Only the unit labels depend on the convention. Each numeric value is converted
            // separately through ReportingUnitsConversion.
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC)
            {
                vLenUnit = "M"; vLoadUnit = "N";
            }

            // HeadingFormat makes MigraDoc repeat this row at the top of each page when the table
            // breaks across pages.
            Row r = t.AddRow(); r.HeadingFormat = true;
            r.Format.Alignment = ParagraphAlignment.Center;
            r.Format.Font.Bold = true; r.Format.Font.Size = 15;
            r.Shading.Color = new Color(204, 255, 255);
            r.Cells[0].AddParagraph("Strut Number"); r.Cells[0].Format.Font.Bold = true; r.Cells[0].Format.Font.Italic = true; r.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            cClipboardText.Append("Strut Number,");
            r.Shading.Color = new Color(204, 255, 255);
            r.Cells[1].AddParagraph("Height (" + vLenUnit + ")"); r.Cells[1].Format.Alignment = ParagraphAlignment.Center;
            cClipboardText.Append("Height (" + vLenUnit +"),");
            r.Shading.Color = new Color(204, 255, 255);
            r.Cells[2].AddParagraph("Orientation (deg)"); r.Cells[2].Format.Alignment = ParagraphAlignment.Center;
            cClipboardText.Append("Orientation (deg),");
            r.Cells[3].AddParagraph("Allowable Load (" + vLoadUnit + ")"); r.Cells[3].Format.Alignment = ParagraphAlignment.Center;
            cClipboardText.Append("Allowable Load ("+ vLoadUnit +"),");
            r.Cells[4].AddParagraph("Applied Load (" + vLoadUnit + ")"); r.Cells[4].Format.Alignment = ParagraphAlignment.Center;
            cClipboardText.Append("Applied Load (" + vLoadUnit + ")\n");

            double vGuyAngle;
            // Each collected summary gets one row, and an empty gbrs leaves only the header row.
            foreach (PPLGuyBrace.GuyBraceReportingSummary gbr in gbrs)
            {
                i++;
                vGuyAngle = gbr.cGuyAngle;

                r = t.AddRow();
                r.Format.Alignment = ParagraphAlignment.Left;
                r.Format.Font.Size = 14;
                string s1 = "Strut " + i; r.Cells[0].AddParagraph(s1); r.Cells[0].Format.Font.Bold = true; r.Cells[0].Format.Alignment = ParagraphAlignment.Left;
                cClipboardText.Append(s1 + ",");
                // Strut height minus the pole's setting depth is divided by 12, so both are
                // treated as inches. For example, 300 in less 72 in is 228, and 228 / 12 gives
                // 19.00 feet before FeetOrMeters is applied.
                double d1 = ReportingUnitsConversion.FeetOrMeters((gbr.cGuyBrace.GetValueDouble("StrutHeightInInches") - cPole.SettingDepth) / 12.0);
                s1 = d1.ToString("0.00"); r.Cells[1].AddParagraph(s1); r.Cells[1].Format.Alignment = ParagraphAlignment.Left;
                cClipboardText.Append(s1 + ",");
                // cGuyAngle is converted from radians to degrees; for example, π/4 gives 45.00.
                double d2 = vGuyAngle * 180.0 / Math.PI;
                s1 = d2.ToString("0.00"); r.Cells[2].AddParagraph(s1); r.Cells[2].Format.Alignment = ParagraphAlignment.Left;
                cClipboardText.Append(s1 + ",");
                double d3 = ReportingUnitsConversion.PoundsOrNewtons(gbr.cAllowableStrutLoadLbs);
                s1 = d3.ToString("0.0"); r.Cells[3].AddParagraph(s1); r.Cells[3].Format.Alignment = ParagraphAlignment.Center;
                cClipboardText.Append(s1 + ",");
                // The applied load is recomputed from pl for each row. Loads print with one
                // decimal place, while heights and angles print with two.
                s1 = ReportingUnitsConversion.PoundsOrNewtons(gbr.GetTotalAppliedStrutLoadLbs(pl)).ToString("0.0");
                r.Cells[4].AddParagraph(s1); r.Cells[4].Format.Alignment = ParagraphAlignment.Center;
                cClipboardText.Append(s1 + "\n");
            }
        }
    }
}
