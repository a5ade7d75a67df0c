/*
 * Keeps a most-recent-first list of search strings by observing DataHandler inserts. Only OnInsert
 * acts; every other notification is ignored. Subscribe must run before any insert is seen, and
 * Unsubscribe disposes the token that Subscribe stored.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 검색창의 검색 기록 목록: 검색한 회원을 열면(DataHandler.OnInsert(SearchTextModel)) 그 검색어를 맨 앞에 둔다.
    /// </summary>
    public class SearchHistoryViewModel : ViewModelBase, IDataObserver<object>
    {
        private IDisposable _cancellation;

        public ObservableCollection<string> SearchHistory { get; } = new ObservableCollection<string>();

        public void Subscribe(DataHandler provider)
        {
            _cancellation = provider.Subscribe(this);
        }

        public void Unsubscribe()
        {
            _cancellation?.Dispose();
        }

        public void OnInsert(object value)
        {
            string searchStr = (value as SearchTextModel)?.SearchStr?.Trim();
            if (string.IsNullOrEmpty(searchStr)) return;

            // Removing before inserting moves a repeated term to the front instead of duplicating
            // it. Because the term is trimmed first, " abc" and "abc" count as one entry.
            SearchHistory.Remove(searchStr);
            SearchHistory.Insert(0, searchStr);
            // Drops entries from the tail, the oldest first, until at most
            // App.SearchHistoryMaxCount remain.
            while (SearchHistory.Count > App.SearchHistoryMaxCount)
            {
                SearchHistory.RemoveAt(SearchHistory.Count - 1);
            }
        }

        public void OnUpdate(object value)
        {
        }

        public void OnDelete(object value)
        {
        }

        public void OnNext(object value)
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
        }
    }
}
