/*
 * Holds one FMEA failure mode row for list and selection views. It carries the IT component type,
 * CI type, failure mode, effects, hazard, reasons, prevention and detection values with their
 * display texts, plus two lists of TroubleITComp and a list of FMEAReason. It implements
 * ISelectMultipleSelect by routing IsSelected to xIsChecked, so a multi-select view and code
 * reading xIsChecked see one shared flag. The constructor creates the three lists empty.
 */
using Newtonsoft.Json;
using IxsaVik.Core;
using System.Collections.Generic;
using IxsaVik.Entity;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// FMEA 分析
    /// </summary>
    public class FailureModel : ISelectMultipleSelect
    {
        /// <summary>
        /// All three lists start empty so callers can add to them at once; xITCompTypeInfo is not
        /// created here and stays null until assigned.
        /// </summary>
        public FailureModel()
        {
            xITComps = new List<TroubleITComp>();
            xITComps1 = new List<TroubleITComp>();
            xReasons = new List<FMEAReason>();
        }
        public int xKMSCount { get; set; }
        public int xAccoreCount { get; set; }
        /// <summary>
        /// Starts unchecked; this field is the storage behind IsSelected.
        /// </summary>
        public bool xIsChecked { get; set; } = false;
        public string xPid { get; set; }
        public string xGuid { get; set; }

       

        public string xITCompType { get; set; }
        public string xITCompTypeImgUrl { get; set; }
        public string xITCompTypeText { get; set; }
        /// <summary>
        /// The full component definition, next to the plain key, image URL and text fields for the
        /// same type.
        /// </summary>
        public ITCompDef xITCompTypeInfo { get; set; }
        public string xCIType { get; set; }
        public string xCITypeText { get; set; }
        public string xFailureMode { get; set; }
        public string xEffects { get; set; }
        public string xHazardDegree { get; set; }
        public string xPossibleReason { get; set; }
        public string xPossibleReasonText { get; set; }
        public string xHappenProbability { get; set; }
        public string xPreventionMethod { get; set; }
        public string xPreventionMethodText { get; set; }
        public string xDetection { get; set; }
        public string xRPN { get; set; }
        public int xOrder { get; set; }
        public string xDescr { get; set; }
        public string xServiceId { get; set; }
        public string xServiceText { get; set; }
        public string xPathOfSModel { get; set; }
        public string xPathOfSModelText { get; set; }
        public string xCompIds { get; set; }
        public string xCIIds { get; set; }
        public string xRisk { get; set; }
        public string xRiskText { get; set; }
        public string xLevel { get; set; }
        public string xLevelText { get; set; }
        public string xCIIds1 { get; set; }
        /// <summary>
        /// xITComps and xITComps1 are separate lists; each TroubleITComp in them carries its own
        /// list of CIReportObject.
        /// </summary>
        public List<TroubleITComp> xITComps { get; set; }
        public List<TroubleITComp> xITComps1 { get; set; }
        public bool isOwn { get; set; }
        public List<FMEAReason> xReasons { get; set; }
        public string xType { get; set; }
        public string xSubCount { get; set; }

        /// <summary>
        /// Reads and writes xIsChecked directly, so setting either one changes both.
        /// </summary>
        public bool IsSelected { get => xIsChecked; set => xIsChecked = value; }
    }
}
