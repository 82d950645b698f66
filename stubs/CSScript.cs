// Stand-in for the package CS-Script (namespace CSScriptLibrary), written for this project because
// no registry here serves that package. CSScript.LoadCode compiles C# source in memory with the
// framework's Microsoft.CSharp.CSharpCodeProvider (Mono has it too), referencing System,
// System.Core, System.Drawing and BeldeNiaLib (found at run time: the loaded assembly, else
// BeldeNiaLib.dll in the application folder), and returns the compiled Assembly. The extension
// Assembly.CreateObject("*") makes an instance of the first public class; a name picks a class. It is
// in the global namespace, as callers use it without `using CSScriptLibrary;`.
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;

namespace CSScriptLibrary
{
    public static class CSScript
    {
        /// <summary>Compiles the code; throws with the compiler's messages when it does not compile.</summary>
        public static Assembly LoadCode(string scriptText)
        {
            var options = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false, IncludeDebugInformation = false };
            options.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll" });
            string lib = BeldeNiaLibPath();
            if (lib != null) options.ReferencedAssemblies.Add(lib);
            using (var provider = new CSharpCodeProvider())
            {
                var result = provider.CompileAssemblyFromSource(options, scriptText ?? "");
                if (result.Errors.HasErrors)
                {
                    var errors = result.Errors.Cast<CompilerError>().Where(e => !e.IsWarning)
                        .Select(e => "(" + e.Line + "," + e.Column + "): " + e.ErrorNumber + " " + e.ErrorText);
                    throw new InvalidOperationException("Script does not compile:" + Environment.NewLine + string.Join(Environment.NewLine, errors));
                }
                return result.CompiledAssembly;
            }
        }

        private static string BeldeNiaLibPath()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "BeldeNiaLib" && !string.IsNullOrEmpty(a.Location));
            if (loaded != null) return loaded.Location;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BeldeNiaLib.dll");
            return File.Exists(file) ? file : null;
        }
    }
}

public static class CSScriptExtensions
{
    /// <summary>"*" makes the first public, non-abstract class of the assembly; otherwise the class of that (full) name.</summary>
    public static object CreateObject(this Assembly assembly, string typeName)
    {
        var types = assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract);
        var type = typeName == "*" ? types.FirstOrDefault()
                                   : types.FirstOrDefault(t => t.FullName == typeName || t.Name == typeName);
        if (type == null) throw new TypeLoadException("No class '" + typeName + "' in the script.");
        return Activator.CreateInstance(type);
    }
}
