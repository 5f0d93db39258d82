// A plain stand-in for O-Calc Pro's PPL_Lib, the host program's library, which is not rebuilt here.
// It holds only the members that the Strut Summary report calls. The host's structural analysis is
// not done: whoever loads the pole sets its results on the PoleLoadInfo, which hands them back.
using System;
using System.Collections.Generic;
using System.IO;

using MigraDocCore.DocumentObjectModel;

namespace PPL_Lib
{
    public enum REPORT_TYPE { PartOfAPackage }

    public abstract class ReportTemplate
    {
        public bool Filtered { get; set; }
        public abstract REPORT_TYPE Type { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract bool IsApplicable(PPLMain pPPLMain, PPLPole pPole);
        public abstract bool IsApplicableForType(PPLMain.POLE_TYPE pType);
        public abstract void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles);
        public abstract void AddPole(PPLPole pPole, string pPoleName);
        public abstract Document GetReport();
        public abstract void ShowReport(PPLMain pPPLMain, PPLPole pPole);
        public abstract void Reset();

        public bool IsMultipoleOrLatticeStructure(PPLPole pPole)
        {
            return pPole != null && (pPole.TypeString == "Multipole" || pPole.TypeString == "Lattice");
        }
    }

    public class PPLMain
    {
        public enum POLE_TYPE { }

        public PoleLoadInfo CurrentPoleLoadInfo { get; set; }
        public string LoadedPolePath { get; set; } = string.Empty;

        public Section BuildStandardReportHeader(Document pDocument, string pTitle, bool pStandard)
        {
            Section vSection = pDocument.AddSection();
            vSection.AddParagraph(pTitle, "Heading1");
            return vSection;
        }
    }

    public class PPLElement
    {
        private Dictionary<string, double> cValues = new Dictionary<string, double>();

        public string TypeString { get; set; } = string.Empty;
        public List<PPLElement> Children { get; } = new List<PPLElement>();

        public void SetValue(string pName, double pValue)
        {
            cValues[pName] = pValue;
        }

        public double GetValueDouble(string pName)
        {
            return cValues[pName];
        }
    }

    public class PPLPole : PPLElement
    {
        public double SettingDepth { get; set; }
    }

    public class PPLAnchor : PPLElement
    {
    }

    public class PPLGuyBrace : PPLElement
    {
        public class GuyBraceReportingSummary
        {
            public PPLGuyBrace cGuyBrace;
            public double cGuyAngle;
            public double cAllowableStrutLoadLbs;
            private List<PPLGuyBrace> cMergedGuyBraces;

            public GuyBraceReportingSummary(double pGuyAngle, double pAllowableStrutLoadLbs, params PPLGuyBrace[] pGuyBraces)
            {
                cGuyBrace = pGuyBraces[0];
                cGuyAngle = pGuyAngle;
                cAllowableStrutLoadLbs = pAllowableStrutLoadLbs;
                cMergedGuyBraces = new List<PPLGuyBrace>(pGuyBraces);
            }

            public bool MergedWithGuy(PPLGuyBrace pGuyBrace)
            {
                return cMergedGuyBraces.Contains(pGuyBrace);
            }

            public double GetTotalAppliedStrutLoadLbs(PoleLoadInfo pPoleLoadInfo)
            {
                double vTotal = 0;
                foreach (PPLGuyBrace vGuyBrace in cMergedGuyBraces)
                {
                    vTotal += pPoleLoadInfo.cAppliedStrutLoadsLbs[vGuyBrace];
                }
                return vTotal;
            }
        }
    }

    public class LoadAnalysisConstants
    {
    }

    public class PoleLoadInfo
    {
        public LoadAnalysisConstants cLAC = new LoadAnalysisConstants();
        public List<PPLGuyBrace.GuyBraceReportingSummary> cGuyBraceReportingSummaries = new List<PPLGuyBrace.GuyBraceReportingSummary>();
        public Dictionary<PPLGuyBrace, double> cAppliedStrutLoadsLbs = new Dictionary<PPLGuyBrace, double>();

        public PPLGuyBrace.GuyBraceReportingSummary GetGuyBraceReportingSummary(PPLGuyBrace pGuyBrace)
        {
            return cGuyBraceReportingSummaries.Find(vSummary => vSummary.MergedWithGuy(pGuyBrace));
        }
    }

    public static class PPLMessageBox
    {
        public static void Show(string pMessage, string pCaption)
        {
            Console.WriteLine(pCaption + ": " + pMessage);
        }

        public static void Show(Exception pException, string pCaption)
        {
            Show(pException.Message, pCaption);
        }
    }

    public class PPLGridModel
    {
        public class Attribute
        {
            public enum UNITS_CONVENTION { IMPERIAL, METRIC }

            public static UNITS_CONVENTION UnitsConvention { get; set; }
        }
    }
}

namespace PPL_Lib.ReportItems
{
    public static class ReportingUnitsConversion
    {
        private static bool IsMetric
        {
            get { return PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC; }
        }

        public static double FeetOrMeters(double pFeet)
        {
            return IsMetric == true ? pFeet * 0.3048 : pFeet;
        }

        public static double PoundsOrNewtons(double pPounds)
        {
            return IsMetric == true ? pPounds * 4.4482216152605 : pPounds;
        }
    }
}
