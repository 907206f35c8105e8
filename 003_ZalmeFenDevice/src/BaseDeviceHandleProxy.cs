/*
 * Wraps each kind of device handle in a proxy that can serialize access through two optional
 * semaphores, one for reads and one for writes. A read-style call waits on the get semaphore,
 * forwards to the wrapped handle and releases the semaphore in a finally block. A write-style
 * call, including command execution, does the same with the set semaphore. Metadata calls such as
 * limits, lengths and the list of enum values skip both semaphores. The Try variants call the
 * locking methods and turn any exception into a false result with a default out value, and Dispose
 * forwards to the wrapped handle.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Base of every proxy here: it holds the wrapped handle and the two semaphores, and the
    /// derived classes use these fields directly. Either semaphore may be null; every use goes
    /// through the null-conditional operator, so that side of the proxy then runs with no locking
    /// at all.
    /// </summary>
    internal class BaseDeviceHandleProxy :IBaseHandle
    {
        /// <summary>
        /// Stored as the base interface. Each derived class recovers its own interface with an
        /// as-cast in its handle property, so the object passed in must implement that interface
        /// for calls to reach it.
        /// </summary>
        protected IBaseHandle innerHandle = null;
        /// <summary>
        /// Guards reads. Wait() is called with no arguments, so the wait has no time limit and
        /// ignores the token; the timeout and token given to a method only reach the inner device
        /// call.
        /// </summary>
        protected SemaphoreSlim getSemaphore;
        /// <summary>
        /// Guards writes and command execution. The constructors accept any pair, so the same
        /// instance may be passed for both sides, and then reads and writes exclude each other.
        /// </summary>
        protected SemaphoreSlim setSemaphore;
        /// <summary>
        /// Both directions locked; either argument may still be null to leave that side unlocked.
        /// </summary>
        public BaseDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_)
        {
            innerHandle = handle_;
            getSemaphore = getSemaphore_;
            setSemaphore = setSemaphore_;
        }
        /// <summary>
        /// Read side only; setSemaphore stays null, so writes are not locked. The two
        /// single-semaphore overloads differ only in parameter order: handle first means a get
        /// semaphore, semaphore first means a set semaphore.
        /// </summary>
        public BaseDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_)
        {
            innerHandle = handle_;
            getSemaphore = getSemaphore_;
        }
        /// <summary>
        /// Write side only; getSemaphore stays null, so reads run without waiting.
        /// </summary>
        public BaseDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_)
        {
            innerHandle = handle_;
            setSemaphore = setSemaphore_;
        }

        /// <summary>
        /// Disposes only the wrapped handle. Neither semaphore is disposed here, so the code that
        /// created them decides their lifetime.
        /// </summary>
        public void Dispose()
        {
            innerHandle.Dispose();
        }
    }

    /// <summary>
    /// Proxy for a single boolean value; each constructor picks which of the two semaphores is set.
    /// </summary>
    internal class BoolDeviceHandleProxy : BaseDeviceHandleProxy, IBoolDeviceHandle
    {
        /// <summary>
        /// Evaluated on every access, not cached. It is null when the wrapped object is not an
        /// IBoolDeviceHandle.
        /// </summary>
        protected IBoolDeviceHandle handle { get => innerHandle as IBoolDeviceHandle; }

        public BoolDeviceHandleProxy(IBoolDeviceHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public BoolDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBoolDeviceHandle handle_) : base(setSemaphore_, handle_)
        {

        }

        public BoolDeviceHandleProxy(IBoolDeviceHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_,getSemaphore_,setSemaphore_)
        {

        }

        /// <summary>
        /// Waits for the get semaphore before the device call and releases it in finally, so the
        /// slot comes back even when the inner GetValue throws or is cancelled.
        /// </summary>
        public bool GetValue(int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetValue(timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }

        }

        /// <summary>
        /// The set semaphore is held for the whole inner SetValue, so concurrent writes through
        /// proxies sharing it run one at a time.
        /// </summary>
        public void SetValue(bool value, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetValue(value, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// Calls GetValue, so it takes the same lock. Every exception is swallowed, including
        /// cancellation and timeouts raised by the inner handle; value becomes false and false is
        /// returned. A failure therefore looks like a false reading unless the return value is
        /// checked.
        /// </summary>
        public bool TryGetValue(out bool value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetValue(timeout, token);
            }
            catch (Exception)
            {
                value = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when SetValue finished without throwing; the exception itself is
        /// dropped.
        /// </summary>
        public bool TrySetValue(bool value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetValue(value, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Proxy for a value that is one string out of a set the handle exposes.
    /// </summary>
    internal class EnumDeviceHandleProxy : BaseDeviceHandleProxy, IEnumDeviceHandle
    {
        protected IEnumDeviceHandle handle { get => innerHandle as IEnumDeviceHandle; }

        public EnumDeviceHandleProxy(IEnumDeviceHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_,getSemaphore_,setSemaphore_)
        {

        }
        public EnumDeviceHandleProxy(IEnumDeviceHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public EnumDeviceHandleProxy(SemaphoreSlim setSemaphore_, IEnumDeviceHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        /// <summary>
        /// Forwarded without either semaphore, so it may run at the same time as a locked read or
        /// write.
        /// </summary>
        public bool CanSetValue(string value)
        {
            return handle.CanSetValue(value);
        }

        public IEnumerable<string> GetAllValues()
        {
            return handle.GetAllValues();
        }

        /// <summary>
        /// Same acquire, forward and release order as the boolean read. The timeout and token apply
        /// to the device call only.
        /// </summary>
        public string GetValue(int timeout = -1, CancellationToken token = default)
        {

            getSemaphore?.Wait();
            try
            {
                return handle.GetValue(timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }
        }

        public void SetValue(string value, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetValue(value, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// On failure the out value is null, not an empty string, so callers must check the return
        /// before using it.
        /// </summary>
        public bool TryGetValue(out string value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetValue(timeout, token);
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A value the handle rejects shows up as false here only if the inner SetValue throws for
        /// it.
        /// </summary>
        public bool TrySetValue(string value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetValue(value, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Proxy for a command: Execute counts as a write and takes the set semaphore, while
    /// IsExecuteing counts as a read.
    /// </summary>
    internal class CommandDeviceHandleProxy : BaseDeviceHandleProxy, ICommandDeviceHandle
    {
        protected ICommandDeviceHandle handle { get => innerHandle as ICommandDeviceHandle; }
        public CommandDeviceHandleProxy(ICommandDeviceHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_, setSemaphore_)
        {

        }
        public CommandDeviceHandleProxy(ICommandDeviceHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public CommandDeviceHandleProxy(SemaphoreSlim setSemaphore_, ICommandDeviceHandle handle_) : base(setSemaphore_, handle_)
        {

        }

        /// <summary>
        /// Unlike the other write methods, every exception from the inner Execute is caught and
        /// turned into false, so no exception reaches the caller and there is no Try variant. The
        /// finally block still releases the semaphore after the catch returns.
        /// </summary>
        public bool Execute(int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                return handle.Execute(timeout, token);
            }
            catch 
            {
                return false;
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// Takes the get semaphore. Exceptions are not caught, unlike Execute.
        /// </summary>
        public bool IsExecuteing(int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.IsExecuteing(timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }
        }
    }
    /// <summary>
    /// Proxy for a double value. The constructors accept any IBaseHandle, so the IFloatDeviceHandle
    /// requirement is only checked by the as-cast when a member is called.
    /// </summary>
    internal class FloatDeviceHandleProxy : BaseDeviceHandleProxy, IFloatDeviceHandle
    {
        protected IFloatDeviceHandle handle { get => innerHandle as IFloatDeviceHandle; }
        public FloatDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public FloatDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        public FloatDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_,SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_,setSemaphore_)
        {

        }

        /// <summary>
        /// The limits are read straight from the handle without any semaphore.
        /// </summary>
        public double GetMaximum()
        {
            return handle.GetMaximum();
        }

        public double GetMinimum()
        {
            return handle.GetMinimum();
        }

        /// <summary>
        /// The get semaphore is held for the whole inner read. A cancelled token or an expired
        /// timeout inside the handle still releases it through finally.
        /// </summary>
        public double GetValue(int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetValue(timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }
        }

        public void SetValue(double value, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetValue(value, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }

        }

        /// <summary>
        /// On failure value is 0, which is also a valid reading, so the return value is the only
        /// sign of failure.
        /// </summary>
        public bool TryGetValue(out double value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetValue(timeout, token);
            }
            catch (Exception)
            {
                value = 0;
                return false;
            }
            return true;
        }

        public bool TrySetValue(double value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetValue(value, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Proxy for an int value, built the same way as the double proxy. It only works when the
    /// object passed in is an IIntDeviceHandle.
    /// </summary>
    internal class IntDeviceHandleProxy : BaseDeviceHandleProxy, IIntDeviceHandle
    {
        protected IIntDeviceHandle handle { get => innerHandle as IIntDeviceHandle; }
        public IntDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public IntDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        public IntDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_, setSemaphore_)
        {

        }

        public int GetMaximum()
        {
            return handle.GetMaximum();
        }

        public int GetMinimum()
        {
            return handle.GetMinimum();
        }

        /// <summary>
        /// Forwards the timeout and token unchanged; the semaphore wait itself never times out.
        /// </summary>
        public int GetValue(int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetValue(timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }

        }

        public void SetValue(int value, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetValue(value, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// Returns false with value 0 on any exception thrown by GetValue.
        /// </summary>
        public bool TryGetValue(out int value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetValue(timeout, token);
            }
            catch (Exception)
            {
                value = 0;
                return false;
            }
            return true;
        }

        public bool TrySetValue(int value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetValue(value, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Proxy for a range of booleans addressed by start index and length.
    /// </summary>
    internal class BoolArrayDeviceHandleProxy : BaseDeviceHandleProxy, IBoolArrayDeviceHandle
    {
        protected IBoolArrayDeviceHandle handle { get => innerHandle as IBoolArrayDeviceHandle; }
        public BoolArrayDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public BoolArrayDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        public BoolArrayDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_, setSemaphore_)
        {

        }

        /// <summary>
        /// The whole range is read in one inner call under one semaphore hold. A write through a
        /// proxy sharing the set semaphore as this get semaphore therefore cannot interleave inside
        /// it.
        /// </summary>
        public IList<bool> GetArray(int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetArray(startIndex, length, timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }

        }

        /// <summary>
        /// value, startIndex and length are passed through unchanged; this proxy does no range
        /// checking of its own.
        /// </summary>
        public void SetArray(IList<bool> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetArray(value, startIndex, length, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// On any exception the out list is null rather than empty.
        /// </summary>
        public bool TryGetArray(out IList<bool> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetArray(startIndex, length, timeout, token);
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            return true;
        }

        public bool TrySetArray(IList<bool> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetArray(value, startIndex, length, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Not guarded by either semaphore.
        /// </summary>
        public int GetLength()
        {
            return handle.GetLength();
        }
    }
    /// <summary>
    /// Proxy for a range of doubles. The locking and the behaviour of the Try methods match the
    /// boolean array proxy.
    /// </summary>
    internal class FloatArrayDeviceHandleProxy : BaseDeviceHandleProxy, IFloatArrayDeviceHandle
    {
        protected IFloatArrayDeviceHandle handle { get => innerHandle as IFloatArrayDeviceHandle; }
        public FloatArrayDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public FloatArrayDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        public FloatArrayDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_, setSemaphore_)
        {

        }

        /// <summary>
        /// Example: GetArray(4, 3) asks the handle for the three elements at 4, 5 and 6 in a single
        /// call under the get semaphore.
        /// </summary>
        public IList<double> GetArray(int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetArray(startIndex, length, timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }
        }

        public void SetArray(IList<double> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetArray(value, startIndex, length, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// Any exception gives false with a null list.
        /// </summary>
        public bool TryGetArray(out IList<double> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetArray(startIndex, length, timeout, token);
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            return true;
        }

        public bool TrySetArray(IList<double> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetArray(value, startIndex, length, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public int GetLength()
        {
            return handle.GetLength();
        }
    }
    /// <summary>
    /// Proxy for a range of ints. The same pattern, and the requirement that the object passed in
    /// is an IIntArrayDeviceHandle.
    /// </summary>
    internal class IntArrayDeviceHandleProxy : BaseDeviceHandleProxy, IIntArrayDeviceHandle
    {
        protected IIntArrayDeviceHandle handle { get => innerHandle as IIntArrayDeviceHandle; }

        public IntArrayDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public IntArrayDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        public IntArrayDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_, setSemaphore_)
        {

        }

        public IList<int> GetArray(int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetArray(startIndex, length, timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }
        }

        /// <summary>
        /// The set semaphore covers the whole range write, not each element.
        /// </summary>
        public void SetArray(IList<int> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetArray(value, startIndex, length, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        public bool TryGetArray(out IList<int> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetArray(startIndex, length, timeout, token);
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when SetArray returned without an exception.
        /// </summary>
        public bool TrySetArray(IList<int> value, int startIndex, int length, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetArray(value, startIndex, length, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public int GetLength()
        {
            return handle.GetLength();
        }
    }
    /// <summary>
    /// Proxy for a free string value. It has the same locking as the enum proxy but no list of
    /// allowed values.
    /// </summary>
    internal class StringDeviceHandleProxy : BaseDeviceHandleProxy, IStringDeviceHandle
    {
        protected IStringDeviceHandle handle { get => innerHandle as IStringDeviceHandle; }
        public StringDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_) : base(handle_, getSemaphore_)
        {

        }
        public StringDeviceHandleProxy(SemaphoreSlim setSemaphore_, IBaseHandle handle_) : base(setSemaphore_, handle_)
        {

        }
        public StringDeviceHandleProxy(IBaseHandle handle_, SemaphoreSlim getSemaphore_, SemaphoreSlim setSemaphore_) : base(handle_, getSemaphore_, setSemaphore_)
        {

        }

        public string GetValue(int timeout = -1, CancellationToken token = default)
        {
            getSemaphore?.Wait();
            try
            {
                return handle.GetValue(timeout, token);
            }
            finally
            {
                getSemaphore?.Release();
            }
        }

        public void SetValue(string value, int timeout = -1, CancellationToken token = default)
        {
            setSemaphore?.Wait();
            try
            {
                handle.SetValue(value, timeout, token);
            }
            finally
            {
                setSemaphore?.Release();
            }
        }

        /// <summary>
        /// On failure the out value is null.
        /// </summary>
        public bool TryGetValue(out string value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                value = GetValue(timeout, token);
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            return true;
        }

        public bool TrySetValue(string value, int timeout = -1, CancellationToken token = default)
        {
            try
            {
                SetValue(value, timeout, token);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }


}
