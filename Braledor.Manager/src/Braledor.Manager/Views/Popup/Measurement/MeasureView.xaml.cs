/*
 * A popup body that shows one of four stages of a body measurement: ready, in progress, failed, or
 * completed. Each public SetContent method records the stage in MeasureMode, then fills the title,
 * message and the three buttons, and finishes by calling SetPopupImage. SetPopupImage reads that
 * mode along with IsMale and IsChild to choose between a static picture and a looping animation.
 * Callers should set TotalCount, CurrentCount, IsMale and IsChild before calling a SetContent
 * method, because the title counter and the image are computed from them at that moment.
 */
using System;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Input;
using WpfAnimatedGif;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using MaterialDesignThemes.Wpf;
using Braledor.Manager;

namespace Braledor.Manager.Views.Popup.Measurement
{
    public partial class MeasureView : UserControl
    {
        #region public

        /// <summary>
        /// Becomes true the first time the Measuring stage loads its animation, so later Measuring
        /// renders keep the animated source already attached instead of building a new one.
        /// </summary>
        private bool IsMeasurement;
        /// <summary>
        /// Records the flag passed to SetContentMeasureCompleted, which chose the caption on
        /// FirstButton.
        /// </summary>
        public bool IsNext { get; private set; }
        /// <summary>
        /// The last stage shown; SetPopupImage branches on it and SetContentMeasuring uses it to
        /// skip repeated calls.
        /// </summary>
        public MeasureMode MeasureMode { get; private set; }
        /// <summary>
        /// Shown with TotalCount as "current/total" in the title whenever TotalCount is not 1; it
        /// starts at 1 and nothing here advances it.
        /// </summary>
        public int CurrentCount { get; set; }
        public int TotalCount { get; set; }
        /// <summary>
        /// Together with IsChild this picks one of four image variants; the four combinations are
        /// covered exhaustively, so exactly one branch always runs.
        /// </summary>
        public bool IsMale { get; set; }
        public bool IsChild { get; set; }
        public MeasureView()
        {
            this.InitializeComponent();
            this.CurrentCount = 1;
            IsMeasurement = false;
            // Only the "ru-RU" and "pl-PL" tags lower the three button fonts to 15; every other
            // language keeps the size set in the XAML.
            if (Properties.Settings.Default.LanguageTag.Equals("ru-RU") || Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                this.FirstButton.FontSize = 15.0f;
                this.SecondButton.FontSize = 15.0f;
                this.ThirdButton.FontSize = 15.0f;
            }
        }
        /// <summary>
        /// Shows only a Close button. Example: with TotalCount 3 and CurrentCount 2, the title
        /// becomes the MeasureReady text followed by " 2/3".
        /// </summary>
        public void SetContentMeasureReady(string name, string idnumber, string gender)
        {
            string strName = this.GetNameSubstring(name, 20);
            this.MeasureMode = MeasureMode.MeasureReady;
            this.Title.Text = (1 == this.TotalCount) ? Properties.Resources.MeasureReady : string.Format("{0} {1}/{2}", Properties.Resources.MeasureReady, this.CurrentCount, this.TotalCount);
            // When the zone code is 1, the second format argument is the id number plus one of two
            // fixed suffixes, chosen by whether gender equals "1"; any other gender value, null
            // included, gets the second suffix.
            if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 1)
            {
                var genderStr = "";
                if (gender == "1")
                    genderStr = idnumber.ToString()+" / 남";
                    else
                    genderStr = idnumber.ToString()+" / 여";
                this.Message.Text = string.Format(Properties.Resources.MessageMeasuringReady, strName, genderStr);
            }
            else
                this.Message.Text = string.Format(Properties.Resources.MessageMeasuringReady, strName, idnumber);
            this.ThirdButton.Content = Properties.Resources.Close;
            this.FirstButton.Visibility = System.Windows.Visibility.Collapsed;
            this.SecondButton.Visibility = System.Windows.Visibility.Collapsed;
            this.ThirdButton.Visibility = System.Windows.Visibility.Visible;
            this.SetPopupImage();
        }
        public void SetContentMeasuring(string name, string idnumber, string gender)
        {
            // A repeated Measuring call leaves the screen unchanged, so the title and message are
            // not rebuilt on every update.
            if (this.MeasureMode == MeasureMode.Measuring) return;

            string strName = this.GetNameSubstring(name, 20);
            // When all three buttons are visible, the completed layout is on screen; returning
            // here stops a late Measuring call from replacing it.
            if (this.FirstButton.Visibility == System.Windows.Visibility.Visible &&
               this.SecondButton.Visibility == System.Windows.Visibility.Visible &&
               this.ThirdButton.Visibility == System.Windows.Visibility.Visible)
                return;
            this.MeasureMode = MeasureMode.Measuring;
            this.Title.Text = (1 == this.TotalCount) ? Properties.Resources.MeasureProgress : string.Format("{0} {1}/{2}", Properties.Resources.MeasureProgress, this.CurrentCount, this.TotalCount);
            if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 1)
            {
                var genderStr = "";
                if (gender == "1")
                    genderStr = idnumber.ToString() + " / 남";
                else
                    genderStr = idnumber.ToString() + " / 여";
                this.Message.Text = string.Format(Properties.Resources.MessageMeasuringReady, strName, genderStr);
            }
            else
                this.Message.Text = string.Format(Properties.Resources.MessageMeasuringReady, strName, idnumber);

            this.ThirdButton.Content = Properties.Resources.Close;
            this.FirstButton.Visibility = System.Windows.Visibility.Collapsed;
            this.SecondButton.Visibility = System.Windows.Visibility.Collapsed;
            this.ThirdButton.Visibility = System.Windows.Visibility.Visible;
            this.SetPopupImage();
        }
        /// <summary>
        /// The title has no counter in this stage; Yes and No sit on SecondButton and ThirdButton
        /// while FirstButton is collapsed.
        /// </summary>
        public void SetContentMeasureFail(string name, string idnumber)
        {
            string strName = this.GetNameSubstring(name, 20);
            this.MeasureMode = MeasureMode.MeasureFail;
            this.Title.Text = Properties.Resources.MeasureFail;
            this.Message.Text = string.Format(Properties.Resources.MessageMeasureFail, strName, idnumber);

            this.SecondButton.Content = Properties.Resources.Yes;
            this.ThirdButton.Content = Properties.Resources.No;
            this.FirstButton.Visibility = System.Windows.Visibility.Collapsed;
            this.SecondButton.Visibility = System.Windows.Visibility.Visible;
            this.ThirdButton.Visibility = System.Windows.Visibility.Visible;
            this.SetPopupImage();
        }
        /// <summary>
        /// The message is shown as given, without the name shortening that the other stages apply.
        /// </summary>
        public void SetContentMeasureCompleted(bool isNext, string message)
        {
            this.MeasureMode = MeasureMode.MeasureCompleted;
            this.IsNext = isNext;
            this.Title.Text = (1 == this.TotalCount) ? Properties.Resources.MeasureCompleted : string.Format("{0} {1}/{2}", Properties.Resources.MeasureCompleted, this.CurrentCount, this.TotalCount);
            this.Message.Text = message;
            // FirstButton reads "next member" when isNext is true and "remeasure" otherwise;
            // callers can read IsNext afterwards to tell which action it offers.
            this.FirstButton.Content = (isNext) ? Properties.Resources.NextMemberMeasure : Properties.Resources.Remeasure;
            this.SecondButton.Content = Properties.Resources.ViewResults;
            this.ThirdButton.Content = Properties.Resources.Cancel;
            
            this.FirstButton.Visibility = System.Windows.Visibility.Visible;
            this.SecondButton.Visibility = System.Windows.Visibility.Visible;
            this.ThirdButton.Visibility = System.Windows.Visibility.Visible;
            this.SetPopupImage();
        }

        /// <summary>
        /// There are three paths: Fail shows a static fail picture, Measuring shows the looping
        /// animation, and every other mode (ready, completed) shows a static popup picture.
        /// </summary>
        private void SetPopupImage()
        {
            if (this.MeasureMode == MeasureMode.MeasureFail)
            {
                // These checks compare exact values, so an image that is Collapsed stays
                // collapsed; only Hidden and Visible are swapped here.
                if (MeasureImageGif.Visibility == Visibility.Visible)
                {
                    MeasureImageGif.Visibility = Visibility.Hidden;
                }
                if (MeasureImage.Visibility == Visibility.Hidden)
                {
                    MeasureImage.Visibility = Visibility.Visible;
                }
                if (IsMale && IsChild)
                {
                    MeasureImage.Source = new BitmapImage(new Uri ("/Resources/userinfo_image_inbody_fail_boy.png", UriKind.Relative));
                }
                else if (!IsMale && IsChild)
                {
                    MeasureImage.Source = new BitmapImage(new Uri("/Resources/userinfo_image_inbody_fail_girl.png", UriKind.Relative));
                }
                else if (IsMale && !IsChild)
                {
                    MeasureImage.Source = new BitmapImage(new Uri("/Resources/userinfo_image_inbody_fail_male.png", UriKind.Relative));
                }
                else if (!IsMale && !IsChild)
                {
                    MeasureImage.Source = new BitmapImage(new Uri("/Resources/userinfo_image_inbody_fail_female.png", UriKind.Relative));
                }
            }
            else if (this.MeasureMode == MeasureMode.Measuring)
            {
                if (MeasureImageGif.Visibility == Visibility.Hidden)
                {
                    MeasureImageGif.Visibility = Visibility.Visible;
                }
                if (MeasureImage.Visibility == Visibility.Visible)
                {
                    MeasureImage.Visibility = Visibility.Hidden;
                }
                // The animated GIF is decoded and attached only once, so the gender and child
                // choice made on that first render is the one that stays.
                if (!IsMeasurement)
                {
                    IsMeasurement = true;
                    var image = new BitmapImage();
                    image.BeginInit();
                    if (IsMale && IsChild)
                    {
                        image.UriSource = new Uri("/Resources/userinfo_image_popup_animation_boy.gif", UriKind.Relative);
                    }
                    else if (!IsMale && IsChild)
                    {
                        image.UriSource = new Uri("/Resources/userinfo_image_popup_animation_girl.gif", UriKind.Relative);
                    }
                    else if (IsMale && !IsChild)
                    {
                        image.UriSource = new Uri("/Resources/userinfo_image_popup_animation.gif", UriKind.Relative);
                    }
                    else if (!IsMale && !IsChild)
                    {
                        image.UriSource = new Uri("/Resources/userinfo_image_popup_animation_woman.gif", UriKind.Relative);
                    }
                    image.EndInit();
                    ImageBehavior.SetAnimatedSource(MeasureImageGif, image);
                }
                // This is set on every Measuring render, so the animation loops without end while
                // that stage is shown.
                ImageBehavior.SetRepeatBehavior(MeasureImageGif, RepeatBehavior.Forever);
            }
            else
            {
                // The ready and completed stages share this branch; the animation is hidden and
                // the static picture shown in its place.
                if (MeasureImageGif.Visibility == Visibility.Visible)
                {
                    MeasureImageGif.Visibility = Visibility.Hidden;
                }
                if (MeasureImage.Visibility == Visibility.Hidden)
                {
                    MeasureImage.Visibility = Visibility.Visible;
                }
                if (IsMale && IsChild)
                {
                    // The BeginInit and EndInit pair is needed because UriSource can only be
                    // assigned inside an initialization block on a BitmapImage.
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    
                    image.UriSource = new Uri("/Resources/userinfo_image_inbody_popup_boy.png", UriKind.Relative);
                    image.EndInit();
                    MeasureImage.Source = image;
                }
                else if (!IsMale && IsChild)
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();

                    image.UriSource = new Uri("/Resources/userinfo_image_inbody_popup_girl.png", UriKind.Relative);
                    image.EndInit();
                    MeasureImage.Source = image;
                }
                
                else if (IsMale && !IsChild)
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();

                    image.UriSource = new Uri("/Resources/userinfo_image_inbody_popup_m.png", UriKind.Relative);
                    image.EndInit();
                    MeasureImage.Source = image;
                }
                else if (!IsMale && !IsChild)
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();

                    image.UriSource = new Uri("/Resources/userinfo_image_inbody_popup_f.png", UriKind.Relative);
                    image.EndInit();
                    MeasureImage.Source = image;
                }
            }
        }

        /// <summary>
        /// Shortens name to at most nIndex characters and adds "..." when it is cut. Example: a
        /// 25-character name with nIndex 20 returns the first 20 characters plus "...", 23 in all.
        /// A name of exactly 20 comes back unchanged, and null gives an empty string.
        /// </summary>
        public string GetNameSubstring(string name, int nIndex)
        {
            string retName = string.Empty;
            if (name == null)
                retName = string.Empty;
            else if (name.Length > nIndex)
                retName = name.Substring(0, nIndex) + "...";
            else
                retName = name;
            // Every SetContent method except the completed one passes 20, so names longer than
            // that appear cut in the message.
            return retName;
        }

        #endregion

        private void MeasureView_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
