// Stand-in for the RSG promise library: promises that settle while they are made, as the REST stand-in
// completes its request before it returns. A rejection skips Then and reaches Catch; a handler that
// throws rejects the promise that it returns.
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<out T>
    {
        IPromise Then(Action<T> onResolved);
    }

    public class Promise : IPromise
    {
        private Exception _error;

        public Promise(Action<Action, Action<Exception>> resolver)
        {
            try
            {
                resolver(() => { }, e => _error = e);
            }
            catch (Exception e)
            {
                _error = e;
            }
        }

        public IPromise Catch(Action<Exception> onRejected) => new Promise((resolve, reject) =>
        {
            if (_error != null)
            {
                onRejected(_error);
            }

            resolve();
        });
    }

    public class Promise<T> : IPromise<T>
    {
        private T _value;
        private Exception _error;

        public Promise(Action<Action<T>, Action<Exception>> resolver)
        {
            try
            {
                resolver(v => _value = v, e => _error = e);
            }
            catch (Exception e)
            {
                _error = e;
            }
        }

        public IPromise Then(Action<T> onResolved) => new Promise((resolve, reject) =>
        {
            if (_error != null)
            {
                reject(_error);
                return;
            }

            onResolved(_value);
            resolve();
        });
    }
}
