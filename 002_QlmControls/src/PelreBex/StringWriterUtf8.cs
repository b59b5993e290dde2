/*
 * StringWriter over a caller's StringBuilder that reports UTF-8 rather than the base UTF-16.
 */
using System.IO;
using System.Text;

namespace PelreBex
{
    public class StringWriterUtf8 : StringWriter
    {
        public StringWriterUtf8(System.Text.StringBuilder sb)
            : base(sb)
        { }

        public override Encoding Encoding
        {
            get
            {
                // Only the reported encoding changes; text stays unencoded in the builder.
                return Encoding.UTF8;
            }

        }

    }
}
