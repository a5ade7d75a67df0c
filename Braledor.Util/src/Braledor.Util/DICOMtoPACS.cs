/*
 * Sends stored DICOM files to a PACS with C-STORE and queries a modality worklist with C-FIND,
 * using the server address and AE titles in a UserDicomData. SendToPACS and FindOnDicomWorkList
 * each create their own DicomClient, attach a response handler to one request and send it
 * synchronously. The handler writes into a local variable that the method then returns. Errors
 * come back as text or are logged to the console rather than thrown, and SendToPACS sets the
 * shared cursor override through GLOBAL_VAR.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dicom;
using Dicom.Network;
using System.Windows;
using Braledor.Api;
using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
using System.Security.Cryptography.X509Certificates;

namespace Braledor.Util
{
    //  Ref. https://github.com/fo-dicom/fo-dicom/blob/development/DICOM.Tests/Network/PixelDataGenerationTest.cs
    public class DICOMtoPACS
    {
        /// <summary>
        /// Holds the worklist fields read from one C-FIND response, all as strings; a field that is
        /// absent or unreadable in the response is stored as an empty string.
        /// </summary>
        public struct UserWorkList
        {
            public string patientName { get; set; }
            public string patientId { get; set; }
            public string patientBirthDate { get; set; }
            public string patientSex { get; set; }
            public string patientSize { get; set; }
            public string patientWeight { get; set; }
            public string patientTelecomInformation { get; set; }
            public string accessionnumber { get; set; }
        }

        /// <summary>
        /// Returns an empty string on success, or a message starting "Dicom error =&gt; " when the
        /// store response reports Failure or Cancel or when sending throws.
        /// </summary>
        public static string SendToPACS(UserDicomData userData)
        {
            // Opened before the try block, so a missing or unreadable file throws to the caller,
            // and the cursor override is never set.
            var dicomFile = DicomFile.Open(userData.DicomFullFileName);
            string errDicom = string.Empty;

            try
            {
                GLOBAL_VAR.gGLOBAL_VAR.Set_MouseOverrideCursor(1);

                var client = new DicomClient();
                client.NegotiateAsyncOps(0, 0);

                var storeRequest = new DicomCStoreRequest(dicomFile);
                // The handler runs during Send, so errDicom already holds any failure status by
                // the time it is returned.
                storeRequest.OnResponseReceived = (DicomCStoreRequest rq, DicomCStoreResponse rp) =>
                {
                    if (rp.Status.State == DicomState.Failure || rp.Status.State == DicomState.Cancel)
                        errDicom = "Dicom error => " + rp.Status.ToString();
                };
                client.AddRequest(storeRequest);

                // DicomServerCall is passed as the calling AE title and DicomServerAETitle as the
                // called AE title, with TLS off.
                client.Send(userData.DicomServerIP, userData.DicomServerPort, false, userData.DicomServerCall, userData.DicomServerAETitle);

            }
            catch (Exception err)
            {
                string sDicomErr = "Dicom error => " + err.ToString();
                Console.WriteLine(sDicomErr);
                errDicom = sDicomErr;

            }
            finally
            {
                GLOBAL_VAR.gGLOBAL_VAR.Set_MouseOverrideCursor(0);
            }

            return errDicom;
        }


        /// <summary>
        /// Builds a C-FIND request with fixed matching values for patient ID, patient name and
        /// accession number. The other patient, study and procedure tags are added with empty
        /// values as return keys, along with one scheduled procedure step item for modality OT. The
        /// request is only returned; nothing here sends it.
        /// </summary>
        public DicomCFindRequest aaaa()
        {
            var findRequest = new DicomCFindRequest(DicomQueryRetrieveLevel.NotApplicable);
            findRequest.Dataset.Add(DicomTag.PatientID, "123");
            findRequest.Dataset.Add(DicomTag.PatientName, "tester");
            findRequest.Dataset.Add(DicomTag.OtherPatientIDs, string.Empty);
            findRequest.Dataset.Add(DicomTag.IssuerOfPatientID, string.Empty);
            findRequest.Dataset.Add(DicomTag.PatientSex, string.Empty);
            findRequest.Dataset.Add(DicomTag.PatientWeight, string.Empty);
            findRequest.Dataset.Add(DicomTag.PatientBirthDate, string.Empty);
            findRequest.Dataset.Add(DicomTag.MedicalAlerts, string.Empty);
            // PregnancyStatus is added with no value, as an unsigned-short element.
            findRequest.Dataset.Add<ushort>(DicomTag.PregnancyStatus);
            findRequest.Dataset.Add(DicomTag.Allergies, string.Empty);
            findRequest.Dataset.Add(DicomTag.PatientComments, string.Empty);
            findRequest.Dataset.Add(DicomTag.SpecialNeeds, string.Empty);
            findRequest.Dataset.Add(DicomTag.PatientState, string.Empty);
            findRequest.Dataset.Add(DicomTag.CurrentPatientLocation, string.Empty);
            findRequest.Dataset.Add(DicomTag.InstitutionName, string.Empty);
            findRequest.Dataset.Add(DicomTag.AdmissionID, string.Empty);
            findRequest.Dataset.Add(DicomTag.AccessionNumber, "1");
            findRequest.Dataset.Add(DicomTag.ReferringPhysicianName, string.Empty);
            findRequest.Dataset.Add(DicomTag.PerformingPhysicianName, string.Empty);
            findRequest.Dataset.Add(DicomTag.AdmittingDiagnosesDescription, string.Empty);
            findRequest.Dataset.Add(DicomTag.RequestingPhysician, string.Empty);
            findRequest.Dataset.Add(DicomTag.StudyInstanceUID, string.Empty);
            findRequest.Dataset.Add(DicomTag.StudyDescription, string.Empty);
            findRequest.Dataset.Add(DicomTag.StudyID, string.Empty);
            findRequest.Dataset.Add(DicomTag.ReasonForTheRequestedProcedure, string.Empty);
            findRequest.Dataset.Add(DicomTag.RequestedProcedureID, string.Empty);
            findRequest.Dataset.Add(DicomTag.RequestedProcedureDescription, string.Empty);
            findRequest.Dataset.Add(DicomTag.RequestedProcedurePriority, string.Empty);
            findRequest.Dataset.Add(new DicomSequence(DicomTag.RequestedProcedureCodeSequence));
            findRequest.Dataset.Add(new DicomSequence(DicomTag.ReferencedStudySequence));
            findRequest.Dataset.Add(new DicomSequence(DicomTag.ProcedureCodeSequence));
            var scheduleItem = new DicomDataset();
            scheduleItem.Add(DicomTag.ScheduledStationAETitle, string.Empty);
            scheduleItem.Add(DicomTag.ScheduledProcedureStepStartDate, "2022/06/24");
            scheduleItem.Add(DicomTag.ScheduledProcedureStepStartTime, string.Empty);
            scheduleItem.Add(DicomTag.Modality, "OT");
            scheduleItem.Add(DicomTag.ScheduledPerformingPhysicianName, string.Empty);
            scheduleItem.Add(DicomTag.ScheduledProcedureStepDescription, string.Empty);
            scheduleItem.Add(new DicomSequence(DicomTag.ScheduledProtocolCodeSequence));
            scheduleItem.Add(DicomTag.ScheduledProcedureStepLocation, string.Empty);
            scheduleItem.Add(DicomTag.ScheduledProcedureStepID, string.Empty);
            scheduleItem.Add(DicomTag.RequestedContrastAgent, string.Empty);
            scheduleItem.Add(DicomTag.PreMedication, string.Empty);
            scheduleItem.Add(DicomTag.AnatomicalOrientationType, string.Empty);

            // The schedule item goes in as the only item of the scheduled procedure step sequence.
            findRequest.Dataset.Add(new DicomSequence(DicomTag.ScheduledProcedureStepSequence, scheduleItem));

            return findRequest;
        }


        private async static Task<List<DicomDataset>> GetAllItemsFromWorklistAsync(string serverIP, int serverPort, string serverAET, string clientAET)
        {
            var worklistItems = new List<DicomDataset>();
            var findRequest = DicomCFindRequest.CreateWorklistQuery();
            findRequest.OnResponseReceived = (DicomCFindRequest rq, DicomCFindResponse rp) =>
            {
                if (rp.HasDataset)
                    worklistItems.Add(rp.Dataset);
                else
                    Console.WriteLine(rp.Status.ToString());
            };

            return worklistItems;
        }

        private async static Task TestFn(string serverIP, int serverPort, string serverAET, string clientAET)
        {
            var dicomItems = await GetAllItemsFromWorklistAsync(serverIP, serverPort, serverAET, clientAET);

            Console.WriteLine($"received {dicomItems.Count} worklist items.");
        }

        // Work List 리턴 값을 가지는 Query
        public static List<UserWorkList> FindOnDicomWorkList(UserDicomData userData)
        {
            // Filled by the response handler while Send runs; entries keep the order in which the
            // server returns them.
            var worklist = new List<UserWorkList>();

            // Called with no arguments, so the query sets no matching values of its own.
            var findRequest = DicomCFindRequest.CreateWorklistQuery();

            // Each tag is read in its own try block, so a missing or unreadable tag leaves only
            // that one field empty.
            findRequest.OnResponseReceived = (DicomCFindRequest request, DicomCFindResponse response) =>
            {
                var user = new UserWorkList();

                try
                {
                    // Get<string>(tag, 0) reads the first value of the tag.
                    user.patientName = response.Dataset.Get<string> (DicomTag.PatientName, 0);
                }
                catch
                {
                    user.patientName = string.Empty;
                }

                try
                {
                    user.patientId = response.Dataset.Get<string>(DicomTag.PatientID, 0);
                }
                catch
                {
                    user.patientId = string.Empty;
                }

                try
                {
                    user.patientBirthDate = response.Dataset.Get<string>(DicomTag.PatientBirthDate, 0);
                }
                catch
                {
                    user.patientBirthDate = string.Empty;
                }

                try
                {
                    user.patientSex = response.Dataset.Get<string>(DicomTag.PatientSex, 0);
                }
                catch
                {
                    user.patientSex = string.Empty;
                }
                try
                {
                    user.patientSize = response.Dataset.Get<string>(DicomTag.PatientSize, 0);
                }
                catch
                {
                    user.patientSize = string.Empty;
                }

                try
                {
                    user.patientWeight = response.Dataset.Get<string>(DicomTag.PatientWeight, 0);
                }
                catch
                {
                    user.patientWeight = string.Empty;
                }

                try
                {
                    user.patientTelecomInformation = response.Dataset.Get<string>(DicomTag.PatientTelecomInformation, 0);
                }
                catch
                {
                    user.patientTelecomInformation = string.Empty;
                }

                try
                {
                    user.accessionnumber = response.Dataset.Get<string>(DicomTag.AccessionNumber, 0);
                }
                catch
                {
                    user.accessionnumber = string.Empty;
                }

                // Responses without a patient ID are dropped. This includes a response that
                // carries no dataset: every read above then fails, every field is left empty, and
                // the entry never reaches the list.
                if (user.patientId.Equals(string.Empty) == true)
                {
                    return;
                }

                worklist.Add(user);
            };

            try
            {
                var client = new DicomClient();
                client.AddRequest(findRequest);
                // Send blocks until the exchange ends; if it throws, the error is logged and the
                // items gathered so far are still returned.
                client.Send(userData.DicomServerIP, userData.DicomServerPort, false, userData.DicomServerCall, userData.DicomServerAETitle);

            }
            catch (Exception e)
            {
                string strDebug = e.ToString();
                Console.WriteLine(strDebug);
            }

            return worklist;
        }
    }
}
