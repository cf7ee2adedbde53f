// Stands in for Beebyte Obfuscator's attributes: they only mark code to leave unobfuscated.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class SkipAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class SkipRenameAttribute : Attribute
    {
    }
}
