/*
 * Builds the byte payloads sent to a body-composition device: a member record made of fixed-width
 * ASCII fields followed by a bitmap of the member's name, a logo record made of a short ASCII
 * header followed by a packed logo bitmap, and a 12-character clock string. Both image paths draw
 * or load a picture, reduce it to black and white with BitmapTo1Bmp, and pack it eight pixels per
 * byte. For the BC560 versions listed in the checks, each image is also rotated 90 degrees, packed
 * again, and appended after the unrotated bytes. None of the methods keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Braledor.Api.Model;
using Braledor.Util;
using Braledor.Api;

namespace Braledor.Io
{
    public class DeviceData
    {
        /// <summary>
        /// The name image is always drawn at 224 by 24 pixels, which packs into 224 * 24 / 8 = 672
        /// bytes, the size used by MakeNewFile and ConvertLogoImageToByteArrayName.
        /// </summary>
        private const int WidthLength = 224;
        private const int HeightLength = 24;
        private const string FontName = "Arial";
        private const string NameImageBmpFullName = "name.bmp";
        private const string NameImageHexFullName = "name.hex";
        /// <summary>
        /// Width in characters of the ID field in the member record; shorter IDs are padded with
        /// spaces up to it.
        /// </summary>
        private const int LimitIDLength = 20;
        private const int LimitPreviousDataCount = 6;
        private const int LimitPreviousDataKidCount = 5;
        // Logo
        private const int m_nLogoWidthLength = 296;
        private const int m_nLogoHeightLength = 70;
        /// <summary>
        /// At one bit per pixel, 296 * 70 / 8 = 2590 bytes, the logo buffer size for versions
        /// outside the BC560 list.
        /// </summary>
        private const int m_nLogoFileSize = 2590;

        // Logo BC560M
        private const int m_nLogoWidthBC560MLength = 296;
        private const int m_nLogoHeightBC560MLength = 72;
        /// <summary>
        /// At one bit per pixel, 296 * 72 / 8 = 2664 bytes, the logo buffer size for the listed
        /// BC560 versions.
        /// </summary>
        private const int m_nLogoBC560MFileSize = 2664;


        // 이미지 byte값 세팅
        private const byte ByteOnePixelValue = 1;

        /// <summary>
        /// Renders the name as black bold Arial text on a white 224x24 bitmap, shrinking the font
        /// or truncating the text until it fits. It returns the 672 bytes from MakeNewFile, or 1344
        /// bytes for the listed BC560 versions, where the rotated image is appended. Any exception
        /// inside the try yields an empty array, so a caller receives the record header with no
        /// image bytes rather than an error.
        /// </summary>
        private byte[] MakeNameImage(string sImageBmpFullName, string sImageHexFullName, String strTempMemberNameForImage, DeviceVersion deviceversion)
        {

            byte[] byteData;

            try
            {

                //---------이름 200이상시 넘는 부분 삭제
                string strTempMemberNameForImage2 = " " + strTempMemberNameForImage;
                float fntSize = 16;
                bool bchk = false;
                SizeF strMeasure;
                string strTempMemberNameForImage3;
                float fntOption1 = 1;
                float fnInstart = 1;
                float fnCom = 1;

                Bitmap bitmap;
                using (Graphics chkImage = Graphics.FromImage(new Bitmap(1, 1)))
                {
                    // Font sizes are scaled by 96 / DpiX, so a 96 DPI screen uses the nominal
                    // sizes and a 120 DPI screen scales them by 0.8. This keeps the rendered pixel
                    // size the same across screen DPI settings.
                    fnInstart = 96f / chkImage.DpiX;

                }
                // Tries the large size first (16, drawn 1 pixel from the top), then the small size
                // (9.2, drawn 6 pixels from the top). Because the loop leaves fntSize and fnCom at
                // the last size tried, truncation below works at the small size.
                for (int i = 0; i <= 1; i++)
                {
                    if (i == 0)
                    {
                        fntSize = 16f * fnInstart;
                        fnCom = 1f * fnInstart;
                    }
                    else if (i == 1)
                    {
                        fntSize = 9.2f * fnInstart;
                        fnCom = 6f * fnInstart;
                    }

                    strMeasure = MeasureStringWidth(strTempMemberNameForImage2, new Font(FontName, fntSize, FontStyle.Bold), StringFormat.GenericTypographic);
                    // Text fits when its measured width is under 218 pixels, leaving 6 of the 224
                    // as margin; the name carries a leading space from above.
                    if (WidthLength > strMeasure.Width + 6)
                    {
                        bchk = true;
                        break;
                    }
                }

                // If neither size fits, one character is removed per pass and "..." is appended
                // until the result measures under 214 pixels. At worst only "..." remains, which
                // always fits.
                if (bchk != true)
                {
                    while (true)
                    {
                        try
                        {
                            strTempMemberNameForImage2 = strTempMemberNameForImage2.Substring(0, strTempMemberNameForImage2.Length - 1);
                            strTempMemberNameForImage3 = strTempMemberNameForImage2 + "...";
                            strMeasure = MeasureStringWidth(strTempMemberNameForImage3, new Font(FontName, fntSize, FontStyle.Bold), StringFormat.GenericTypographic);
                            if (WidthLength > strMeasure.Width + 10)
                            {
                                strTempMemberNameForImage2 = strTempMemberNameForImage3;
                                break;
                            }
                        }
                        catch (Exception err)
                        {
                            // Substring throws once the text is empty; the exception ends the loop
                            // and keeps the last shortened text.
                            break;
                        }


                    }

                }



                //---------이름이미지 만들기(파일) 


                bitmap = new Bitmap(WidthLength, HeightLength);
                // Draws at x = 1 and at the vertical offset paired with the chosen font size.
                Graphics g = Graphics.FromImage(bitmap);

                g.Clear(Color.White);
                g.DrawString(strTempMemberNameForImage2, new Font(FontName, fntSize, FontStyle.Bold), new SolidBrush(Color.Black), new PointF(fntOption1, fnCom));

                int width = bitmap.Width;
                int height = bitmap.Height;
                Color pixel_out = Color.White;

                // 모노클로 변경
                bitmap = BitmapTo1Bmp(bitmap);

                // 기초자료를 만드는 부분 .
                byteData = MakeNewFile(sImageHexFullName, bitmap);

                // Only these BC560 versions get the second, 90-degree-rotated copy. The rotated
                // bitmap is 24 wide and 224 tall and packs into another 672 bytes, giving 1344
                // bytes in all.
                if (deviceversion == DeviceVersion.BC560M_JP_1_1 || deviceversion == DeviceVersion.BC560_KR_1_2 || deviceversion == DeviceVersion.BC560_ML_1_2 || deviceversion == DeviceVersion.BC560_EN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_12 || deviceversion == DeviceVersion.BC560_CN_1_13)
                {
                    Bitmap rotatedBitmap = rotateImage(bitmap, 90);
                    byte[] byteData1 = ConvertLogoImageToByteArrayName(rotatedBitmap, true);

                    List<byte> byteListTemp = new List<byte>();
                    byteListTemp.AddRange(byteData);
                    byteListTemp.AddRange(byteData1);
                    byteData = byteListTemp.ToArray();
                }
            }
            catch
            {
                // 에러 발생시 배열 크기를 0으로 한다.
                byteData = new byte[0];
            }

            // This array is either the packed image bytes or, after any failure, a zero-length
            // array.
            return byteData;

        }

        /// <summary>
        /// Packs a black-and-white name bitmap row by row, eight pixels per byte with the first
        /// pixel in the most significant bit, into a fixed 672-byte buffer. A pixel whose red
        /// channel is 0 becomes a 1 bit. With IsVertical the row length and row count are swapped
        /// to match the 24x224 bitmap that rotateImage produces.
        /// </summary>
        private byte[] ConvertLogoImageToByteArrayName(Bitmap bitmap, bool IsVertical)
        {

            int y = 0;
            int count = 0;
            Color pixel;
            int grayColor;
            string strData, strTmp;
            int i1, byteData;
            int stdCount = 0;
            strData = string.Empty;
            byte[] byteImageData;

            // The bounds come from the name-image constants, not from the bitmap, so the bitmap
            // must be 224x24 or, rotated, 24x224.
            int width = WidthLength;
            int height = HeightLength;
            int full = 0;

            if (IsVertical == false)
            {
                count = width;
                full = height;
            }
            else
            {
                count = height;
                full = width;
            }

            // 224 * 24 / 8 = 672 bytes, the same size for either orientation.
            byteImageData = new byte[672];

            int x = 0;
            int errorCount = 0;
            while (true)
            {
                try
                {
                    pixel = bitmap.GetPixel(x, y);
                    grayColor = pixel.R;
                    // Only the red channel is tested, which is enough because the bitmap holds
                    // only pure black or pure white pixels.
                    if (grayColor == 0 && grayColor == 0 && grayColor == 0)
                        strTmp = "1";
                    else
                        strTmp = "0";

                    strData = strData + strTmp;
                    // Each group of eight characters is turned into one byte with the first
                    // character as bit 7, so "10000001" becomes 0x81.
                    if (strData.Length == 8)
                    {
                        byteData = 1;
                        i1 = 0;
                        do
                        {
                            if (strData.Substring(byteData - 1, 1) == "1")
                                i1 += 1 << (7 - (byteData - 1));
                            byteData++;
                        } while (strData.Length >= byteData);
                        // Any packed byte equal to 0x2B is stored as 0x2C, so the value 0x2B never
                        // appears in the image data.
                        if (i1 == 0x2b)
                            i1 = 0x2c;
                        byteImageData[stdCount] = (byte)i1;
                        stdCount = stdCount + 1;
                        strData = string.Empty;
                    }
                }
                catch (ArgumentOutOfRangeException err)
                {
                    // A read outside the bitmap lands here, and no bit is added for that read.
                    Console.WriteLine(err.ToString());
                    errorCount++;
                }

                count--;
                x++;
                // The counter starts at the row length and wraps only after going below zero, so x
                // runs from 0 to the row length inclusive. The last read of each row falls outside
                // the bitmap and is skipped by the catch. For a 24x224 bitmap, the in-range reads
                // give 24 * 224 bits, exactly 672 bytes.
                if (count < 0)
                {
                    if (IsVertical == false)
                    {
                        count = width;
                    }
                    else
                    {
                        count = height;
                    }
                    x = 0;
                    y = y + 1;
                    // Rows run from 0 to full inclusive, and the extra final row is likewise out
                    // of range and skipped.
                    if (full < y)
                    {
                        break;
                    }
                }
            }

            return byteImageData;
        }

        /// <summary>
        /// Copies the image onto a white canvas of the same size, then rotates that copy. Only 90,
        /// 180 and 270 rotate; any other angle returns an unrotated copy. A 90- or 270-degree turn
        /// swaps width and height, so 224x24 becomes 24x224.
        /// </summary>
        public Bitmap rotateImage(Bitmap img, int angle)
        {
            Bitmap rotatedImage = new Bitmap(img);

            using (Graphics gfx = Graphics.FromImage(rotatedImage))
            {
                gfx.Clear(Color.White);
                gfx.DrawImage(img, 0, 0, img.Width, img.Height);
            }
            if (angle == 90)
                rotatedImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
            else if (angle == 180)
                rotatedImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
            else if (angle == 270)
                rotatedImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

            return rotatedImage;
        }

        /// <summary>
        /// Measures text on a throwaway 1x1 bitmap. The result always uses GenericTypographic with
        /// a 1000-pixel layout width, whatever strFormat is; the DrawString call does not affect
        /// the returned size.
        /// </summary>
        private SizeF MeasureStringWidth(string Text, Font font, StringFormat strFormat)
        {
            Graphics g = Graphics.FromImage(new Bitmap(1, 1));
            Brush brush = System.Drawing.Brushes.Black;

            SizeF strSize = new Size();

            g.DrawString(Text, font, brush, new PointF(0, 0), strFormat);

            return g.MeasureString(Text, font, 1000, StringFormat.GenericTypographic);
        }

        /// <summary>
        /// Turns the 1-bit 224x24 bitmap into the 672-byte name payload by reading the pixel rows
        /// of its saved BMP form. Rows are inverted so that a set bit marks a dark pixel, and their
        /// order is reversed so the top row comes first.
        /// </summary>
        private byte[] MakeNewFile(string sImageHexFullName, Bitmap img)
        {
            byte[] bytes;                                   // Package To Send
            byte[] lastOrder;                               // BMP File Data

            int dataOffSetFrom = 0;                         // Targetting File Address From
            int dataOffSetTo = 63;                          // Targetting File Address To
            // Payload size, 28 bytes per row times 24 rows. This counter also serves as the write
            // cursor that moves backward from the end.
            int bytesLength = 672;                          // Package Data Length

            // A 1-bit 224x24 BMP is a 62-byte header followed by 672 bytes of rows, 734 bytes in
            // total. Reading starts at index dataOffSetTo - 1 = 62, the first pixel byte.
            int fileSizeTo = 734;                           // BMP File Data Size

            // One row of 224 pixels at one bit each is 224 / 8 = 28 bytes, and 28 is already a
            // multiple of 4, so BMP rows carry no padding.
            int listLen = 28;                             // Last Order(BMP File Data From) Length

            int orderLen = 0;                               // To Write Bytes Length

            bytes = new byte[bytesLength];
            lastOrder = new byte[listLen];

            MemoryStream ms = new MemoryStream();

            // BMP rows are stored bottom row first, which is why the copy loop below fills the
            // payload from its end.
            img.Save(ms, ImageFormat.Bmp);
            Byte[] imageBytes;
            imageBytes = ms.ToArray();

            Console.WriteLine(imageBytes.Length.ToString());

            // dataOffSetFrom stays 0, so each pass reads exactly 28 bytes. Passes start at 63, 91,
            // and so on up to 707, which makes 24 passes and covers indices 62 through 733.
            while (dataOffSetTo < fileSizeTo)
            {
                int j = 0;
                orderLen = listLen + dataOffSetFrom;

                while (j < orderLen)
                {
                    lastOrder[j] = imageBytes[dataOffSetTo - 1];

                    if (dataOffSetFrom == 0)
                    {
                        // BitmapTo1Bmp sets a bit for bright pixels, so the inversion makes a set
                        // bit mean dark, matching ConvertLogoImageToByteArrayName.
                        lastOrder[j] = (byte)(lastOrder[j] ^ 0xff);
                        j++;
                    }
                    else
                    {
                        if (j < listLen)
                        {
                            lastOrder[j] = (byte)(lastOrder[j] ^ 0xff);
                            j++;
                        }
                        else
                        {
                            j++;

                        }
                    }

                    dataOffSetTo++;
                }

                // Copies the row into the payload from the current end backward. The first row
                // read, the bottom one, lands in bytes 644 to 671 with its byte order kept, and
                // the last row read, the top one, lands in bytes 0 to 27.
                j -= 1;
                while (j > -1)
                {
                    try
                    {
                        if (lastOrder[j] == 0x2b)
                            bytes[bytesLength - 1] = 0x2c;
                        else
                            bytes[bytesLength - 1] = lastOrder[j];

                        bytesLength = bytesLength - 1;
                        j--;
                    }
                    catch
                    {
                        return new byte[0];
                    }

                }
            }

            return bytes;
        }

        /// <summary>
        /// Converts any bitmap to 1 bit per pixel. A pixel with HSL brightness of 0.5 or more gets
        /// a set bit, which the default two-colour palette shows as white; anything darker stays 0,
        /// which shows as black.
        /// </summary>
        private Bitmap BitmapTo1Bmp(Bitmap img)
        {
            int w = img.Width;
            int h = img.Height;

            Bitmap _img =
             new Bitmap(w, h, PixelFormat.Format1bppIndexed);
            BitmapData _data = _img.LockBits(
             new Rectangle(0, 0, w, h),
             ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);

            // One scan buffer of ceil(w / 8) bytes is reused for every row; the byte is reset when
            // x reaches each multiple of 8, which clears the bits left from the previous row.
            byte[] scan = new byte[(w + 7) / 8];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (x % 8 == 0)
                        scan[x / 8] = 0;

                    // The leftmost pixel of each group of eight goes into bit 7 (0x80 >> 0), and
                    // the eighth pixel goes into bit 0.
                    if (img.GetPixel(x, y).GetBrightness() >= 0.5)
                        scan[x / 8] |= (byte)(0x80 >> (x % 8));
                }
                // Each row is written at Scan0 + Stride * y because Stride may be wider than the
                // scan buffer; any padding bytes are left as they are.
                System.Runtime.InteropServices.Marshal.Copy(scan, 0,
                 (IntPtr)((long)_data.Scan0 + _data.Stride * y),
                 scan.Length);
            }

            _img.UnlockBits(_data);

            return _img;
        }

        /// <summary>
        /// Formats the member's height as a height field for the member record. Centimetres give
        /// four digits in tenths of a centimetre; otherwise the field is the whole-feet digit
        /// followed by three digits of inches in tenths.
        /// </summary>
        private string GenerateMemberHeight(decimal height, string isKgLb, int convertType)
        {
            string result;
            int temp;
            // If isKgLb is not an integer, TryParse leaves temp at 0, and 0 is what is passed on.
            int.TryParse(isKgLb, out temp);

            decimal convert = Common.ConvertCmFt(height, temp, convertType);

            if (convertType == 0)   // CM
            {
                // For example, 172.5 becomes 1725 and is written as "1725"; values of 1000 or more
                // widen the field beyond four digits.
                result = string.Format("{0:0000}", convert * 10);
            }
            else
            {
                int lastInch = Common.ConvertInchToValurFit(convert);
                float lastFit = Common.ConvertInchToValurInch(convert);
                // If the two helpers returned 5 and 7.5, the field would be "5" + "075" = "5075".
                result = string.Format("{0:0}", lastInch) + string.Format("{0:000}", lastFit * 10);
            }

            return result;
        }

        /// <summary>
        /// Builds the member record sent to the device: 13 fixed-width ASCII fields followed by the
        /// name image bytes. At nominal widths the text part is 56 characters, so the whole record
        /// is 728 bytes, or 1400 bytes for the BC560 versions that add the rotated image. Birthday
        /// must be at least 8 characters laid out as year, month and day, or Substring throws.
        /// </summary>
        public byte[] GenerateMemberInformation(Member member, Analysis lastAnalysis, DeviceVersion deviceversion, int convertType, string IsAge)
        {

            int limitLength = LimitIDLength;
            char fillCharacter = ' ';

            var IdnumberLimitLength = member.IdNumber;
            // For any version whose enum name contains "AP", a newline is appended to an ID
            // shorter than 20 characters before padding, so the device sees a terminator inside
            // the 20-character field.
            if (deviceversion.ToString().IndexOf("AP") > -1)
            {
                if (IdnumberLimitLength.Length < limitLength)
                {
                    IdnumberLimitLength = (member.IdNumber + "\n").ToString();
                }
            }
            string id = IdnumberLimitLength;
            // Pads the ID with spaces to 20 characters; a longer ID is not cut and makes every
            // later field start later.
            for (int i = IdnumberLimitLength.Length; i < limitLength; i++)
            {
                id += fillCharacter.ToString();
            }


            string gender = string.Format("{0:0}", member.Sex);

            string age = string.Format("{0:00}", Common.GetRealAge(member.Birthday));
            // presentAge comes from GetAge only when IsAge equals "AGEGENERAL" in any letter case;
            // otherwise it repeats the age from GetRealAge.
            string presentAge = IsAge.ToUpper().Equals("AGEGENERAL") ? string.Format("{0:00}", Common.GetAge(member.Birthday)) : age;

            string presentHeight = GenerateMemberHeight(member.Height, member.IsKgLb, convertType);

            string lastResultDate = string.Format("{0:000000}", 0);
            string lastResultWeight = string.Format("{0:0000}", 0);

            // Year, month and day are taken by position from a yyyyMMdd-style birthday string.
            string birthY = member.Birthday.Substring(0, 4);
            string birthM = member.Birthday.Substring(4, 2);
            string birthD = member.Birthday.Substring(6, 2);

            string batteryInformation = string.Format("{0:00}", 0);

            int width = WidthLength;
            int height = HeightLength;

            // The image size fields are always "0224" and "024", matching the bitmap produced by
            // MakeNameImage.
            string imageWidth = string.Format("{0:0000}", width);
            string imageHeight = string.Format("{0:000}", height);

            if (lastAnalysis != null)
            {
                // The last-result date comes from member.RecentActivity.StdDate, which must parse
                // as yyyyMMddHHmmss; it is shortened to yyMMdd, keeping six characters.
                string recentResultDate = DateTime.ParseExact(member.RecentActivity.StdDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal).ToString("yyMMdd", CultureInfo.InvariantCulture);
                lastResultDate = string.Format("{0:yyMMdd}", recentResultDate);

                // Weight is sent in tenths, so 72.5 becomes "0725".
                lastResultWeight = string.Format("{0:0000}", lastAnalysis.Weight.Value * 10);
            }

            // 체중계 같은 경우 사용자 정보를 입력한 몸무게를 전송한다
            if (deviceversion.ToString().IndexOf("AP") > -1)
            {
                // For "AP" versions, and for the BC560 versions below, the weight entered for the
                // member replaces the one from the last analysis.
                lastResultWeight = string.Format("{0:0000}", member.Weight * 10);
            }
            else if (deviceversion == DeviceVersion.BC560M_JP_1_0 || deviceversion == DeviceVersion.BC560M_JP_1_1)
            {
                lastResultWeight = string.Format("{0:0000}", member.Weight * 10);
            }
            else if (deviceversion == DeviceVersion.BC560_EN_1_2 || deviceversion == DeviceVersion.BC560_KR_1_2 || deviceversion == DeviceVersion.BC560_ML_1_2 || deviceversion == DeviceVersion.BC560_CN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_12 || deviceversion == DeviceVersion.BC560_CN_1_13)
            {
                lastResultWeight = string.Format("{0:0000}", member.Weight * 10);
            }

            // Field widths in order: ID 20, gender 1, age 2, present age 2, height 4, date 6,
            // weight 4, birth year 4, month 2, day 2, battery 2, image width 4, image height 3,
            // for a total of 56.
            string ResultList = id + gender + age + presentAge + presentHeight + lastResultDate + lastResultWeight + birthY + birthM + birthD + batteryInformation + imageWidth + imageHeight;

            string strTempMemberName = member.Name;

            byte[] MakeResult = MakeNameImage(NameImageBmpFullName, NameImageHexFullName, strTempMemberName, deviceversion);
            List<byte> byteListTemp = new List<byte>();
            // Encoding.ASCII turns any non-ASCII character in the fields into '?', so each
            // character stays one byte and the field widths hold.
            byteListTemp.AddRange(Encoding.ASCII.GetBytes(ResultList));
            byteListTemp.AddRange(MakeResult);

            return byteListTemp.ToArray();

        }

        // 로고 정보 생성
        public byte[] GenerateLogoInformation(string filename, DeviceVersion deviceversion)
        {

            // 단말기에 설정할 송신 데이타를 준비한다.

            string strTempLogoData = string.Empty;
            // Builds the logo record. It loads the image file, resizes it to 296 pixels wide,
            // thresholds it to black and white, packs it, and puts the "L" header in front. The
            // record is empty if the file cannot be loaded.
            int nLogoWidthLength;
            int nLogoHeightLength;

            // The listed BC560 versions use a 72-pixel-high logo; every other version uses 70.
            if (deviceversion == DeviceVersion.BC560M_JP_1_1 || deviceversion == DeviceVersion.BC560_KR_1_2 || deviceversion == DeviceVersion.BC560_ML_1_2 || deviceversion == DeviceVersion.BC560_EN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_12 || deviceversion == DeviceVersion.BC560_CN_1_13)
            {
                nLogoWidthLength = 296;
                nLogoHeightLength = m_nLogoHeightBC560MLength;

            }
            else
            {
                nLogoWidthLength = 296;
                nLogoHeightLength = m_nLogoHeightLength;
            }


            // The header is 8 ASCII characters: "L", four digits of width, and three of height,
            // for example "L0296070".
            strTempLogoData += "L";
            strTempLogoData += string.Format("{0:0000}", nLogoWidthLength);
            strTempLogoData += string.Format("{0:000}", nLogoHeightLength);

            Bitmap bmImageSource = Common.LoadBitmap(filename);

            // A file that cannot be loaded yields an empty array with no header.
            if (bmImageSource == null)
                return new byte[0];

            // The resize sets the size that the packing bounds assume: 296x70 or 296x72.
            Bitmap bmImageResized = Common.ResizeBitmap(bmImageSource, new Size(nLogoWidthLength, nLogoHeightLength));

            // 흑백처리
            int width = bmImageResized.Width;
            int height = bmImageResized.Height;
            Color pixel_min = Color.White;
            Color pixel_out;
            int count = 0;

            // First pass: finds the darkest pixel and counts the near-white ones, so the second
            // pass can choose a threshold.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    pixel_out = bmImageResized.GetPixel(i, j);
                    SearchBinary(pixel_out, ref pixel_min, ref count);
                }
            }

            // Second pass: sets every pixel to pure black or pure white using the darkest pixel
            // and the near-white count found in the first pass.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    pixel_out = bmImageResized.GetPixel(i, j);
                    BinaryConvert(ref pixel_out, pixel_min, count);
                    bmImageResized.SetPixel(i, j, pixel_out);
                }
            }

            // 모노클로 변경
            bmImageResized = BitmapTo1Bmp(bmImageResized);


            // With bRevers false, a black pixel becomes a 0 bit and a white pixel a 1 bit, the
            // opposite of the name image. This gives 2590 bytes, or 2664 for the BC560 versions.
            byte[] byteImageData = ConvertLogoImageToByteArray(bmImageResized, false, false, deviceversion);



            List<byte> byteListTemp = new List<byte>();
            byteListTemp.AddRange(Encoding.ASCII.GetBytes(strTempLogoData));
            byteListTemp.AddRange(byteImageData);

            // 로고 이미지도 이름 이미지처럼 회전시켜 전송하도록 함
            if (deviceversion == DeviceVersion.BC560M_JP_1_1 || deviceversion == DeviceVersion.BC560_KR_1_2 || deviceversion == DeviceVersion.BC560_ML_1_2 || deviceversion == DeviceVersion.BC560_EN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_12 || deviceversion == DeviceVersion.BC560_CN_1_13)
            {
                // The rotated bitmap is 72x296 and packs vertically into another 2664 bytes.
                Bitmap rotatedBitmap = rotateImage(bmImageResized, 90);
                byte[] byteData1 = ConvertLogoImageToByteArray(rotatedBitmap, false, true, deviceversion);

                // The list is rebuilt so that the header, the unrotated bytes and the rotated
                // bytes appear in that order.
                byteListTemp.Clear();
                byteListTemp.AddRange(Encoding.ASCII.GetBytes(strTempLogoData));
                byteListTemp.AddRange(byteImageData);
                byteListTemp.AddRange(byteData1);

            }
            // The record is 8 + 2590 = 2598 bytes normally, or 8 + 2664 + 2664 = 5336 bytes for
            // the listed BC560 versions.
            return byteListTemp.ToArray();



        }

        //픽셀 검사
        private void SearchBinary(Color src, ref Color srcMin, ref int WhiteCount)
        {
            //흰색구하기
            long tmp = (int)src.R + (int)src.G + (int)src.B;
            // Keeps the pixel with the smallest R+G+B sum seen so far and counts pixels whose sum
            // exceeds 700 as background. Because srcMin starts as white with a sum of 765, any
            // non-white pixel replaces it.
            if (tmp < ((srcMin.R) + (srcMin.G) + (srcMin.B)))
            {
                srcMin = src;
            }

            //배경판단
            if (tmp > (700)) { WhiteCount = WhiteCount + 1; }

        }

        //그레이 스케일 변환 - 이진 변환
        private void BinaryConvert(ref Color src, Color srcMin, int WhiteCount)
        {
            //검정색 판별
            long tmpMin = (srcMin.R) + (srcMin.G) + (srcMin.B);
            long tmp = (int)src.R + (int)src.G + (int)src.B;

            //배경판단
            if (WhiteCount > 1000)
            {
                // With more than 1000 near-white pixels, of the 20720 or 21312 in the logo, the
                // image is treated as having a light background, and a fixed cut is used: sums
                // below 700 become black.
                if (tmp < (700))
                {
                    src = Color.FromArgb(0, 0, 0);
                }
                else
                {
                    src = Color.FromArgb(255, 255, 255);
                }
            }
            else
            {
                // Otherwise only pixels within 30 of the darkest sum become black; if the darkest
                // sum is 90, pixels with sums up to 120 turn black and all others turn white.
                if (tmp <= (tmpMin + 30))
                {
                    src = Color.FromArgb(0, 0, 0);
                }
                else
                {
                    src = Color.FromArgb(255, 255, 255);
                }
            }
        }

        /// <summary>
        /// Packs a black-and-white logo bitmap in the same way as ConvertLogoImageToByteArrayName,
        /// eight pixels per byte with the first pixel in bit 7. Here, bRevers chooses whether black
        /// maps to 0 or to 1. Bounds and buffer size come from the version's logo constants, so the
        /// bitmap must already be resized, or rotated, to match them.
        /// </summary>
        private byte[] ConvertLogoImageToByteArray(Bitmap bitmap, bool bRevers, bool IsVertical, DeviceVersion deviceversion)
        {

            int y = 0;
            int count = 0;
            Color pixel;
            int grayColor;
            string strData, strTmp;
            int i1, byteData;
            int stdCount = 0;

            byte[] byteImageData = new byte[m_nLogoFileSize];
            strData = string.Empty;

            int width;
            int height;
            int full = 0;
            // The buffer created at the declaration is replaced here by the size for this version.
            if (deviceversion == DeviceVersion.BC560M_JP_1_1 || deviceversion == DeviceVersion.BC560_KR_1_2 || deviceversion == DeviceVersion.BC560_ML_1_2 || deviceversion == DeviceVersion.BC560_EN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_2 || deviceversion == DeviceVersion.BC560_CN_1_12 || deviceversion == DeviceVersion.BC560_CN_1_13)
            {
                byteImageData = new byte[m_nLogoBC560MFileSize];
                width = m_nLogoWidthBC560MLength;
                height = m_nLogoHeightBC560MLength;

            }
            else
            {
                byteImageData = new byte[m_nLogoFileSize];
                width = m_nLogoWidthLength;
                height = m_nLogoHeightLength;
            }

            // For the rotated logo, rows are the short side: 72 or 70 pixels per row, with 296
            // rows.
            if (IsVertical == false)
            {
                count = width;
                full = height;
            }
            else
            {
                count = height;
                full = width;
            }

            int x = 0;
            int errorCount = 0;
            while (true)
            {
                try
                {
                    pixel = bitmap.GetPixel(x, y);
                    grayColor = (int)pixel.R;
                    int red = (int)pixel.B;
                    int green = (int)pixel.G;

                    // With bRevers false a black pixel (red 0) becomes a 0 bit; with bRevers true
                    // it becomes a 1 bit.
                    if (bRevers == false)
                    {
                        if (grayColor == 0 && grayColor == 0 && grayColor == 0)
                            strTmp = "0";
                        else
                            strTmp = "1";
                    }
                    else
                    {
                        if (grayColor == 0 && grayColor == 0 && grayColor == 0)
                            strTmp = "1";
                        else
                            strTmp = "0";
                    }

                    strData = strData + strTmp;
                    if (strData.Length == 8)
                    {
                        byteData = 1;
                        i1 = 0;
                        do
                        {
                            if (strData.Substring(byteData - 1, 1) == "1")
                                i1 += 1 << (7 - (byteData - 1));
                            byteData++;
                        } while (strData.Length >= byteData);
                        // As with the name image, a packed byte equal to 0x2B is stored as 0x2C.
                        if (i1 == 0x2b)
                            i1 = 0x2c;
                        byteImageData[stdCount] = (byte)i1;
                        stdCount++;
                        strData = string.Empty;
                    }
                }
                catch (Exception)
                {
                    // This catches every exception, so reads outside the bitmap are skipped
                    // without adding a bit.
                    errorCount++;
                }



                count--;
                x++;
                // As in ConvertLogoImageToByteArrayName, each row reads one pixel past its length
                // and the loop reads one row past full; those out-of-range reads are skipped by
                // the catch.
                if (count < 0)
                {
                    if (IsVertical == false)
                    {
                        count = width;
                    }
                    else
                    {
                        count = height;
                    }

                    x = 0;
                    y = y + 1;

                    if (full < y)
                    {
                        break;
                    }

                }
            }

            return byteImageData;
        }

        /// <summary>
        /// Returns 12 ASCII bytes of the time as yyMMddHHmmss. The invariant culture keeps the
        /// digits and separators independent of the machine's locale.
        /// </summary>
        public byte[] GenerateTimeWrite(System.DateTime dateTime)
        {
            string strDate = dateTime.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture);
            return Encoding.ASCII.GetBytes(strDate.ToString());
        }
    }
}
