/*
 * Builds a readable string of a value for logging by recursing through its structure. List<T>
 * values and arrays become bracketed, comma-separated items. Other class instances become
 * {name:value,...} over all their instance fields, and value types go through Convert.ToString. A
 * null at any depth prints as (null).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace DraraLio
{
    class TraceLog
    {

        public static string toStr(object src)
        {
            

            try
            {
                if (src == null)
                {
                    return "(null)";
                }

                var objType = src.GetType();

                if (objType.IsGenericType)
                {
                    string str = string.Empty;
                    // Generic types other than List<T>, such as a Dictionary, produce an empty
                    // string.
                    if (objType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        str += "[";

                        IList list = (src as IList);
                        for (int i = 0; i < list.Count; i++)
                        {
                            str += toStr(list[i]);
                            if (i < list.Count - 1)
                            {
                                str += ",";
                            }
                        }

                        str += "]";
                    }
                    return str;
                }
                else if (objType.IsArray)
                {
                    string str = string.Empty;
                    Array array = src as Array;
                    str += "[";
                    for (int i = 0; i < array.Length; i++)
                    {
                        str += toStr(array.GetValue(i));

                        if (i < array.Length - 1)
                        {
                            str += ",";
                        }
                    }
                    str += "]";

                    return str;
                }
                else if (objType.IsClass)
                {
                    string str = "{";

                    // Lists the type's public and non-public instance fields by name. Each value
                    // is formatted by a recursive call.
                    FieldInfo[] fis = objType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

                    for (int i = 0; i < fis.Length; i++)
                    {
                        var fi = fis[i];
                        var target = fi.GetValue(src);

                        str += string.Format("{0}:{1}", fi.Name, toStr(target));

                        if (i < fis.Length - 1)
                        {
                            str += ",";
                        }
                    }

                    str += "}";

                    return str;
                }
                else if (objType.IsValueType)
                {
                    // Convert.ToString follows the current culture, so a float 1.5 can print as
                    // 1,5 under some locales.
                    return Convert.ToString(src); ;
                }
                else
                {
                    throw new Exception(String.Format("TraceLog failed, unknown type:{0}", src.GetType().Name));
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
