/*
 * Turns one or more bitmap images into a single multi-frame DICOM file, and also offers a DICOM
 * echo check and helpers that render strings as hex bytes. ImportImage fills the patient, study
 * and UID tags through FillDataset. It then converts each image to 24-bit RGB with GetValidImage,
 * copies its rows into a byte array with GetPixels (which reorders colour bytes through
 * SwapRedBlue) and appends the array as a frame. Model, instance and measurement values come from
 * the shared GLOBAL_VAR.gGLOBAL_VAR object, which also receives the cursor and result-message
 * updates during the echo.
 */
using System;
using System.Threading.Tasks;
using Dicom;
using Dicom.Imaging;
using Dicom.IO.Buffer;
using Dicom.Network;
using System.Collections.Generic;
using System.Linq;
using Braledor.Api;
using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Globalization;
using System.Text;


namespace Braledor.Util
{
    public class BitmapToDicom
    {
        public const string DEF_SELVASHC_OID = "1.2.410.200115";

        /// <summary>
        /// Sends a C-ECHO to the given host and port and reports str followed by the echo status
        /// through GLOBAL_VAR. The cursor override is set to 1 for the call and reset to 0 when a
        /// response arrives, on error and in finally. flag is passed to SendAsync as its TLS
        /// switch.
        /// </summary>
        public async Task Call_EchoClinet(string ip, int port, bool flag, string callingAE, string calledAE, string str)
        {
            bool rtn = false;

            var client = new DicomClient();
            var request = new DicomCEchoRequest();

            try
            {
                GLOBAL_VAR.gGLOBAL_VAR.Set_MouseOverrideCursor(1);

                request.OnResponseReceived += (echoRequest, response) => {
                    GLOBAL_VAR.gGLOBAL_VAR.Set_MouseOverrideCursor(0);

                    str += "Echo status : " + response.Status;
                    GLOBAL_VAR.gGLOBAL_VAR.Set_DicomResultMsg(str);

                    rtn = true;
                };

                client.AddRequest(request);
                await client.SendAsync(ip, port, flag, callingAE, calledAE);
                Console.WriteLine();
            }

            catch (Exception err)
            {
                // A DicomException ends the call with no message shown; any other error appends
                // its text to str and shows that as the result.
                if (!(err is DicomException))
                {
                    GLOBAL_VAR.gGLOBAL_VAR.Set_MouseOverrideCursor(0);
                    GLOBAL_VAR.gGLOBAL_VAR.Set_DicomResultMsg(str + err.ToString());

                    rtn = false;
                }

            }
            finally
            {
                GLOBAL_VAR.gGLOBAL_VAR.Set_MouseOverrideCursor(0);
            }
        }

        /// <summary>
        /// Writes all images as frames of one dataset and saves it next to the first image. The
        /// loop stops at the first path that does not exist, and an image that fails to load or
        /// convert is skipped with a console message.
        /// </summary>
        public static void ImportImage(List<string> Imagefile, string TargetPath, UserDicomData userData)
        {
            var dataset = new DicomDataset();
            // Tags are filled once, before any pixel data, so every frame shares the same patient
            // and study data.
            string sUID = FillDataset(dataset, userData);

            for (int idx = 0; idx < Imagefile.Count; idx++)
            {
                if (!File.Exists(Imagefile[idx])) break;

                try
                {
                    int rows, columns;
                    var pixels = new MemoryByteBuffer(GetPixels(GetValidImage(new Bitmap(Imagefile[idx])), out rows, out columns));

                    // Only the first frame sets the photometric interpretation and the geometry
                    // tags; the frames after it are taken to have the same size.
                    if (idx == 0)
                    {
                        // Solution 1 : 작동시 성공
                        dataset.Add(DicomTag.PhotometricInterpretation, PhotometricInterpretation.Rgb.Value);
                        dataset.Add(DicomTag.Rows, (ushort)rows);
                        dataset.Add(DicomTag.Columns, (ushort)columns);
                        dataset.Add(DicomTag.BitsAllocated, (ushort)8);
                        dataset.Add(DicomTag.BitsStored, (ushort)8);
                        dataset.Add(DicomTag.HighBit, (ushort)7);

                        // Passing true creates a new pixel data element for the dataset; later
                        // frames open that element with false and append to it.
                        var dicomPixelData = DicomPixelData.Create(dataset, true);
                        dicomPixelData.BitsStored = 8;
                        dicomPixelData.BitsAllocated = 8;
                        dicomPixelData.SamplesPerPixel = 3;
                        dicomPixelData.HighBit = 7;
                        dicomPixelData.PixelRepresentation = PixelRepresentation.Unsigned;
                        dicomPixelData.PlanarConfiguration = PlanarConfiguration.Interleaved;
                        dicomPixelData.AddFrame(pixels);
                    }

                    else
                    {
                        //Create 은 해상도를 체크해서 동일하지 않으면 Exeption를 출력한다.
                        var dicomPixelData = DicomPixelData.Create(dataset, false);
                        {
                            dicomPixelData.BitsStored = 8;
                            dicomPixelData.BitsAllocated = 8;
                            dicomPixelData.SamplesPerPixel = 3;
                            dicomPixelData.HighBit = 7;
                            dicomPixelData.PixelRepresentation = PixelRepresentation.Unsigned;
                            dicomPixelData.PlanarConfiguration = PlanarConfiguration.Interleaved;
                            dicomPixelData.AddFrame(pixels);
                        }
                    }

                }
                catch (Exception e)
                {
                    Console.Write("ImportImage {0}", e.ToString());
                }
            }

            if (Imagefile.Count > 0)
            {
                var dicomFile = new DicomFile(dataset);
                // Every ".jpg" in the first path becomes ".dcm", for example C:\img\a.jpg gives
                // C:\img\a.dcm; the match is case-sensitive.
                string dicomFileName = Imagefile[0].Replace(".jpg", ".dcm");
                dicomFile.Save(dicomFileName, null);
            }
        }

        /// <summary>
        /// Returns the UTF-8 bytes of input as upper-case hex pairs separated by spaces; for
        /// example, "A가" gives "41 EA B0 80" (BitConverter's dashes replaced by spaces). Null input
        /// returns null.
        /// </summary>
        public static string ToIsoIr192HexString(string input)
        {
            if (input == null) return null;
            // ISO-IR 192는 UTF-8 인코딩 사용 가능
            byte[] b = Encoding.UTF8.GetBytes(input);
            return BitConverter.ToString(b).Replace("-", " ");
        }

        /// <summary>
        /// Same output format as ToIsoIr192HexString, but built from EUC-KR bytes; for example,
        /// "A가" gives "41 B0 A1".
        /// </summary>
        public static string ToIso2022Ir149HexString(string input)
        {
            if (input == null) return null;
            // KS X 1001을 처리하려면 EUC-KR 인코딩 사용 후 직접 변환
            byte[] b = System.Text.Encoding.GetEncoding("euc-kr").GetBytes(input);
            return string.Join(" ", b.Select(v => v.ToString("X2")));
        }

        /// <summary>
        /// Builds the UIDs from GLOBAL_VAR model and measurement values, picks the character set
        /// from the current UI culture and copies the patient and study fields from userData. Any
        /// exception is rethrown unchanged, so the caller sees the original error.
        /// </summary>
        static string FillDataset(DicomDataset dataset, UserDicomData userData)
        {
            DicomUID dicomUID = null;
            try
            {
                dicomUID = GenerateUid();
                // DICOM_MeasurementDate must hold at least 12 characters: characters 0–7 and 8–11
                // become the last two components, so "ABCDEFGHIJKL" ends the UID with
                // ".ABCDEFGH.IJKL". The count and the product date are joined with no dot between
                // them.
                string _seriesUID = "1.2.410.200115.115." + GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelCode + "." + GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductCount + GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductDate + "." + GLOBAL_VAR.gGLOBAL_VAR.DICOM_MeasurementDate.Substring(0, 8) + "." + GLOBAL_VAR.gGLOBAL_VAR.DICOM_MeasurementDate.Substring(8, 4);
                // 해당 부분은 Serial Number + 제품마지막 제조일자 + 측정시간

                /////////////////////////// Unique ID 관련
                dataset.Add(DicomTag.SOPClassUID, "1.2.840.10008.5.1.4.1.1.7");
                // The study UID is the base, the series UID adds ".1", and the instance UID adds
                // ".1." plus the instance code, so all three share one prefix.
                dataset.Add(DicomTag.SOPInstanceUID, _seriesUID + ".1." + GLOBAL_VAR.gGLOBAL_VAR.DICOM_InstanceCode);
                dataset.Add(DicomTag.StudyInstanceUID, _seriesUID);
                dataset.Add(DicomTag.SeriesInstanceUID, _seriesUID + ".1");

                /////////////////////////// 문자셋 관련
                DicomUID selectedUID = DicomUID.Parse("1.2.410.200115.1.2.1 Explicit VR Little Endian");

                // The IetfLanguageTag picks the SpecificCharacterSet: ko-KR and ja-JP get ISO 2022
                // sets, and any other culture falls back to ISO_IR 192, which is UTF-8.
                string strCultureInfo = CultureInfo.CurrentCulture.IetfLanguageTag;

                if (strCultureInfo.Equals("ko-KR"))      // Korean 한글
                {
                    dataset.AddOrUpdate(DicomTag.SpecificCharacterSet, "ISO 2022 IR 149");
                }
                else if (strCultureInfo.Equals("ja-JP"))  // Japanese 일본어
                {
                    dataset.AddOrUpdate(DicomTag.SpecificCharacterSet, "ISO 2022 IR 87");  // JIS X 0208(SJIS)
                }
                else
                {
                    dataset.AddOrUpdate(DicomTag.SpecificCharacterSet, "ISO_IR 192");
                }

                dataset.AddOrUpdate(DicomTag.PatientName, userData.DicomPatientName);
                // DicomStudyDate and DicomStudyTime also feed the content tags, so the content
                // date and time always equal the study's; DicomContentDate and DicomContentTime
                // are not read here.
                dataset.Add(DicomTag.StudyDate, userData.DicomStudyDate);
                dataset.Add(DicomTag.StudyTime, userData.DicomStudyTime);
                dataset.Add(DicomTag.ContentDate, userData.DicomStudyDate);
                dataset.Add(DicomTag.ContentTime, userData.DicomStudyTime);
                dataset.Add(DicomTag.AccessionNumber, userData.DicomAccessionNumber);
                dataset.Add(DicomTag.Modality, userData.DicomModality);
                dataset.Add(DicomTag.ConversionType, userData.DicomConversionType);
                dataset.Add(DicomTag.Manufacturer, userData.DicomManufacturer);
                dataset.Add(DicomTag.StudyDescription, userData.DicomStudyDescription);

                dataset.Add(DicomTag.PatientID, userData.DicomPatientID);
                dataset.Add(DicomTag.PatientBirthDate, userData.DicomPatientBirthDate);
                dataset.Add(DicomTag.PatientSex, userData.DicomPatientSex);
                dataset.Add(DicomTag.PatientAge, userData.DicomPatientAge);
                dataset.Add(DicomTag.PatientSize, userData.DicomPatientSize);
                dataset.Add(DicomTag.PatientWeight, userData.DicomPatientWeight);

                // StudyID is the study date formatted as yyyyMMdd.
                dataset.Add(DicomTag.StudyID, userData.DicomStudyDate.ToString("yyyyMMdd"));
                dataset.Add(DicomTag.SeriesNumber, GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductDate);
                // DicomInstance and DicomIsSecondPage must be integer strings; otherwise int.Parse
                // throws, and the rethrow below passes the error on.
                dataset.Add(DicomTag.InstanceNumber, GLOBAL_VAR.gGLOBAL_VAR.Get_Instance_ResultKind(int.Parse(userData.DicomInstance), int.Parse(userData.DicomIsSecondPage)));
            }
            catch (Exception err)
            {
                err.ToString();
                throw;
            }

            // The returned UID comes from GenerateUid and is separate from the instance UIDs
            // written above.
            return dicomUID.ToString();
        }

        /// <summary>
        /// Appends the current UTC time, formatted yyyyMMdd.HHmmss, to the constant root OID, so
        /// two calls within the same second give the same UID.
        /// </summary>
        static DicomUID GenerateUid()
        {
            System.Text.StringBuilder newUid = new System.Text.StringBuilder();
            long localTime = DateTime.UtcNow.Ticks;
            DateTime dt = new DateTime(localTime);
            string strNow = dt.ToString("yyyyMMdd.HHmmss");

            newUid.Append(DEF_SELVASHC_OID).Append('.').Append(strNow);

            return new DicomUID(newUid.ToString(), "SOP Instance UID", DicomUidType.SOPInstance);
        }

        /// <summary>
        /// Redraws any bitmap that is not 24bpp onto a new 24bpp RGB bitmap and disposes the
        /// original; a bitmap already in that format is returned as is.
        /// </summary>
        static Bitmap GetValidImage(Bitmap bitmap)
        {
            if (bitmap.PixelFormat != PixelFormat.Format24bppRgb)
            {
                // convert the bitmap to a valid pixel format for DICOM
                using (var original = bitmap)
                {
                    bitmap = new Bitmap(original.Width, original.Height, PixelFormat.Format24bppRgb);
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        g.DrawImage(original, 0, 0, original.Width, original.Height);
                    }
                }
            }

            return bitmap;
        }

        // 24bpp 이미지 사진촬영일 경우 Rows에 "1"픽셀을 채워야 정상적으로 DICOM데이터가 작성됨을 주의하기 바랍니다
        static byte[] GetPixels(Bitmap image, out int rows, out int columns)
        {
            // rows and columns are handed back as the frame size that ImportImage writes into the
            // Rows and Columns tags.
            rows = image.Height;
            columns = image.Width;

            // When both height and width are odd, one column is dropped; for example, a 641×481
            // image yields 640 columns and 481 rows, and its last pixel column is not copied.
            if ((rows % 2 != 0) && (columns % 2 != 0)) columns = columns - 1;

            var imageData = image.LockBits(new Rectangle(0, 0, columns, rows), ImageLockMode.ReadOnly, image.PixelFormat);
            var ptr = imageData.Scan0;

            try
            {
                // Three bytes per pixel, packed without the padding that Stride may add, which is
                // why each scan line is copied on its own from Scan0 + row × Stride.
                int nSizeX = columns * 3;
                var pixels = new byte[rows * nSizeX];

                for (var idx = 0; idx < rows; idx++)
                {
                    Marshal.Copy(new IntPtr(ptr.ToInt64() + idx * imageData.Stride), pixels, idx * nSizeX, nSizeX);
                }

                // convert from windows format BGR to DICOM format RGB
                SwapRedBlue(pixels);

                return pixels;
            }
            finally
            {
                image.UnlockBits(imageData);
            }
        }

        /// <summary>
        /// Swaps bytes 0 and 2 of each 3-byte pixel in place, turning B,G,R into R,G,B; the array
        /// length is expected to be a multiple of three.
        /// </summary>
        static void SwapRedBlue(byte[] pixels)
        {
            for (var i = 0; i < pixels.Length; i += 3)
            {
                var temp = pixels[i];
                pixels[i] = pixels[i + 2];
                pixels[i + 2] = temp;
            }
        }

    }

}
