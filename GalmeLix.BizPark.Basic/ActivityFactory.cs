/*
 * Creates activity definitions by reflection and returns null instead of throwing. Each overload
 * first checks Constants.Version against the supported version, then resolves a type, checks that
 * it implements IWFActivityDefinition and calls its public parameterless constructor. Any
 * exception is logged through Logger.Write.
 */
#region References
using System;

#endregion

namespace GalmeLix.BizPark.Basic
{
    /// <summary>
    /// The ActivityFactory
    /// </summary>
    [Serializable]
    public class ActivityFactory
    {
        /// <summary>
        /// Create an activity instance in the current appdomain.
        /// </summary>
        /// <param name="Token">The activity simple name.</param>
        /// <returns>IWFActivityDefinition</returns>
        public static IWFActivityDefinition CreateActivity(string Token)
        {
            // When the versions do not match, the method returns null before any type lookup, so
            // the caller gets the same result as for an unknown token.
            if (Constants.Version != ResourceStrings.SupportedVersion)
            {
                return null;
            }

            IWFActivityDefinition acty = null;
            try
            {
                // The type name is the token placed between a resource prefix and a resource
                // suffix. The lookup ignores case and throws when the type is missing, and the
                // catch turns that into a null result.
                Type type = Type.GetType(ResourceStrings.ActivityTypePrefix + Token + ResourceStrings.ActivityTypeSuffix, true, true);
                if (type != null && typeof(IWFActivityDefinition).IsAssignableFrom(type))
                {
                    // If the type has no public parameterless constructor, GetConstructor returns
                    // null and Invoke throws. The catch then logs the error and null is returned.
                    object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
                    if (instance != null)
                    {
                        acty = instance as IWFActivityDefinition;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Write(exception);
            }
            return acty;
        }

        /// <summary>
        /// Create an activity instance in the current appdomain.
        /// </summary>
        /// <param name="assemblyFullName">The full name of the assembly.</param>
        /// <param name="typeFullName">The full name of the type.</param>
        /// <returns>IWFActivityDefinition</returns>
        public static IWFActivityDefinition CreateActivity(string assemblyFullName, string typeFullName)
        {
            if (Constants.Version != ResourceStrings.SupportedVersion)
            {
                return null;
            }

            IWFActivityDefinition acty = null;
            try
            {
                System.Reflection.Assembly assembly = null;
                // An assembly already held by AssemblyWatcher under this full name is reused.
                // Assembly.Load runs only when the cache has no entry.
                if (!AssemblyWatcher.Instance.Assemblies.TryGetValue(assemblyFullName, out assembly))
                {
                    assembly = System.Reflection.Assembly.Load(assemblyFullName);
                }

                if (assembly == null)
                {
                    throw new Exception(assemblyFullName + ResourceStrings.AssemblyNotLoaded);
                }

                // As in the token overload, the lookup ignores case and throws for a missing type.
                Type type = assembly.GetType(typeFullName, true, true);
                if (type != null && typeof(IWFActivityDefinition).IsAssignableFrom(type))
                {
                    object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
                    if (instance != null)
                    {
                        acty = instance as IWFActivityDefinition;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Write(exception);
            }
            return acty;
        }
    }
}
