using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using A;

// Information about this assembly is defined by the following attributes. 

[assembly: AssemblyInfo("CFR-21-part-11 apps by Sample Developer")]
[assembly: AssemblyVersion("1.0.0.18")]

namespace A
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    } // class AssemblyInfoAttribute
} // namespace A

//
// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
