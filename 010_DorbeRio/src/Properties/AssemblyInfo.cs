using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DataSuite")]
[assembly: InternalsVisibleTo("Tests")]
