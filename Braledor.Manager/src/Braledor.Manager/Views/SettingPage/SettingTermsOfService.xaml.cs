/*
 * Loads an RTF terms-of-service text into a RichTextBox and makes its links and keys work. The
 * text is chosen from the saved language tag and an application-level integer flag. The
 * constructor does all of the loading, in a fixed order: InitializeComponent creates the text box,
 * the RTF is loaded, the hyperlink handler is attached, and a font override is applied last so it
 * reaches the loaded content. Hyperlink clicks open in the shell, and arrow and page keys scroll
 * the box by a fixed step.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;
using Braledor.Resources;
using Spr = Braledor.Manager.Properties.Settings;
using System.Windows.Navigation;

namespace Braledor.Manager.Views.SettingPage
{
    /// <summary>
    /// SettingTermsOfService.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingTermsOfService : UserControl
    {
        public SettingTermsOfService()
        {
            InitializeComponent();
            string languageTag = Spr.Default.LanguageTag;
            string text = string.Empty;
            // A value of 0 selects the keys that contain "plus__"; any other value selects the
            // plain keys.
            int isBraledorPlus = ((App)Application.Current).IsBraledorManagerPlus;

            // Tags that are not listed fall back to the English keys, and so does zh-TW. Some
            // suffixes differ from the tag: ko-KR gives kr, ja-JP gives jp and zh-CN gives cn. For
            // example, "ko-KR" with a flag of 1 loads "terms_of_service_kr".
            if (languageTag == "en-US")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__en") : ResultResources.GetResultRtf("terms_of_service_en");
            }
            else if (languageTag == "ko-KR")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__kr") : ResultResources.GetResultRtf("terms_of_service_kr");
            }
            else if (languageTag == "de-DE")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__de") : ResultResources.GetResultRtf("terms_of_service_de");
            }
            else if (languageTag == "ja-JP")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__jp") : ResultResources.GetResultRtf("terms_of_service_jp");
            }
            else if (languageTag == "zh-TW")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__en") : ResultResources.GetResultRtf("terms_of_service_en");
            }
            else if (languageTag == "zh-CN")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__cn") : ResultResources.GetResultRtf("terms_of_service_cn");
            }
            else if (languageTag == "es-ES")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__es") : ResultResources.GetResultRtf("terms_of_service_es");
            }
            else if (languageTag == "ru-RU")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__ru") : ResultResources.GetResultRtf("terms_of_service_ru");
            }
            else if (languageTag == "tr-TR")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__tr") : ResultResources.GetResultRtf("terms_of_service_tr");
            }
            else if (languageTag == "pl-PL")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__pl") : ResultResources.GetResultRtf("terms_of_service_pl");
            }
            else if (languageTag == "it-IT")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__it") : ResultResources.GetResultRtf("terms_of_service_it");
            }
            else if (languageTag == "fr-FR")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__fr") : ResultResources.GetResultRtf("terms_of_service_fr");
            }
            else if (languageTag == "th-TH")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__th") : ResultResources.GetResultRtf("terms_of_service_th");
            }
            else if (languageTag == "pt-PT")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__pt") : ResultResources.GetResultRtf("terms_of_service_pt");
            }
            else if (languageTag == "nl-NL")
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__nl") : ResultResources.GetResultRtf("terms_of_service_nl");
            }
            else
            {
                text = isBraledorPlus == 0 ? ResultResources.GetResultRtf("terms_of_service_plus__en") : ResultResources.GetResultRtf("terms_of_service_en");
            }

            // The handler is added on the text box itself, so it receives RequestNavigate events
            // that bubble up from any hyperlink inside the loaded document.
            SetRichTextBox(text, TermsOfServiceTextBox);
            TermsOfServiceTextBox.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(HyperLink_RequestNavigate));

            // Must run after the load, because ApplyPropertyValue changes only the content already
            // in the range; loading new RTF later would drop the font. It reads the setting again,
            // which gives the same value as languageTag.
            if (Spr.Default.LanguageTag.Equals("zh-CN"))
            {
                TextRange documentRange = new TextRange(TermsOfServiceTextBox.Document.ContentStart, TermsOfServiceTextBox.Document.ContentEnd);
                documentRange.ApplyPropertyValue(RichTextBox.FontFamilyProperty, "Microsoft Yahei");
            }
        }

        private void SetRichTextBox(string text, RichTextBox textBox)
        {
            // The string is turned into bytes with Encoding.Default before TextRange.Load parses
            // them as RTF. The range spans the whole document, so loading replaces whatever the
            // box held.
            MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(text));
            TextRange range = new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd);
            range.Load(stream, DataFormats.Rtf);
        }

        private void HyperLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI through the shell. Setting Handled stops the event
            // from being processed further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        /// <summary>
        /// Each Up or PageUp press moves the view 20 units up, and each Down or PageDown press
        /// moves it 20 units down; page keys use the same step as arrows. From an offset of 100,
        /// Down scrolls to 120. Any other key scrolls to the current offset, which leaves the view
        /// unchanged. The event is not marked handled, so the text box still processes the key as
        /// well.
        /// </summary>
        private void RichTextBox_PrevKeyDown(object sender, KeyEventArgs e)
        {
           try
            {
                var offset = TermsOfServiceTextBox.VerticalOffset;

                if(e.Key.Equals(Key.Up) || e.Key.Equals(Key.PageUp))
                {
                    offset -= 20.0f;
                }
                else if (e.Key.Equals(Key.Down) || e.Key.Equals(Key.PageDown))
                {
                    offset += 20.0f;
                }

                TermsOfServiceTextBox.ScrollToVerticalOffset(offset);
            }
            catch(Exception) { }
        }
    }
}
