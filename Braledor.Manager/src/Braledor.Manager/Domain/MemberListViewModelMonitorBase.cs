/*
 * Shared base for member list view models. It holds the visible rows and paging counts and, when
 * given a DataHandler, subscribes a private Monitor to it. The Monitor forwards update and delete
 * events that carry a Member, and the row with the same MemberId is then replaced or removed;
 * insert events are ignored. Unsubscribe detaches the list again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Braledor.Api.Model;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;

    /// <summary>
    /// 회원 목록 화면들(MainPageViewModel, SearchControlViewModel)의 뷰 모델이 함께 쓰는 바탕.
    /// BraledorWindow.MemberListViewModelMonitor 에 지금 보이는 목록의 뷰 모델을 넣는다.
    /// DataHandler 를 구독하여 다른 화면에서 회원이 바뀌거나(메모, 회원 수정) 지워지면 목록에 바로 반영한다.
    /// </summary>
    public class MemberListViewModelMonitorBase : ViewModelBase
    {
        /// <summary>한 번에 더 읽는 회원 수</summary>
        public const int DefaultPageMemberCount = 50;

        private readonly Monitor _monitor;

        /// <summary>
        /// Builds a list with no monitor, so it never reacts to changes from other screens.
        /// </summary>
        public MemberListViewModelMonitorBase()
        {
        }

        public MemberListViewModelMonitorBase(DataHandler dataHandler)
        {
            // A null handler leaves the list unsubscribed, the same as the parameterless
            // constructor.
            if (dataHandler == null) return;
            _monitor = new Monitor(this);
            _monitor.Subscribe(dataHandler);
        }

        public ObservableCollection<MemberAnalysisDate> ObservableMemberData { get; } = new ObservableCollection<MemberAnalysisDate>();

        /// <summary>지금까지 읽은(읽으려는) 회원 수</summary>
        public int CurrentCount { get; set; }

        public int PageMemberCount { get; set; } = DefaultPageMemberCount;

        /// <summary>선택된 회원들을 목록 순서대로 돌려준다.</summary>
        public List<MemberAnalysisDate> GetCheckedItemList(List<MemberAnalysisDate> checkedList)
        {
            // The result follows the list order, not the order of checkedList, and checked members
            // no longer in the list are left out.
            return ObservableMemberData.Where(checkedList.Contains).ToList();
        }

        public void Unsubscribe()
        {
            // Does nothing for a list built without a handler.
            _monitor?.Unsubscribe();
        }

        private void OnMemberUpdate(Member member)
        {
            int index = IndexOf(member);
            // Updates for members not in the loaded list are ignored.
            if (index < 0) return;

            // The old row supplies values an update may leave out. Name, sex and similar fields
            // fall back to it when null, while height, group, contact and weight values always
            // come from the update, even when null. Join date, player fields, count and IsLast
            // always come from the old row.
            MemberAnalysisDate old = ObservableMemberData[index];
            RecentActivity recent = member.RecentActivity;
            // With no recent activity in the update, the old measurement record is kept; otherwise
            // an empty memo becomes the add-memo prompt text, and line breaks become spaces so the
            // memo fits on one line.
            MemberRecentActivity record = recent == null ? old.MemberRecentActivityRecord : new MemberRecentActivity
            {
                MemberId = recent.MemberId,
                StdDate = recent.StdDate,
                ShortMemo = string.IsNullOrEmpty(recent.ShortMemo) ? Resources.AddMemo : recent.ShortMemo.Replace("\r\n", " "),
                SkeletalMuscleMass = recent.SkeletalMuscleMass,
                MuscleMass = recent.MuscleMass,
                LeanBodyMass = recent.LeanBodyMass,
                TotalBodyWater = recent.TotalBodyWater,
                WeightRecommend = recent.WeightRecommend,
                AnalysisCount = recent.AnalysisCount,
                IsKgLb = recent.IsKgLb
            };

            // 바뀐 줄을 새 항목으로 바꾸어 목록이 다시 그리게 한다.
            ObservableMemberData[index] = new MemberAnalysisDate
            {
                MemberId = old.MemberId,
                IdNumber = member.IdNumber ?? old.IdNumber,
                Name = member.Name ?? old.Name,
                Birthday = member.Birthday ?? old.Birthday,
                Sex = member.Sex ?? old.Sex,
                Height = member.Height,
                GroupName = member.GroupName,
                Email = member.Email,
                Phone = member.Phone,
                StandardWeight = member.StandardWeight,
                Weight = member.Weight,
                GoalWeight = member.GoalWeight,
                GoalDate = member.GoalDate,
                Priority = member.Priority ?? old.Priority,
                JoinDate = old.JoinDate,
                UpdateDate = member.UpdateDate ?? old.UpdateDate,
                PlayerGroup = old.PlayerGroup,
                PlayerNumber = old.PlayerNumber,
                PlayerPosition = old.PlayerPosition,
                IsKgLb = member.IsKgLb ?? old.IsKgLb,
                MemberRecentActivityRecord = record,
                MemberAnalysisCount = old.MemberAnalysisCount,
                IsLast = old.IsLast
            };
        }

        private void OnMemberDelete(Member member)
        {
            int index = IndexOf(member);
            // Deletes for members not in the list are ignored.
            if (index >= 0) ObservableMemberData.RemoveAt(index);
        }

        private int IndexOf(Member member)
        {
            for (int i = 0; i < ObservableMemberData.Count; i++)
            {
                // Rows match by MemberId alone; the first match wins.
                if (ObservableMemberData[i].MemberId == member.MemberId) return i;
            }
            return -1;
        }

        private class Monitor : ViewModelMonitor
        {
            private readonly MemberListViewModelMonitorBase _viewModel;
            /// <summary>
            /// Holds the DataHandler subscription so Unsubscribe can end it.
            /// </summary>
            private IDisposable _cancellation;

            public Monitor(MemberListViewModelMonitorBase viewModel)
            {
                _viewModel = viewModel;
            }

            public override void OnCompleted()
            {
            }

            public override void OnError(Exception error)
            {
            }

            public override void Subscribe(DataHandler provider)
            {
                _cancellation = provider.Subscribe(this);
            }

            public override void Unsubscribe()
            {
                _cancellation?.Dispose();
            }

            /// <summary>
            /// New members are not added here; the list only reflects updates and deletes.
            /// </summary>
            public override void OnInsert(object value)
            {
            }

            public override void OnUpdate(object value)
            {
                // Values that are not Member objects are ignored.
                if (value is Member member) _viewModel.OnMemberUpdate(member);
            }

            public override void OnDelete(object value)
            {
                if (value is Member member) _viewModel.OnMemberDelete(member);
            }
        }
    }
}
