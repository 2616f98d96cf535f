/*
 * An IDisposable whose Dispose does nothing at all.
 */
using System;

namespace ZenraVik
{
    class EmptyDisposable : IDisposable
    {
        #region IDisposable
        public void Dispose()
        {            
        }
        #endregion
    }
}
