/*
 * Module tasks numbered 0–17, in groups of Calc, Report and Fig per module. Energy has only Calc
 * and Report, and ReportExport closes the list at 17.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum TaskName
    {
        DTMCalc
        , DTMReport
        , DTMFig
        , ObjectsCalc
        , ObjectsReport
        , ObjectsFig
        , WindFieldCalc
        , WindFieldReport
        , WindFieldFig
        , ResultsCalc
        , ResultsReport
        , ResultsFig
        , WindResourcesCalc
        , WindResourcesReport
        , WindResourcesFig
        , EnergyCalc
        , EnergyReport
        , ReportExport
    }
}
