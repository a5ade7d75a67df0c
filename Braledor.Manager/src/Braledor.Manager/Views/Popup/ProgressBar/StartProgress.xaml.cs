/*
 * A topmost window with a progress bar from 0 to 100 and a percentage label. Callers can drive it
 * through SetValue, or the bool constructor can animate it with a timer that closes the window
 * when it reaches 100. Only that constructor creates the timer, so the Closed handler checks it
 * for null before stopping it.
 */
using System;
using System.Windows;
using Braledor.Io;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using Braledor.Api;
using System.Windows.Threading;

namespace Braledor.Manager.Views.Popup.ProgressBar
{
    /// <summary>
    /// Interaction logic for StartProgress.xaml
    /// </summary>
    public partial class StartProgress : MetroWindow
    {
        /// <summary>
        /// Current value of the timer-driven animation, advanced in steps of 20.
        /// </summary>
        private int nAutoProgress = 0;
        DispatcherTimer tmProgress = null;

        public StartProgress()
        {
            InitializeComponent();
            
            this.ProgressBar.Minimum = (double)0;
            this.ProgressBar.Maximum = (double)100;

            this.Topmost = true;
        }

        /// <summary>
        /// IsAuto is not read; choosing this overload is what starts the 100 ms timer.
        /// </summary>
        public StartProgress(bool IsAuto)
        {
            InitializeComponent();

            this.ProgressBar.Minimum = (double)0;
            this.ProgressBar.Maximum = (double)100;

            tmProgress = new DispatcherTimer();
            tmProgress.Interval = TimeSpan.FromMilliseconds(100);
            tmProgress.Tick += new EventHandler(tmProgressChecker);
            tmProgress.Start();

            this.Topmost = true;
        }

        private void StartProgress_OnClosed(object sender, EventArgs e)
        {
            if (tmProgress != null)
            {
                tmProgress.Stop();
            }            
        }

        /// <summary>
        /// Values above 100 are clamped, values below zero are not, and an exception is written to
        /// the console instead of propagating.
        /// </summary>
        public void SetValue(int nValue)
        {
            try
            {
                if (nValue > 100) nValue = 100;

                this.ProgressTitleTextBlockPercent.Text = " (" + nValue.ToString() + "%)";
                this.ProgressBar.Value = nValue;
            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
            }

        }

        private void tmProgressChecker(object sender, EventArgs e)
        {
            try
            {
                // The value steps 20, 40, 60, 80, 100, and the window closes at 100 before the
                // wrap to 0 can happen, so five ticks (about half a second) end the animation.
                nAutoProgress = nAutoProgress + 20 > 100 ? 0 : nAutoProgress + 20;
                SetValue(nAutoProgress);
                // Invoking an empty delegate at Background priority lets higher-priority queued
                // work, such as rendering the new value, run before the tick goes on.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                if(nAutoProgress >= 100)
                {
                    tmProgress.Stop();
                    this.Close();                   
                }
                    
            }
            catch 
            {
            }

        }



    }
}
