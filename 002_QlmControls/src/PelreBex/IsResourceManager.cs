/*
 * Extends ResourceManager so that looked-up strings come back with literal backslash-n sequences
 * turned into real newlines and &amp; turned into &, both matched ignoring case. Any exception is
 * swallowed, and GetString returns whatever text it had reached, which is empty if the base lookup
 * threw.
 */
using System;
using System.Reflection;
using System.Resources;

namespace PelreBex
{
    public class IsResourceManager : ResourceManager
    {
        public IsResourceManager()
        {
        }

        public IsResourceManager(Type type) : base(type)
        {
        }

        public IsResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
        {
        }

        public IsResourceManager(string baseName, Assembly assembly, Type type) : base(baseName, assembly, type)
        {
        }

        public override string? GetString(string strResource)
        {
            var strText = string.Empty;
            try
            {
                strText = base.GetString(strResource);
                strText = IsStringUtil.ReplaceIgnoreCase(strText, "\\n", "\n");
                strText = IsStringUtil.ReplaceIgnoreCase(strText, "&amp;", "&");
            }
            catch
            {
            }
            return strText;
        }
    }
}
