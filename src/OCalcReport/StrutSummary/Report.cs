/*
 * Adds a strut summary to a report package. For each pole the host calls IsApplicable, and it
 * calls CreateReport once to start an empty MigraDoc document. Each AddPole call hands a pole that
 * has struts to StrutSummary, which appends that pole's section to the shared document, and
 * GetReport returns the result. Reset clears both fields, so CreateReport must run again before
 * the next package. A strut is any PPLGuyBrace whose TypeString is "Sidewalk".
 */
using System;
using System.Collections.Generic;
using System.IO;

using MigraDocCore.DocumentObjectModel;

using PPL_Lib;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        /// <summary>
        /// Shared by every AddPole call, each of which appends to it; it is null before
        /// CreateReport and after Reset.
        /// </summary>
        private Document cDocument = null;
        private PPLMain cPPLMain = null;

        /// <summary>
        /// Because the type is PartOfAPackage, ShowReport throws, and output is reached only
        /// through GetReport.
        /// </summary>
        public override REPORT_TYPE Type { get { return REPORT_TYPE.PartOfAPackage; } }
        public override string Name { get { return "Strut Summary"; } }
        public override string Description { get { return "Strut Summary Report"; } }
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Filtered reports and multipole or lattice structures are rejected first; otherwise the
        /// report applies only when HasStruts finds a strut somewhere under the pole.
        /// </summary>
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (Filtered == true) return false;
            if (IsMultipoleOrLatticeStructure(pPole) == true) return false;
            return HasStruts(pPole);
        }

        /// <summary>
        /// The pole type is ignored here, so only Filtered decides.
        /// </summary>
        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (this.Filtered == true) return false;

            return true;
        }

        /// <summary>
        /// Depth-first search over the whole element tree. It stops at the first "Sidewalk"
        /// guy/brace it finds, and a null element yields false.
        /// </summary>
        bool HasStruts(PPLElement pElem)
        {
            if (pElem == null) return false;

            if (pElem is PPLGuyBrace)
            {
                if (pElem.TypeString == "Sidewalk")
                {
                    return true;
                }
            }

            foreach (PPLElement vChild in pElem.Children)
            {
                if (HasStruts(vChild) == true) return true;
            }
            return false;
        }

        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;

            cDocument = new Document();
        }

        /// <summary>
        /// CreateReport must run first, since cPPLMain and cDocument are set there. Poles without
        /// struts are skipped silently. Any exception is shown in a message box and not rethrown,
        /// so one failing pole does not abort the package.
        /// </summary>
        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            try
            {
                if (pPole != null && this.cPPLMain.CurrentPoleLoadInfo != null)
                {
                    if (this.HasStruts(pPole) == true)
                    {
                        // get loaded file name
                        string vLoadedFileName = "Not Saved";
                        // An empty path keeps the "Not Saved" label, and a failure inside
                        // GetFileName is swallowed with the same result.
                        if (this.cPPLMain.LoadedPolePath != string.Empty)
                        {
                            try
                            {
                                vLoadedFileName = Path.GetFileName(this.cPPLMain.LoadedPolePath);
                            }
                            catch { }
                        }

                        // The load analysis constants come from the current pole load info, which
                        // is why that info is checked for null above.
                        StrutSummary.StrutSummary vStrutSummary = new StrutSummary.StrutSummary(
                            pPole, this.cPPLMain.CurrentPoleLoadInfo.cLAC, vLoadedFileName, this.cPPLMain);
                        vStrutSummary.BuildReport(this.cDocument);
                    }
                }
                else
                {
                    PPLMessageBox.Show("Pole not loaded or not computed.", "Not Ready");
                }
            }
            catch (Exception vEx)
            {
                PPLMessageBox.Show(vEx, "Error");
            }
        }

        public override Document GetReport()
        {
            return this.cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        // reset for next time
        public override void Reset()
        {
            // Dropping the document here means a later AddPole has nothing to write into until
            // CreateReport builds a new one.
            this.cPPLMain = null;
            this.cDocument = null;
        }
    }
}
