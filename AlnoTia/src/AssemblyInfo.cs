using System.Reflection;
using System.Runtime.CompilerServices;
[assembly: AssemblyTitle("AlnoTia")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Engineering S.r.l.")]
[assembly: AssemblyProduct("")]
[assembly: AssemblyCopyright("Copyright ©   2020")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyFileVersion("2021.1.2.0")]
[assembly: AssemblyVersion("2021.1.2.0")]
