// Stand-in for the Android JVM bridge of the Play Games plug-in. There is no JVM here, so
// CreateInstance keeps the class name and arguments and gives the wrapper a new raw handle.
using System;
using System.Threading;

namespace Google.Developers
{
    public class JavaObjWrapper
    {
        static long handles;

        public IntPtr RawObject { get; private set; }
        public string ClassName { get; private set; }
        public object[] Args { get; private set; }

        protected JavaObjWrapper() { }

        public JavaObjWrapper(IntPtr rawObject) => RawObject = rawObject;

        protected void CreateInstance(string className, object[] args)
        {
            ClassName = className;
            Args = args;
            RawObject = new IntPtr(Interlocked.Increment(ref handles));
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result { }

    public class GoogleApiClient { }
}
