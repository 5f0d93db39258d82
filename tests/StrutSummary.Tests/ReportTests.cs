/*
 * Checks the Strut Summary report against poles built in memory, with the load results and
 * guy-brace summaries set by hand on the PoleLoadInfo. xUnit makes a new instance of the class for
 * each test, so each test starts with fresh fields. The helpers build the report in the order
 * CreateReport, then AddPole for each pole, then GetReport. The tests cover when the report
 * applies, the table layout and values, metric conversion, and the not-ready and reset paths.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

using OCalcProReporting;
using PPL_Lib;
using Xunit;

namespace StrutSummary.Tests
{
    public class ReportTests
    {
        private PPLMain cPPLMain = new PPLMain { CurrentPoleLoadInfo = new PoleLoadInfo(), LoadedPolePath = "/poles/P1.pplx" };
        private Report cReport = new Report();

        /// <summary>
        /// Writes the applied load into the current PoleLoadInfo, so CurrentPoleLoadInfo must not
        /// be null when this runs.
        /// </summary>
        private PPLGuyBrace AddBrace(PPLElement pAnchor, string pType, double pHeightInches, double pAppliedLbs)
        {
            PPLGuyBrace vBrace = new PPLGuyBrace { TypeString = pType };
            vBrace.SetValue("StrutHeightInInches", pHeightInches);
            cPPLMain.CurrentPoleLoadInfo.cAppliedStrutLoadsLbs[vBrace] = pAppliedLbs;
            pAnchor.Children.Add(vBrace);
            return vBrace;
        }

        /// <summary>
        /// A and B are merged into one summary and C has its own, which gives two table rows. The
        /// guy's 999 lbs is in no summary and must not show up.
        /// </summary>
        private PPLPole StrutPole()
        {
            PPLPole vPole = new PPLPole { SettingDepth = 60 };
            PPLAnchor vAnchor = new PPLAnchor();
            vPole.Children.Add(vAnchor);
            PPLGuyBrace vA = AddBrace(vAnchor, "Sidewalk", 300, 100);
            PPLGuyBrace vB = AddBrace(vAnchor, "Sidewalk", 300, 50);
            PPLGuyBrace vC = AddBrace(vAnchor, "Sidewalk", 420, 70);
            AddBrace(vAnchor, "Guy", 500, 999);
            cPPLMain.CurrentPoleLoadInfo.cGuyBraceReportingSummaries.Add(new PPLGuyBrace.GuyBraceReportingSummary(Math.PI / 2, 2000, vA, vB));
            cPPLMain.CurrentPoleLoadInfo.cGuyBraceReportingSummaries.Add(new PPLGuyBrace.GuyBraceReportingSummary(Math.PI, 1000, vC));
            return vPole;
        }

        private Document RunReport(params PPLPole[] pPoles)
        {
            cReport.CreateReport(cPPLMain, new List<FileInfo>());
            foreach (PPLPole vPole in pPoles)
            {
                cReport.AddPole(vPole, "P");
            }
            return cReport.GetReport();
        }

        /// <summary>
        /// Assumes each cell starts with a paragraph whose first element is plain text. Any other
        /// layout makes a cast throw InvalidCastException.
        /// </summary>
        private static string[] RowText(Table pTable, int pRow)
        {
            string[] vTexts = new string[5];
            for (int i = 0; i < 5; i++)
            {
                vTexts[i] = ((Text)((Paragraph)pTable.Rows[pRow].Cells[i].Elements[0]).Elements[0]).Content;
            }
            return vTexts;
        }

        [Fact]
        public void IsApplicableNeedsASidewalkStrutAndNoFilterOrMultipole()
        {
            PPLPole vPole = StrutPole();
            PPLPole vGuyedPole = new PPLPole();
            vGuyedPole.Children.Add(new PPLAnchor());
            AddBrace(vGuyedPole.Children[0], "Guy", 300, 0);
            Assert.True(cReport.IsApplicable(cPPLMain, vPole));
            Assert.False(cReport.IsApplicable(cPPLMain, vGuyedPole));
            Assert.True(cReport.IsApplicableForType(default(PPLMain.POLE_TYPE)));
            // Only the type changes here, so the false result comes from the multipole-or-lattice
            // check. The type is cleared again before the filter is tested.
            vPole.TypeString = "Lattice";
            Assert.False(cReport.IsApplicable(cPPLMain, vPole));
            vPole.TypeString = string.Empty;
            cReport.Filtered = true;
            Assert.False(cReport.IsApplicable(cPPLMain, vPole));
            Assert.False(cReport.IsApplicableForType(default(PPLMain.POLE_TYPE)));
        }

        [Fact]
        public void BuildsOneLandscapeTableWithARowPerStrut()
        {
            // An anchor with no braces adds no rows, and both poles go into the single section.
            PPLPole vBarePole = new PPLPole();
            vBarePole.Children.Add(new PPLAnchor());
            Document vDocument = RunReport(StrutPole(), vBarePole);
            Assert.Single(vDocument.Sections);
            Section vSection = vDocument.Sections[0];
            Assert.Equal(Orientation.Landscape, vSection.PageSetup.Orientation);
            Assert.Equal("Strut Summary", ((Text)((Paragraph)vSection.Elements[0]).Elements[0]).Content);
            Table vTable = (Table)vSection.Elements[2];
            Assert.Equal(3, vTable.Rows.Count);
            Assert.Equal(new[] { "Strut Number", "Height (feet)", "Orientation (deg)", "Allowable Load (lbs)", "Applied Load (lbs)" }, RowText(vTable, 0));
            // 20.00 matches (300 − 60) / 12, the strut height above the 60-inch setting depth in
            // feet. 90.00 is π/2 in degrees, and 150.0 is 100 + 50 from the two merged struts.
            Assert.Equal(new[] { "Strut 1", "20.00", "90.00", "2000.0", "150.0" }, RowText(vTable, 1));
            Assert.Equal(new[] { "Strut 2", "30.00", "180.00", "1000.0", "70.0" }, RowText(vTable, 2));
        }

        [Fact]
        public void MetricUnitsConvertHeadingsAndValues()
        {
            // The convention is static and outlives this test, so it is saved here and restored in
            // the finally block.
            PPLGridModel.Attribute.UNITS_CONVENTION vConvention = PPLGridModel.Attribute.UnitsConvention;
            PPLGridModel.Attribute.UnitsConvention = PPLGridModel.Attribute.UNITS_CONVENTION.METRIC;
            try
            {
                Table vTable = (Table)RunReport(StrutPole()).Sections[0].Elements[2];
                Assert.Equal(new[] { "Strut Number", "Height (M)", "Orientation (deg)", "Allowable Load (N)", "Applied Load (N)" }, RowText(vTable, 0));
                // 20 ft × 0.3048 = 6.096 shows as 6.10, and 2000 lbs × 4.4482 ≈ 8896.4 N. The
                // angle stays in degrees.
                Assert.Equal(new[] { "Strut 1", "6.10", "90.00", "8896.4", "667.2" }, RowText(vTable, 1));
            }
            finally
            {
                PPLGridModel.Attribute.UnitsConvention = vConvention;
            }
        }

        [Fact]
        public void NotReadyOrResetReportsNothing()
        {
            // The pole is built before the load info is cleared, because AddBrace writes into it.
            PPLPole vPole = StrutPole();
            cPPLMain.CurrentPoleLoadInfo = null;
            TextWriter vConsole = Console.Out;
            StringWriter vOut = new StringWriter();
            // The stub message box writes caption and message to the console, so output is
            // captured to check the not-ready text.
            Console.SetOut(vOut);
            try
            {
                Assert.Empty(RunReport(vPole).Sections);
            }
            finally
            {
                Console.SetOut(vConsole);
            }
            Assert.Equal("Not Ready: Pole not loaded or not computed.", vOut.ToString().Trim());
            Assert.Throws<NotImplementedException>(() => cReport.ShowReport(cPPLMain, vPole));
            cReport.Reset();
            Assert.Null(cReport.GetReport());
        }
    }
}
