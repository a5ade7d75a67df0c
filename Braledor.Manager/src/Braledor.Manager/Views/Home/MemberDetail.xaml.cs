/*
 * Side panel for one member. The Member setter binds the info panel. Picking an entry in the
 * activity list loads that analysis from the server and hands it, with its earlier history, to the
 * analyze page. The owner fills Analyses and Activities, and sets SelectedIndexNotUse while
 * filling so the selection handler stays quiet. DeleteAnalyze drops a date and asks the window to
 * reload the member.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Braledor.Api.Model;
using Braledor.Manager.Domain;
using RestSharp;

namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// 회원 상세 옆 패널 (회원 정보, 측정 목록).
    /// </summary>
    public partial class MemberDetail : UserControl
    {
        private Member _member;

        public MemberDetail()
        {
            InitializeComponent();
            // The list box is bound once here, and later updates flow through the observable
            // collection.
            ActivityListBox.ItemsSource = Activities;
        }

        public Member Member
        {
            get { return _member; }
            set
            {
                _member = value;
                MemberInfoPanel.DataContext = value;
            }
        }

        /// <summary>보고 있는 측정</summary>
        public Analysis Analysis { get; set; }

        /// <summary>회원의 측정 stdDate 목록 (최근 순)</summary>
        public List<string> Analyses { get; set; } = new List<string>();

        public ObservableCollection<MemberActivityViewModel> Activities { get; } = new ObservableCollection<MemberActivityViewModel>();

        /// <summary>목록을 채우는 동안 선택 변경을 무시</summary>
        public bool SelectedIndexNotUse { get; set; }

        /// <summary>
        /// 측정 선택: 그 측정과 이전 측정들(결과지 이력)을 분석 화면에 보인다
        /// </summary>
        public void ActivityListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedIndexNotUse || Member == null || !(ActivityListBox.SelectedItem is MemberActivityViewModel activity) || activity.AnalysisID == null)
            {
                return;
            }

            // Nothing happens unless the hosting window is currently showing the analyze page.
            if (!((Window.GetWindow(this) as BraledorWindow)?.MainContent.Content is AnalyzePage.AnalyzePage analyzePage))
            {
                return;
            }

            IRestResponse<Analysis> response = ((App)Application.Current).BraledorRestClient.Analysis.Find(Member.MemberId, activity.AnalysisID);
            // A failed lookup is ignored and the previously viewed Analysis is kept.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            Analysis = response.Data;
            // History starts at the selected entry and takes at most eight. With Analyses
            // [a,b,c,d], choosing c gives [c,d]. An ID not in the list gives IndexOf -1, which is
            // clamped to 0, so history starts from the first entry.
            string[] history = Analyses.Skip(System.Math.Max(0, Analyses.IndexOf(activity.AnalysisID))).Take(8).ToArray();
            analyzePage.ActivityList_SelectionChanged(Member, Analysis, history);
        }

        /// <summary>
        /// 측정을 지운 뒤 회원의 측정 목록을 다시 읽는다
        /// </summary>
        public void DeleteAnalyze(Analysis analysis, Member member)
        {
            Analyses.Remove(analysis?.STDDATE);
            (Window.GetWindow(this) as BraledorWindow)?.SelectedMemberChanged();
        }
    }
}
