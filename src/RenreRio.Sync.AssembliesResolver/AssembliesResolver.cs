/*
 * Sends failed loads of Newtonsoft.Json, Autofac and NLog to copies in a RenreRioPlugin.ThirdParty
 * folder beside the executing assembly. Register sets that folder before attaching the handler,
 * and UnRegister detaches it.
 */
using System;
using System.IO;
using System.Reflection;

namespace RenreRio.Sync.Resolver
{
    public class AssembliesResolver
    {
        private string _assembliesDir;

        public void Register()
        {
            _assembliesDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"RenreRioPlugin.ThirdParty");
            
            var domain = AppDomain.CurrentDomain;
            domain.AssemblyResolve += ResolveEventHandler;
        }

        public void UnRegister()
        {
            var domain = AppDomain.CurrentDomain;
            domain.AssemblyResolve -= ResolveEventHandler;
        }

        private Assembly ResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Matches by substring of the requested name; only the NLog check ignores case.
            if (args.Name.Contains("Newtonsoft"))
                return LoadAssembly("Newtonsoft.Json.dll");
            if (args.Name.Contains("Autofac"))
                return LoadAssembly("Autofac.dll");
            if (args.Name.ToLower().Contains("nlog"))
                return LoadAssembly("NLog.dll");

            // Null leaves the load unresolved by this handler.
            return null;
        }

        private Assembly LoadAssembly(string name)
        {
            var fullFileName = Path.Combine(_assembliesDir, name);
            return Assembly.LoadFrom(fullFileName);
        }
    }
}
