// Stand-in assembly attributes: the ribbon stand-in fills its drop-downs from the context menus here.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Krypton.Ribbon")]
