namespace drabeNia.Common
{
    /// <summary>
    /// The outcome of an asynchronous step: IsSuccess, or the reason in ErrorMsg.
    /// </summary>
    public class AsyncResult
    {
        public bool IsSuccess { get; protected set; }

        public string ErrorMsg { get; protected set; }
    }

    /// <summary>
    /// The outcome of a step that hands back an Object on success.
    /// </summary>
    public class AsyncResult<T> : AsyncResult
    {
        public T Object { get; private set; }

        public static AsyncResult<T> GetSuccess(T obj)
        {
            return new AsyncResult<T> { IsSuccess = true, Object = obj };
        }

        public static AsyncResult<T> GetFailed(string errorMsg)
        {
            return new AsyncResult<T> { IsSuccess = false, ErrorMsg = errorMsg };
        }
    }
}
