/*
 * Sends insert, update and delete events for shared objects to the screens that subscribe.
 * Subscribe adds an observer once and returns a disposable that removes it again. Each OnInsert,
 * OnUpdate or OnDelete call takes a locked snapshot of the subscribers and calls, outside the
 * lock, only those that also implement IDataObserver<object>.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 화면 사이에 회원/센터 데이터의 추가, 변경, 삭제를 알려주는 공급자 (Observer 패턴).
    /// ApplicationContext.DataHandlerInstance 로 하나를 함께 쓴다.
    /// </summary>
    public class DataHandler : IObservable<object>
    {
        private readonly List<IObserver<object>> _observers = new List<IObserver<object>>();

        public IDisposable Subscribe(IObserver<object> observer)
        {
            lock (_observers)
            {
                // Subscribing the same observer again does not add it a second time, so it still
                // gets one call per event.
                if (!_observers.Contains(observer))
                {
                    _observers.Add(observer);
                }
            }
            // Disposing the returned object removes the observer, even if it had subscribed before
            // this call.
            return new Unsubscriber(_observers, observer);
        }

        public void OnInsert(object value)
        {
            foreach (var observer in Observers())
            {
                observer.OnInsert(value);
            }
        }

        public void OnUpdate(object value)
        {
            foreach (var observer in Observers())
            {
                observer.OnUpdate(value);
            }
        }

        public void OnDelete(object value)
        {
            foreach (var observer in Observers())
            {
                observer.OnDelete(value);
            }
        }

        private List<IDataObserver<object>> Observers()
        {
            lock (_observers)
            {
                // Copying to a list lets an observer unsubscribe while it is being notified
                // without changing the list being looped over; observers that only implement
                // IObserver<object> are skipped.
                return _observers.OfType<IDataObserver<object>>().ToList();
            }
        }

        private class Unsubscriber : IDisposable
        {
            private readonly List<IObserver<object>> _observers;
            private readonly IObserver<object> _observer;

            public Unsubscriber(List<IObserver<object>> observers, IObserver<object> observer)
            {
                _observers = observers;
                _observer = observer;
            }

            public void Dispose()
            {
                lock (_observers)
                {
                    _observers.Remove(_observer);
                }
            }
        }
    }
}
