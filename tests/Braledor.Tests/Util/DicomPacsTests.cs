/*
 * Builds a DICOM file from a result image and tests echo, C-STORE and worklist queries against an
 * in-process PACS server on a loopback port. The constructor fills the static DICOM globals and a
 * UserDicomData record that every test reads, starting the PACS first so its port can go into that
 * record. ImportResultImage feeds ImportImage and yields the .dcm path that the import and store
 * tests inspect or send. Each test instance gets its own temporary folder and server, both torn
 * down in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Braledor.Util;
using Dicom;
using Xunit;
using Gv = Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR;

namespace Braledor.Tests
{
    /// <summary>DICOM file from the result images, echo, C-STORE and worklist against the stand-in PACS.</summary>
    public class DicomPacsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("util-dicom").FullName;
        private readonly PacsServer.Pacs _pacs = new PacsServer.Pacs();
        private readonly UserDicomData _user;

        public DicomPacsTests()
        {
            // These globals are static, so each test instance sets them again; the expected UIDs
            // in the import test are assembled from the model code, product count, product date
            // and measurement date set here.
            Gv.DICOM_ModelCode = "Mw";
            Gv.DICOM_ModelProductCount = "0001";
            Gv.DICOM_ModelProductDate = "2301";
            Gv.DICOM_MeasurementDate = "202405061230";
            Gv.DICOM_InstanceCode = "1";
            // Start(0) returns the port the server listens on, and every call in this class then
            // dials that port.
            _user = new UserDicomData
            {
                DicomServerIP = "127.0.0.1",
                DicomServerPort = _pacs.Start(0),
                DicomServerAETitle = "PACS",
                DicomServerCall = "BRALEDOR",
                DicomStudyDate = new DateTime(2024, 5, 6, 12, 30, 0),
                DicomStudyTime = new DateTime(2024, 5, 6, 12, 30, 0),
                DicomAccessionNumber = "A17",
                DicomModality = "OT",
                DicomConversionType = "WSD",
                DicomManufacturer = "Braledor",
                DicomStudyDescription = "Body composition",
                DicomPatientName = "Hong^Gildong",
                DicomPatientID = "P001",
                DicomPatientBirthDate = "19900131",
                DicomPatientSex = "M",
                DicomPatientAge = "034Y",
                DicomPatientSize = "1.75",
                DicomPatientWeight = "70.5",
                DicomInstance = "0",
                DicomIsSecondPage = "1"
            };
        }

        public void Dispose()
        {
            _pacs.Dispose();
            Directory.Delete(_dir, true);
        }

        // The result sheet image; System.Drawing can't read it on Linux, ImportImage goes on without pixels.
        private string ImportResultImage()
        {
            string jpg = Path.Combine(_dir, "result.jpg");
            File.WriteAllBytes(jpg, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            // The returned path assumes ImportImage writes result.dcm into the folder passed as
            // its output directory.
            BitmapToDicom.ImportImage(new List<string> { jpg }, _dir, _user);
            return Path.Combine(_dir, "result.dcm");
        }

        [Fact]
        public void ImportImage_SavesDatasetFromUserData()
        {
            DicomDataset ds = DicomFile.Open(ImportResultImage()).Dataset;

            Assert.Equal("Hong^Gildong", ds.Get<string>(DicomTag.PatientName, 0));
            Assert.Equal("P001", ds.Get<string>(DicomTag.PatientID, 0));
            Assert.Equal("20240506", ds.Get<string>(DicomTag.StudyDate, 0));
            Assert.Equal("A17", ds.Get<string>(DicomTag.AccessionNumber, 0));
            // Traced from the constructor: model code Mw, then 0001 and 2301 joined as 00012301,
            // then the measurement date 202405061230 split into 20240506 and 1230; the SOP
            // instance UID extends this study UID.
            Assert.Equal("1.2.410.200115.115.Mw.00012301.20240506.1230", ds.Get<string>(DicomTag.StudyInstanceUID, 0));
            Assert.Equal("1.2.410.200115.115.Mw.00012301.20240506.1230.1.1", ds.Get<string>(DicomTag.SOPInstanceUID, 0));
            Assert.Equal("2", ds.Get<string>(DicomTag.InstanceNumber, 0));   // adult sheet, second page
        }

        [Fact]
        public async System.Threading.Tasks.Task Echo_ReportsStatus()
        {
            // The echo outcome is read from the shared status message rather than a return value,
            // so the check depends on the static state in Gv.
            await new BitmapToDicom().Call_EchoClinet("127.0.0.1", _user.DicomServerPort, false, "BRALEDOR", "PACS", string.Empty);

            Assert.Equal("Echo status : Success", Gv.Get_DicomResultMsg());
        }

        [Fact]
        public void SendToPACS_StoresTheFile()
        {
            _user.DicomFullFileName = ImportResultImage();

            // An empty string from SendToPACS means the store succeeded, and the server must then
            // hold exactly one dataset with the sent patient ID.
            Assert.Equal(string.Empty, DICOMtoPACS.SendToPACS(_user));

            DicomDataset stored = Assert.Single(_pacs.Stored);
            Assert.Equal("P001", stored.Get<string>(DicomTag.PatientID, 0));
        }

        // A PACS that refuses the image (0xA700, out of resources) must not be reported as stored.
        [Fact]
        public void SendToPACS_StoreRefused_ReturnsError()
        {
            _user.DicomFullFileName = ImportResultImage();
            // A plain TCP listener on a free loopback port takes the place of the PACS for this
            // test, so the request never reaches the in-process server.
            var refusing = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            refusing.Start();
            _user.DicomServerPort = ((System.Net.IPEndPoint)refusing.LocalEndpoint).Port;
            var answered = System.Threading.Tasks.Task.Run(() =>
            {
                // Reads one request line and answers with one JSON line carrying a failure status
                // and its description, which SendToPACS is expected to pass back in its error
                // text.
                using var client = refusing.AcceptTcpClient();
                var stream = client.GetStream();
                new StreamReader(stream).ReadLine();
                new StreamWriter(stream) { AutoFlush = true }.WriteLine("{\"status\":42752,\"description\":\"Out of Resources\"}");
            });

            string error = DICOMtoPACS.SendToPACS(_user);

            // Waiting on the answering task before stopping the listener lets any exception raised
            // inside it surface in this test.
            answered.Wait();
            refusing.Stop();
            Assert.Contains("Out of Resources", error);
        }

        [Fact]
        public void FindOnDicomWorkList_ReturnsEntries()
        {
            var entry = new DicomDataset();
            entry.Add(DicomTag.PatientID, "W42");
            entry.Add(DicomTag.PatientName, "Lee^Sora");
            entry.Add(DicomTag.PatientBirthDate, "20100215");
            entry.Add(DicomTag.PatientSex, "F");
            entry.Add(DicomTag.AccessionNumber, "ACC9");
            _pacs.AddWorklistEntry(entry);

            DICOMtoPACS.UserWorkList found = Assert.Single(DICOMtoPACS.FindOnDicomWorkList(_user));

            Assert.Equal("W42", found.patientId);
            Assert.Equal("Lee^Sora", found.patientName);
            Assert.Equal("20100215", found.patientBirthDate);
            Assert.Equal("ACC9", found.accessionnumber);
            // The entry carries no weight, so the weight field comes back as an empty string
            // rather than null.
            Assert.Equal(string.Empty, found.patientWeight);
        }
    }
}
