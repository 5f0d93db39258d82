/*
 * Builds a sample pole in memory with two anchors, three sidewalk struts and one guy, and sets its
 * load results by hand. It runs the Strut Summary report on that pole and saves the rendered PDF
 * to the path given as the first argument. A second argument of "metric" switches the shared units
 * setting before anything is built.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MigraDocCore.Rendering;

using OCalcProReporting;
using PPL_Lib;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] pArgs)
        {
            if (pArgs.Length > 1 && pArgs[1] == "metric")
            {
                // The setting is static and is read each time a value is converted, so it has to
                // be set before the report is built.
                PPLGridModel.Attribute.UnitsConvention = PPLGridModel.Attribute.UNITS_CONVENTION.METRIC;
            }

            PPLPole vPole = new PPLPole { SettingDepth = 72 };
            PPLAnchor vAnchor = new PPLAnchor();
            PPLAnchor vOtherAnchor = new PPLAnchor();
            vPole.Children.Add(vAnchor);
            vPole.Children.Add(vOtherAnchor);
            PoleLoadInfo vLoadInfo = new PoleLoadInfo();
            PPLGuyBrace[] vStruts = new PPLGuyBrace[3];
            for (int i = 0; i < vStruts.Length; i++)
            {
                vStruts[i] = new PPLGuyBrace { TypeString = "Sidewalk" };
                vStruts[i].SetValue("StrutHeightInInches", 300 + 60 * i);
                // Loads are keyed by the brace object, and a summary sums the entry of each strut
                // it merges, so every merged strut needs one here.
                vLoadInfo.cAppliedStrutLoadsLbs[vStruts[i]] = 850 + 100 * i;
                (i == 2 ? vOtherAnchor : vAnchor).Children.Add(vStruts[i]);
            }
            vAnchor.Children.Add(new PPLGuyBrace { TypeString = "Guy" });
            // Struts 0 and 1 share this summary, so its applied load is 850 + 950 = 1800 lbs
            // against 4000 allowed.
            vLoadInfo.cGuyBraceReportingSummaries.Add(new PPLGuyBrace.GuyBraceReportingSummary(Math.PI / 4, 4000, vStruts[0], vStruts[1]));
            vLoadInfo.cGuyBraceReportingSummaries.Add(new PPLGuyBrace.GuyBraceReportingSummary(Math.PI, 3500, vStruts[2]));

            PPLMain vPPLMain = new PPLMain { CurrentPoleLoadInfo = vLoadInfo, LoadedPolePath = "/poles/Pole 17.pplx" };
            Report vReport = new Report();
            if (vReport.IsApplicable(vPPLMain, vPole) == false)
            {
                Console.WriteLine(vReport.Name + " does not apply to this pole.");
                return;
            }
            vReport.CreateReport(vPPLMain, new List<FileInfo>());
            vReport.AddPole(vPole, "Pole 17");

            // The true argument selects Unicode text encoding.
            PdfDocumentRenderer vRenderer = new PdfDocumentRenderer(true);
            vRenderer.Document = vReport.GetReport();
            vRenderer.RenderDocument();
            vRenderer.PdfDocument.Save(pArgs[0]);
            vReport.Reset();
            Console.WriteLine(Path.GetFullPath(pArgs[0]));
        }
    }
}
