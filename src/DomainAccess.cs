/*
 * Creates an object from a type's full name. It searches the assemblies loaded in the current app
 * domain and calls the type's parameterless constructor. It returns null when no assembly has the
 * type or construction throws.
 */
using System;
using System.Reflection;
using UnityEngine;

    public class DomainAccess
    {
        public DomainAccess()
        {

        }

        public static object getObject(String classStr)
        {
            Type type = GetType(classStr);
            if (type == null)
            {
                return null;
            }
            return LoadObject(type);
        }

        private static Type GetType(string classStr)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies != null)
            {
                Type foundType = null;
                // The first assembly that knows the name wins; later assemblies with the same full
                // name are never reached.
                foreach (Assembly assembly in assemblies)
                {
                    foundType = assembly.GetType(classStr);
                    if (foundType != null)
                    {
                        break;
                    }
                }
                return foundType;
            }

            return null;
        }

        private static object LoadObject(Type type)
        {
            // Activator.CreateInstance needs a public parameterless constructor; any exception,
            // including one from the constructor itself, is swallowed and turns into null.
            try
            {
                object obj = Activator.CreateInstance(type);
                return obj;

            }
            catch (Exception)
            {
            }
            return null;
        }
    }
