/*
 * A control that asks the server for a member's QR data on a given date and shows it as a QR code
 * image. The request path is built from the analysis's MEMBERID and STDDATE. On an OK response the
 * bcadata field is reshaped, appended to a fixed URL prefix, encoded by ZXing at the image
 * element's size and loaded into that element. Any other status leaves the image hidden.
 */
using Newtonsoft.Json;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ZXing;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Manager.Views.Popup.ProgressBar;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Io;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json.Linq;
using RestSharp;
using static Braledor.Manager.App;

namespace Braledor.Manager.Views.Popup.QRCode
{
    /// <summary>
    /// Interaction logic for QRCode.xaml
    /// </summary>
    public partial class QRCode : UserControl
    {
        public QRCode(Analysis analysis)
        {
            BraledorApi client = ((App)Application.Current).BraledorRestClient;

            InitializeComponent();

            client = ((App)Application.Current).BraledorRestClient;

            // The image stays hidden until a code has been rendered, so a failed request shows
            // nothing.
            imageBarcodeEncoder.Visibility = Visibility.Hidden;

            client.Analysis.Find(analysis.MEMBERID + "/" + analysis.STDDATE + "/qrcode", null, delegate (IRestResponse<Analysis> response, RestRequestAsyncHandle handle)
            {
                // 콜백은 다른 스레드에서 온다: 화면 요소는 UI 스레드에서 바꾼다
                Dispatcher.Invoke(() => {
                switch(response.StatusCode)
                {                    
                    case System.Net.HttpStatusCode.OK:

                        var sURL = "https://qr.vendor.example/report?bcadata=";

                        var qrCodeResult = response.Content;

                        // The response must be a JSON object with a bcadata field; if the field is
                        // missing, the indexer gives null and ToString throws.
                        JObject joResult = JObject.Parse(qrCodeResult);
                        string strBcaData;
                        strBcaData = joResult["bcadata"].ToString();

                        // Keeps the first four characters, drops characters 4 to 7 and puts "0102"
                        // in their place, so "ABCDEFGHIJ" becomes "ABCD0102IJ"; a string shorter
                        // than eight characters makes Substring throw.
                        string BcaData = strBcaData.Substring(0, 4);
                        string strBcaBody = strBcaData.Substring(8, strBcaData.Length - 8);
                        BcaData = BcaData + "0102" + strBcaBody;
                        // Spaces are replaced with '*' before the text goes into the QR payload.
                        BcaData = BcaData.Replace(" ", "*");

                        BarcodeWriter barcode = new BarcodeWriter();
                        barcode.Format = ZXing.BarcodeFormat.QR_CODE;
                        // With a margin of 0 the code fills the whole width and height taken from
                        // the XAML image element.
                        barcode.Options = new ZXing.Common.EncodingOptions()
                        {
                            Height = (int)imageBarcodeEncoder.Height,
                            Width = (int)imageBarcodeEncoder.Width,
                            Margin = 0
                        };

                        var barcodeQR = barcode.Write(sURL + BcaData);

                        var memoryStream = new MemoryStream();

                        barcodeQR.Save(memoryStream,
                            System.Drawing.Imaging.ImageFormat.Png);
                        memoryStream.Position = 0;

                        var bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.StreamSource = memoryStream;
                        // OnLoad reads the whole PNG during EndInit, so the bitmap no longer
                        // depends on the stream afterwards.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.EndInit();

                        imageBarcodeEncoder.Source = bitmapImage;
                        imageBarcodeEncoder.Visibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
                });
            });
        }
    }
}
