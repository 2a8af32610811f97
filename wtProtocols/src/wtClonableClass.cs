/*
 * Gives subclasses a shallow Clone: reference-typed fields stay shared with the copy.
 */
using System;

namespace wtProtocols
{
    public class wtClonableClass : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
