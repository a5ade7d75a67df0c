/*
 * Turns the pressure readings of an Analysis into bindable blood-pressure values for display.
 * Setting Analysis hides the panel when neither arm has a positive diastolic reading. Otherwise it
 * fills in the left and right readings, the left-right differences, the pulse and the unit labels.
 * DiastolicPressure and SystolicPressure are derived values that prefer the right arm and fall
 * back to the left. Each left or right setter also raises a change for the matching derived
 * property, so bindings to the derived values stay current.
 */
using System;
using System.Windows;
using Braledor.Api.Model;

namespace Braledor.Manager.Domain
{
    internal class BloodPressureViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private Analysis _analysis;

        private int _leftDiastolicPressure;
        private int _leftSystolicPressure;
        private int _rightDiastolicPressure;
        private int _rightSystolicPressure;
        private int _leftrightDiastolicPressureDifference;
        private int _leftrightSystolicPressureDifference;
        private int _pulse;
        /// <summary>
        /// Starts as Visible, the default value of the enum, until the first Analysis is assigned.
        /// </summary>
        private Visibility _visibilityBloodPressure;
        private string _UnitmmHg;
        private string _UnitPulse;

        public Analysis Analysis
        {
            get { return this._analysis; }
            set
            {
                // The analysis is stored before its Pressure is read, so a null value or a null
                // Pressure throws after the field has already changed.
                this._analysis = value;

                // Only the diastolic readings decide whether the panel is shown. When it is
                // collapsed, nothing is cleared, so the readings, units and differences keep the
                // values from the previous visible analysis.
                if(this._analysis.Pressure.LeftDiastolicPressure <= 0 && this._analysis.Pressure.RightDiastolicPressure <= 0)
                {
                    this.VisibilityBloodPressure = Visibility.Collapsed;
                }
                else
                {
                    // The individual readings are assigned before the differences are computed,
                    // because the difference lines read these properties back.
                    this.VisibilityBloodPressure = Visibility.Visible;
                    this.LeftDiastolicPressure = this._analysis.Pressure.LeftDiastolicPressure;
                    this.LeftSystolicPressure = this._analysis.Pressure.LeftSystolicPressure;
                    this.RightDiastolicPressure = this._analysis.Pressure.RightDiastolicPressure;
                    this.RightSystolicPressure = this._analysis.Pressure.RightSystolicPressure;
                    // A difference is only meaningful when both arms have a positive reading;
                    // otherwise it is 0. For example, left 80 and right 86 give 6, while left 80
                    // and right 0 give 0.
                    this.LeftrightDiastolicPressureDifference = (this.LeftDiastolicPressure <= 0 || this.RightDiastolicPressure <= 0) ? 0 : Math.Abs(this.LeftDiastolicPressure - this.RightDiastolicPressure);
                    // Works the same way for systolic readings; for example, left 130 and right
                    // 122 give an absolute difference of 8.
                    this.LeftrightSystolicPressureDifference = (this.LeftSystolicPressure <= 0 || this.RightSystolicPressure <= 0) ? 0 : Math.Abs(this.LeftSystolicPressure - this.RightSystolicPressure);
                    this.Pulse = this._analysis.Pressure.Pulse;

					// The unit labels are filled only in the visible branch, so they stay unset
					// until the first analysis that has a diastolic reading.
					this.UnitmmHg = Properties.Resources.UnitBlood;
					this.UnitPulse = Properties.Resources.UnitPulse;
                }
            }
        }
        /// <summary>左血圧(拡張期)通知プロパティ
        /// 
        /// 左下の血圧(拡張期)を取得または設定する。
        /// </summary>
        public int LeftDiastolicPressure
        {
            get { return this._leftDiastolicPressure; }
            set
            {
                this._leftDiastolicPressure = value;
                this.RaisePropertyChanged("LeftDiastolicPressure");
                // Notifies the derived DiastolicPressure as well, because its getter reads this
                // field when the right reading is missing.
                this.RaisePropertyChanged("DiastolicPressure");
            }
        }
        /// <summary>左血圧(収縮期)通知プロパティ
        /// 
        /// 左上の血圧(収縮期)を取得または設定する。
        /// </summary>
        public int LeftSystolicPressure
        {
            get { return this._leftSystolicPressure; }
            set
            {
                this._leftSystolicPressure = value;
                this.RaisePropertyChanged("LeftSystolicPressure");
                this.RaisePropertyChanged("SystolicPressure");
            }
        }
        /// <summary>
        /// Returns the right reading when it is positive, and the left reading otherwise. For
        /// example, right 0 and left 80 give 80, while right 86 and left 80 give 86.
        /// </summary>
        public int DiastolicPressure
        {
            get
            {
                if(this._rightDiastolicPressure <= 0)
                {
                    return this._leftDiastolicPressure;
                }
                else
                {
                    return this._rightDiastolicPressure;
                }
            }
        }
        /// <summary>右血圧(拡張期)通知プロパティ
        /// 
        /// 右下の血圧(拡張期)を取得または設定する。
        /// </summary>
        public int RightDiastolicPressure
        {
            get { return this._rightDiastolicPressure; }
            set
            {
                this._rightDiastolicPressure = value;
                this.RaisePropertyChanged("RightDiastolicPressure");
                this.RaisePropertyChanged("DiastolicPressure");
            }
        }
        /// <summary>
        /// Uses the same right-first rule as DiastolicPressure, applied to the systolic readings.
        /// </summary>
        public int SystolicPressure
        {
            get
            {
                if (this._rightSystolicPressure <= 0)
                {
                    return this._leftSystolicPressure;
                }
                else
                {
                    return this._rightSystolicPressure;
                }
            }
        }
        /// <summary>右血圧(収縮期)通知プロパティ
        /// 
        /// 右上の血圧(収縮期)を取得または設定する。
        /// </summary>
        public int RightSystolicPressure
        {
            get { return this._rightSystolicPressure; }
            set
            {
                this._rightSystolicPressure = value;
                this.RaisePropertyChanged("RightSystolicPressure");
                this.RaisePropertyChanged("SystolicPressure");
            }
        }
        /// <summary>左右血圧差(拡張期)通知プロパティ
        /// 
        /// 左右下の血圧差(拡張期)を取得または設定する。
        /// </summary>
        public int LeftrightDiastolicPressureDifference
        {
            get { return this._leftrightDiastolicPressureDifference; }
            set
            {
                this._leftrightDiastolicPressureDifference = value;
                this.RaisePropertyChanged("LeftrightDiastolicPressureDifference");
            }
        }
        /// <summary>左右血圧差(収縮期)通知プロパティ
        /// 
        /// 左右上の血圧差(収縮期)を取得または設定する。
        /// </summary>
        public int LeftrightSystolicPressureDifference
        {
            get { return this._leftrightSystolicPressureDifference; }
            set
            {
                this._leftrightSystolicPressureDifference = value;
                this.RaisePropertyChanged("LeftrightSystolicPressureDifference");
            }
        }
        /// <summary>脈拍通知プロパティ
        /// 
        /// 脈拍を取得または設定する。
        /// </summary>
        public int Pulse
        {
            get { return this._pulse; }
            set
            {
                this._pulse = value;
                this.RaisePropertyChanged("Pulse");
            }
        }
        /// <summary>単位mmHg通知プロパティ
        /// 
        /// 単位mmHgを取得または設定する。
        /// </summary>
        public string UnitmmHg
        {
            get { return this._UnitmmHg; }
            set
            {
                this._UnitmmHg = value;
                this.RaisePropertyChanged("UnitmmHg");
            }
        }
        /// <summary>単位/min通知プロパティ
        /// 
        /// 単位/minを取得または設定する。
        /// </summary>
        public string UnitPulse
        {
            get { return this._UnitPulse; }
            set
            {
                this._UnitPulse = value;
                this.RaisePropertyChanged("UnitPulse");
            }
        }

        public Visibility VisibilityBloodPressure
        {
            get { return this._visibilityBloodPressure; }
            private set
            {
                // Notifies only on a real change, so assigning the same visibility again raises
                // nothing.
                if (this._visibilityBloodPressure != value)
                {
                    this._visibilityBloodPressure = value;
                    this.RaisePropertyChanged("VisibilityBloodPressure");
                }
            }
        }
    }
}
