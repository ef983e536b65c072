using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CFR")]
[assembly: InternalsVisibleTo("DataNetBase")]
[assembly: InternalsVisibleTo("DataNetAPI")]
[assembly: InternalsVisibleTo("DorbeRio")]
[assembly: InternalsVisibleTo("DataSuite")]
[assembly: InternalsVisibleTo("ValidataSpace")]
[assembly: InternalsVisibleTo("Tests")]
