using System;
using System.ComponentModel;
using System.Globalization;

namespace DorbeRio.Properties
{
    /// <summary>
    /// The .resx files behind the designer forms are not shipped: ApplyResources leaves a control as InitializeComponent
    /// made it, GetObject gives null and GetString an empty text.
    /// </summary>
    internal class BlankComponentResources : ComponentResourceManager
    {
        public BlankComponentResources(Type type) { }
        public override void ApplyResources(object value, string objectName, CultureInfo culture) { }
        public override object GetObject(string name) { return null; }
        public override object GetObject(string name, CultureInfo culture) { return null; }
        public override string GetString(string name) { return ""; }
        public override string GetString(string name, CultureInfo culture) { return ""; }
    }
}
