/*
 * A SerialHelper subclass whose response checks fail every time: the int overload of CheckResponse
 * sets Amplify to 0 and returns false, and IsResponseNormal rejects every response it is given.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Device.Communications;

namespace ZalmeFen.Device.NullDevice
{
    public class NullLaserSerialHelper : SerialHelper
    {
        protected override string ResponseEOF
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override bool CheckResponse(string response, string pattern, int groupindex, out int Amplify)
        {
            // An out parameter must be assigned before returning; 0 is given whatever the
            // response, pattern or group index.
            Amplify = 0;
            return false;
        }

        public override bool CheckResponse(string response, string pattern, int groupindex, out string retStr)
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<string> GetResponseNormal()
        {
            throw new NotImplementedException();
        }

        protected override bool IsResponseNormal(string response)
        {
            // Returns false for any response, including an empty one.
            return false;
        }
    }
}
