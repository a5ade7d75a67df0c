/*
 * Extends IObserver with separate insert, update and delete notifications.
 */
using System;
namespace Braledor.Manager.Domain
{

    public interface IDataObserver<T> : IObserver<T> //Observer 패턴
    {
        void OnInsert(T value);
        void OnUpdate(T value);
        void OnDelete(T value);
    }

}
