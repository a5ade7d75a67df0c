/*
 * Abstract base for observers of a DataHandler: subclasses implement subscription, insert, update,
 * delete, completion and error handling, while OnNext throws NotImplementedException on every
 * call.
 */
using System;

namespace Braledor.Manager.Domain
{
    public abstract class ViewModelMonitor : IDataObserver<object>
    {
        public void OnNext(object value)
        {
            throw new NotImplementedException();
        }

        public abstract void OnCompleted();
        public abstract void OnError(Exception error);
        public abstract void Subscribe(DataHandler provider);
        public abstract void Unsubscribe();


        public abstract void OnInsert(object value);
        public abstract void OnUpdate(object value);
        public abstract void OnDelete(object value);
    }
}
