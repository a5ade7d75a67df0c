/*
 * Carries the settings and the patient and study values read by BitmapToDicom and DICOMtoPACS.
 * These include the file name and server address used to send or query, and the tag values that
 * FillDataset writes into a new dataset.
 */
using System;

namespace Braledor.Util
{
    public class UserDicomData
    {
        public string DicomFullFileName { get; set; }

        /// <summary>
        /// DICOMtoPACS passes DicomServerCall as the calling AE title and DicomServerAETitle as the
        /// called AE title.
        /// </summary>
        public string DicomServerIP { get; set; }
        public int DicomServerPort { get; set; }
        public string DicomServerAETitle { get; set; }
        public string DicomServerCall { get; set; }

        /// <summary>
        /// FillDataset writes the study date and time into both the study and the content tags; the
        /// content properties below are not read there.
        /// </summary>
        public DateTime DicomStudyDate { get; set; }
        public DateTime DicomStudyTime { get; set; }
        public DateTime DicomContentDate { get; set; }
        public DateTime DicomContentTime { get; set; }
        public string DicomAccessionNumber { get; set; }

        public string DicomImplementationVersionName { get; set; }

        public string DicomModality { get; set; }
        public string DicomConversionType { get; set; }
        public string DicomManufacturer { get; set; }
        public string DicomStudyDescription { get; set; }
        public string DicomSourceApplicationEntityTitle { get; set; }


        public string DicomPatientName { get; set; }
        public string DicomPatientID { get; set; }
        public string DicomPatientBirthDate { get; set; }
        public string DicomPatientSex { get; set; }
        public string DicomPatientAge { get; set; }
        public string DicomPatientSize { get; set; }
        public string DicomPatientWeight { get; set; }
        /// <summary>
        /// Both values must parse as integers, because FillDataset passes them through int.Parse to
        /// build the instance number.
        /// </summary>
        public string DicomInstance { get; set; }
        public string DicomIsSecondPage { get; set; }

    }
}
