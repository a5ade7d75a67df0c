using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Braledor.Api.Model
{
    /// <summary>
    /// 変動情報取得
    /// </summary>
    public class Accumulate
    {
        /// <summary>
        /// 部位別筋肉バランス
        /// </summary>
        public string Accumulation { get; set; }
        /// <summary>
        /// 部位別カロリー収支バランス
        /// </summary>
        public string AccumulationKiko { get; set; }
    }

    /// <summary>
    /// アクティビティーの取得
    /// </summary>
    public class Activities
    {
        /// <summary>
        /// アクティビティ―総数
        /// </summary>
        public decimal TotalActivityCount { get; set; }   
        /// <summary>
        /// 会員登録日
        /// </summary>
        public string JoinDate { get; set; }             
        /// <summary>
        /// アクティビティーリスト
        /// </summary>
        public List<Activity> ActivityList { get; set; }
    }

    /// <summary>
    /// アクティビティー User情報追加
    /// </summary>
    public class Activity
    {
        /// <summary>
        /// 会員番号
        /// </summary>
        public string MemberId { get; set; }
        /// <summary>
        /// 測定基準日
        /// </summary>
        public string StdDate { get; set; }
        /// <summary>
        /// 測定時間
        /// </summary>
        public string AnalysisDate { get; set; }
        /// <summary>
        /// 情報単位フラグ
        /// </summary>
        public int IsKgLb { get; set; }
        /// <summary>
        /// 体重
        /// </summary>
        public decimal Weight { get; set; }
        /// <summary>
        /// 体脂肪量
        /// </summary>
        public decimal BodyFatMass { get; set; }
        /// <summary>
        /// 筋肉量
        /// </summary>
        public decimal MuscleMass { get; set; }
    }
}
