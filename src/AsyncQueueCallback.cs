/*
 * Delegate for an async step that is handed a completion callback.
 */
using System;

namespace drabeNia.Common
{
    public delegate void AsyncQueueCallback(Action<AsyncResult> callback);
}
