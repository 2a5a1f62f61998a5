/*
 * Hooks the current AppDomain's AssemblyResolve event and answers failed loads from a list of
 * IAssemblyResolver objects, but only for requests that a subclass accepts through
 * RecognizeRequester. Init copies the resolver list and subscribes the handler; Close unsubscribes
 * it and drops the list, so Init, Close, Init is allowed but two Init calls in a row throw. On
 * each event OnAssemblyResolve checks that resolvers exist, that the name is non-empty and that a
 * requesting assembly is known, then asks RecognizeRequester. It then tries the resolvers in order
 * and returns the first non-null assembly. Trace and TraceFunc do nothing here; subclasses
 * override them to log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace DalneNex.Connect.AsmIsolation
{
    /// <summary>
    /// Limits the scope of assemblies readibly available for .NET host to an app
    /// </summary>
    /// <remarks>
    /// The idea is that all 3rd party assemblies that are loaded by the application are not
    /// exposed to .NET Runtime and uncontrollable 3rd party .NET applications that use the
    /// .NET Runtime in the context of the same host.
    /// (by registering the AssemblyResolve callback)
    /// </remarks>
    public abstract class AssemblyIsolator
    {
        /// <summary>
        /// Set by Init and cleared by Close; it keeps the handler from being subscribed twice.
        /// </summary>
        protected bool initialized;
        /// <summary>
        /// Null until Init, and null again after Close. Init copies the caller's sequence, so later
        /// changes to that sequence do not affect resolution.
        /// </summary>
        protected List<IAssemblyResolver> resolvers;     //  secondary asm loaders
        /// <summary>
        /// Gates every resolution: returning false makes the handler return null, so the load fails
        /// as it would without this handler, unless another handler resolves it.
        /// </summary>
        protected abstract bool RecognizeRequester(Assembly asmRequester, string asmRequested);

        public AssemblyIsolator()
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                initialized = false;
                this.resolvers = null;
            }
        }

        public void Init(IEnumerable<IAssemblyResolver> resolvers)
        {
            using (IDisposable trace = TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (initialized)
                {
                    Trace("Object is already initialized");
                    throw new InvalidOperationException("Object is already initialized");
                }

                if (resolvers != null)
                {
                    // Checked before any state changes, so a rejected call leaves the object
                    // uninitialized and the handler unsubscribed.
                    if (resolvers.Any((r) => (r == null)))
                    {
                        Trace("Null object in resolvers");
                        throw new ArgumentException("Null object in resolvers");
                    }
                }

                // A null sequence is accepted: the handler is still subscribed, but it always
                // returns null because OnAssemblyResolve finds no resolvers; an empty list behaves
                // the same.
                if (resolvers == null)
                    this.resolvers = null;
                else
                    this.resolvers = new List<IAssemblyResolver>(resolvers);


                this.Trace($"Resolvers: {this.resolvers?.Count}");

                AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;
                initialized = true;
                Trace("Complete");
            }
        }

        public void Close()
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (!initialized)
                {
                    Trace("Not initialized");
                    return;
                }

                // Removes the same handler method that Init added; afterwards the object can be
                // initialized again with new resolvers.
                AppDomain.CurrentDomain.AssemblyResolve -= HandleAssemblyResolve;
                resolvers = null;
                initialized = false;
                Trace("Complete");
            }
        }

        /// <summary>
        /// Compares the absolute normalized forms case-insensitively, so "a\..\b.dll" and "B.DLL"
        /// resolved against the same current directory count as equal. An invalid path makes
        /// GetFullPath throw, and this yields false rather than an exception.
        /// </summary>
        public static bool AreSamePaths(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1))
                throw new ArgumentException("path1 is null or empty");

            if (string.IsNullOrEmpty(path2))
                throw new ArgumentException("path2 is null or empty");

            try
            {
                // GetFullPath() follows links. It might be preferable not to.
                // It seems to follow the links, such as "C:\Users\Administrator\Application Data"
                //      is resolved to "C:\Users\Administrator\AppData\Roaming"
                string fullPath1 = Path.GetFullPath(path1);
                string fullPath2 = Path.GetFullPath(path2);
                return String.Compare(fullPath1, fullPath2, StringComparison.OrdinalIgnoreCase) == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        public static AssemblyName? GetAssemblyName(String? asmName)
        {
            if (string.IsNullOrEmpty(asmName))
                return null;

            AssemblyName? asmNameObj = null;
            try
            {
                asmNameObj = new AssemblyName(asmName);
            }
            catch (Exception)
            {
                asmNameObj = null;
            }
            return asmNameObj;
        }

        protected virtual Assembly? OnAssemblyResolve(object? sender, ResolveEventArgs? args)
        {
            using (TraceFunc(System.Reflection.MethodBase.GetCurrentMethod()))
            {
                if (resolvers == null || !resolvers.Any())
                {
                    Trace("No resolvers");
                    return null;
                }

                string? asmName = args?.Name;
                if (string.IsNullOrEmpty(asmName))
                {
                    Trace("Assembly name is null or empty");
                    return null;
                }

                Trace("Assembly: (" + asmName + ")");

                // A null requester is not resolved, since RecognizeRequester needs a requester to
                // decide.
                Assembly? asmRequester = args?.RequestingAssembly;
                if (asmRequester == null)
                {
                    Trace("Requester is null");
                    return null;
                }

                Trace($"Requester: ({asmRequester.FullName}) / ({asmRequester.Location})");

                if (!RecognizeRequester(asmRequester, asmName))
                {
                    Trace("Requester not recognized");
                    return null;
                }

                Trace("Checking resolvers...");
                // Go through the collection of resolvers and see if one can load the assembly
                foreach (IAssemblyResolver resolver in resolvers)
                {
                    // Resolver order is the priority: the first non-null result wins and later
                    // resolvers are not asked.
                    Assembly? asm = resolver.TryLoad(asmName);
                    if (asm != null)
                    {
                        Trace($"Assembly resolved: ({asm.FullName}) / ({asm.Location})");
                        return asm;
                    }
                }

                Trace("Assembly not resolved");
                return null;
            }
        }

        protected virtual void Trace(string message) { }

        protected virtual IDisposable? TraceFunc(MethodBase? func)
        {
            return null;
        }

        /// <summary>
        /// This one method is the delegate that Init adds and Close removes. It forwards to the
        /// virtual method, so subclasses can change resolution without touching the subscription.
        /// </summary>
        protected Assembly? HandleAssemblyResolve(object? sender, ResolveEventArgs? args)
        {
            return OnAssemblyResolve(sender, args);
        }

    }
}
