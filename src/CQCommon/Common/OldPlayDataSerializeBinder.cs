/*
 * Rewrites the PlayData type name to OldPlayData while deserialising, so data written in the
 * nested two-level layout loads as OldPlayData. Type.GetType returns null when the rewritten name
 * cannot be resolved.
 */
using System;
using System.Runtime.Serialization;

namespace jp.co.Fentatro.CQCommon.Common
{
    public class OldPlayDataSerializeBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            typeName = typeName.Replace("jp.co.Fentatro.CQCommon.Common.PlayData", "jp.co.Fentatro.CQCommon.Common.OldPlayData");

            Type t = null;
            t = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

            return t;
        }
    }
}
