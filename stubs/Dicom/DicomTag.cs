// Stand-in for fo-dicom's Dicom.DicomTag: only the tags Braledor.Util uses (plus the pixel module
// tags DicomPixelData writes), each with its group, element and VR from the DICOM data dictionary (PS3.6).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Dicom
{
    /// <summary>
    /// fo-dicom's DicomTag compares by group and element, but this class keeps reference equality.
    /// DicomDataset here indexes by Key, so its lookups still match by number.
    /// </summary>
    public sealed class DicomTag
    {
        public ushort Group { get; }
        public ushort Element { get; }
        /// <summary>
        /// VR and Keyword live on the tag in this stub. fo-dicom's DicomTag has neither and finds
        /// them through its dictionary entry.
        /// </summary>
        public string VR { get; }
        public string Keyword { get; private set; }

        internal uint Key => (uint)Group << 16 | Element;

        public DicomTag(ushort group, ushort element, string vr = "UN")
        {
            Group = group;
            Element = element;
            VR = vr;
        }

        public override string ToString() => $"({Group:X4},{Element:X4})";

        private static readonly Dictionary<string, DicomTag> byKeyword = new Dictionary<string, DicomTag>();
        private static readonly Dictionary<uint, DicomTag> byKey = new Dictionary<uint, DicomTag>();

        static DicomTag()
        {
            foreach (FieldInfo field in typeof(DicomTag).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var tag = (DicomTag)field.GetValue(null);
                tag.Keyword = field.Name;
                byKeyword[field.Name] = tag;
                byKey[tag.Key] = tag;
            }
        }

        // A keyword ("PatientID") or eight hex digits ("00100020").
        public static DicomTag Parse(string s)
        {
            // Only a listed keyword or bare hex digits are read here, so "(0010,0020)" throws
            // FormatException from uint.Parse. fo-dicom's Parse also reads that form and
            // "0010,0020".
            if (byKeyword.TryGetValue(s, out DicomTag tag)) return tag;
            uint key = uint.Parse(s, NumberStyles.HexNumber);
            // A hex key not listed here gets VR UN and a null Keyword, while fo-dicom finds the VR
            // of any standard tag in its full dictionary.
            return byKey.TryGetValue(key, out tag) ? tag : new DicomTag((ushort)(key >> 16), (ushort)key);
        }

        public static readonly DicomTag SpecificCharacterSet = new DicomTag(0x0008, 0x0005, "CS");
        public static readonly DicomTag SOPClassUID = new DicomTag(0x0008, 0x0016, "UI");
        public static readonly DicomTag SOPInstanceUID = new DicomTag(0x0008, 0x0018, "UI");
        public static readonly DicomTag StudyDate = new DicomTag(0x0008, 0x0020, "DA");
        public static readonly DicomTag ContentDate = new DicomTag(0x0008, 0x0023, "DA");
        public static readonly DicomTag StudyTime = new DicomTag(0x0008, 0x0030, "TM");
        public static readonly DicomTag ContentTime = new DicomTag(0x0008, 0x0033, "TM");
        public static readonly DicomTag AccessionNumber = new DicomTag(0x0008, 0x0050, "SH");
        public static readonly DicomTag Modality = new DicomTag(0x0008, 0x0060, "CS");
        public static readonly DicomTag ConversionType = new DicomTag(0x0008, 0x0064, "CS");
        public static readonly DicomTag Manufacturer = new DicomTag(0x0008, 0x0070, "LO");
        public static readonly DicomTag InstitutionName = new DicomTag(0x0008, 0x0080, "LO");
        public static readonly DicomTag ReferringPhysicianName = new DicomTag(0x0008, 0x0090, "PN");
        public static readonly DicomTag StudyDescription = new DicomTag(0x0008, 0x1030, "LO");
        public static readonly DicomTag ProcedureCodeSequence = new DicomTag(0x0008, 0x1032, "SQ");
        public static readonly DicomTag PerformingPhysicianName = new DicomTag(0x0008, 0x1050, "PN");
        public static readonly DicomTag AdmittingDiagnosesDescription = new DicomTag(0x0008, 0x1080, "LO");
        public static readonly DicomTag ReferencedStudySequence = new DicomTag(0x0008, 0x1110, "SQ");
        public static readonly DicomTag PatientName = new DicomTag(0x0010, 0x0010, "PN");
        public static readonly DicomTag PatientID = new DicomTag(0x0010, 0x0020, "LO");
        public static readonly DicomTag IssuerOfPatientID = new DicomTag(0x0010, 0x0021, "LO");
        public static readonly DicomTag PatientBirthDate = new DicomTag(0x0010, 0x0030, "DA");
        public static readonly DicomTag PatientSex = new DicomTag(0x0010, 0x0040, "CS");
        public static readonly DicomTag OtherPatientIDs = new DicomTag(0x0010, 0x1000, "LO");
        public static readonly DicomTag PatientAge = new DicomTag(0x0010, 0x1010, "AS");
        public static readonly DicomTag PatientSize = new DicomTag(0x0010, 0x1020, "DS");
        public static readonly DicomTag PatientWeight = new DicomTag(0x0010, 0x1030, "DS");
        public static readonly DicomTag MedicalAlerts = new DicomTag(0x0010, 0x2000, "LO");
        public static readonly DicomTag Allergies = new DicomTag(0x0010, 0x2110, "LO");
        public static readonly DicomTag PatientTelecomInformation = new DicomTag(0x0010, 0x2155, "LT");
        public static readonly DicomTag PregnancyStatus = new DicomTag(0x0010, 0x21C0, "US");
        public static readonly DicomTag AnatomicalOrientationType = new DicomTag(0x0010, 0x2210, "CS");
        public static readonly DicomTag PatientComments = new DicomTag(0x0010, 0x4000, "LT");
        public static readonly DicomTag StudyInstanceUID = new DicomTag(0x0020, 0x000D, "UI");
        public static readonly DicomTag SeriesInstanceUID = new DicomTag(0x0020, 0x000E, "UI");
        public static readonly DicomTag StudyID = new DicomTag(0x0020, 0x0010, "SH");
        public static readonly DicomTag SeriesNumber = new DicomTag(0x0020, 0x0011, "IS");
        public static readonly DicomTag InstanceNumber = new DicomTag(0x0020, 0x0013, "IS");
        public static readonly DicomTag SamplesPerPixel = new DicomTag(0x0028, 0x0002, "US");
        public static readonly DicomTag PhotometricInterpretation = new DicomTag(0x0028, 0x0004, "CS");
        public static readonly DicomTag PlanarConfiguration = new DicomTag(0x0028, 0x0006, "US");
        public static readonly DicomTag NumberOfFrames = new DicomTag(0x0028, 0x0008, "IS");
        public static readonly DicomTag Rows = new DicomTag(0x0028, 0x0010, "US");
        public static readonly DicomTag Columns = new DicomTag(0x0028, 0x0011, "US");
        public static readonly DicomTag BitsAllocated = new DicomTag(0x0028, 0x0100, "US");
        public static readonly DicomTag BitsStored = new DicomTag(0x0028, 0x0101, "US");
        public static readonly DicomTag HighBit = new DicomTag(0x0028, 0x0102, "US");
        public static readonly DicomTag PixelRepresentation = new DicomTag(0x0028, 0x0103, "US");
        public static readonly DicomTag RequestingPhysician = new DicomTag(0x0032, 0x1032, "PN");
        public static readonly DicomTag RequestedProcedureDescription = new DicomTag(0x0032, 0x1060, "LO");
        public static readonly DicomTag RequestedProcedureCodeSequence = new DicomTag(0x0032, 0x1064, "SQ");
        public static readonly DicomTag RequestedContrastAgent = new DicomTag(0x0032, 0x1070, "LO");
        public static readonly DicomTag AdmissionID = new DicomTag(0x0038, 0x0010, "LO");
        public static readonly DicomTag SpecialNeeds = new DicomTag(0x0038, 0x0050, "LO");
        public static readonly DicomTag CurrentPatientLocation = new DicomTag(0x0038, 0x0300, "LO");
        public static readonly DicomTag PatientState = new DicomTag(0x0038, 0x0500, "LO");
        public static readonly DicomTag ScheduledStationAETitle = new DicomTag(0x0040, 0x0001, "AE");
        public static readonly DicomTag ScheduledProcedureStepStartDate = new DicomTag(0x0040, 0x0002, "DA");
        public static readonly DicomTag ScheduledProcedureStepStartTime = new DicomTag(0x0040, 0x0003, "TM");
        public static readonly DicomTag ScheduledPerformingPhysicianName = new DicomTag(0x0040, 0x0006, "PN");
        public static readonly DicomTag ScheduledProcedureStepDescription = new DicomTag(0x0040, 0x0007, "LO");
        public static readonly DicomTag ScheduledProtocolCodeSequence = new DicomTag(0x0040, 0x0008, "SQ");
        public static readonly DicomTag ScheduledProcedureStepID = new DicomTag(0x0040, 0x0009, "SH");
        public static readonly DicomTag ScheduledProcedureStepLocation = new DicomTag(0x0040, 0x0011, "SH");
        public static readonly DicomTag PreMedication = new DicomTag(0x0040, 0x0012, "LO");
        public static readonly DicomTag ScheduledProcedureStepSequence = new DicomTag(0x0040, 0x0100, "SQ");
        public static readonly DicomTag RequestedProcedureID = new DicomTag(0x0040, 0x1001, "SH");
        public static readonly DicomTag ReasonForTheRequestedProcedure = new DicomTag(0x0040, 0x1002, "LO");
        public static readonly DicomTag RequestedProcedurePriority = new DicomTag(0x0040, 0x1003, "SH");
        public static readonly DicomTag PixelData = new DicomTag(0x7FE0, 0x0010, "OB");
    }
}
