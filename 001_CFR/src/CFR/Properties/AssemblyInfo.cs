using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DataNetBase")]
[assembly: InternalsVisibleTo("DataNetAPI")]
[assembly: InternalsVisibleTo("DorbeRio")]
[assembly: InternalsVisibleTo("DataSuite")]
[assembly: InternalsVisibleTo("Tests")]
