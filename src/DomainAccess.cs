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
            Type byteArrayInputStream = GetType(classStr);
            if (byteArrayInputStream == null)
            {
                return null;
            }
            return LoadObject(byteArrayInputStream);
        }

        private static Type GetType(string classStr)
        {
            Assembly[] ignssembly = AppDomain.CurrentDomain.GetAssemblies();
            if (ignssembly != null)
            {
                Type stringClass = null;
                foreach (Assembly assembly in ignssembly)
                {
                    stringClass = assembly.GetType(classStr);
                    if (stringClass != null)
                    {
                        break;
                    }
                }
                return stringClass;
            }

            return null;
        }

        private static object LoadObject(Type type)
        {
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
