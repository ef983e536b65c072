/*
 * Loads a second assembly that is shipped as a manifest resource of the executing assembly. The
 * static constructor installs two AppDomain handlers and then asks the runtime to load an assembly
 * whose name is built from the executing assembly's simple name. When normal binding fails, the
 * AssemblyResolve handler reads the resource with that name, passes its bytes through
 * CryptoService.get_bytes and loads the result. The loaded assembly is kept in retval_64 so that
 * ResourceResolve can answer resource requests with it.
 */
using System;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;

namespace A
{
    class Conversion_64_bit
    {
        /// <summary>
        /// Read by the ResourceResolve handler, which returns this assembly only when one of its
        /// manifest resource names equals the requested name, and null otherwise.
        /// </summary>
        static readonly System.Reflection.Assembly retval_64;
        static Conversion_64_bit()
        {
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
            {
                // Look for the requested resource in the embedded assembly:
                if (retval_64 != null)
                {
                    foreach (string resourceName in retval_64.GetManifestResourceNames())
                    {
                        if (resourceName == args.Name)
                        {
                            return retval_64;
                        } // if ...
                    } // foreach ...

                    return null;
                } // if ...

                return retval_64;
            };

            // Only names that start with the string from Get_name are served here; any other
            // failed bind gets null, so the runtime raises its usual load error.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    //This handler is called only when the common language runtime tries to bind to the assembly and fails.

                    Assembly currentAssembly = Assembly.GetExecutingAssembly();
                    string resourceName = Get_name(currentAssembly);

                    if (args.Name.StartsWith(resourceName))
                    {
                        Stream stream = currentAssembly.GetManifestResourceStream(resourceName);
                        byte[] buffer = CryptoService.get_bytes(97, stream);
                        return Assembly.Load(buffer);
                    } // if ...

                    return null;
                };


            // Both handlers are registered before this Load, so a failed bind of the embedded name
            // can already be answered by the AssemblyResolve handler.
            var executingAssembly = Assembly.GetExecutingAssembly();
            string embeddedName = Get_name(executingAssembly);
            retval_64 = System.Reflection.Assembly.Load(embeddedName);
        }

        /// <summary>
        /// Has no body, but calling it makes the runtime run the static constructor first, which is
        /// where the handlers are installed.
        /// </summary>
        internal static void Initialize()
        {
        }

        static string Get_name(Assembly objExecutingAssemblies)
        {
            string resourceName = objExecutingAssemblies.FullName;
            int i = resourceName.IndexOf(',');
            if (i >= 0)
            {
                resourceName = resourceName.Substring(0, i);
            } // if ...
            resourceName += '&';
            return resourceName;
        }
    } // class Conversion_64_bit
} // namespace A
