/*
 * An IOException subtype with no added members, which can be created empty or with a message.
 */
using System;
using System.IO;

namespace Cocos2D.Compression.Zlib
{
    public class ZStreamException : IOException
    {
        public ZStreamException()
        {
        }

        public ZStreamException(String s) : base(s)
        {
        }
    }
}
